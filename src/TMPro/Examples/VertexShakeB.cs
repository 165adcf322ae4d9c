/*
 * Animates a TextMesh Pro text in a loop. Every 0.1 seconds, each visible character is scaled by a
 * random factor around the midpoint of two of its quad corners. Each line is then rotated by one
 * small random angle around its own centre. A coroutine started in Start writes the results into
 * its own vertex buffers and pushes them to the text's meshes, and a TEXT_CHANGED handler,
 * registered only while enabled, flags those buffers for resizing.
 */
using System.Collections;
using UnityEngine;

namespace TMPro.Examples {

    public class VertexShakeB: MonoBehaviour
    {
        private TMP_Text m_TextComponent;
        /// <summary>
        /// Set by ON_TEXT_CHANGED and at coroutine start, cleared once the vertex buffers are
        /// resized; shared by the handler and the coroutine.
        /// </summary>
        private bool hasTextChanged;
		
        public float AngleMultiplier = 1.0f;
		public float SpeedMultiplier = 1.0f;
		public float CurveScale = 1.0f;
		
		
		
		void Awake()
		{
            // Expects a TMP_Text on this same object; without one the coroutine fails on its first
            // call.
            m_TextComponent = gameObject.GetComponent<TMP_Text>();
		}


        /// <summary>
        /// Paired with OnDisable so the handler is registered only while this component is enabled.
        /// </summary>
        void OnEnable()
        {
            // Subscribe to event fired when text object has been regenerated.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
        }


        void OnDisable()
        {
            // UnSubscribe to event fired when text object has been regenerated.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
        }


        void Start()
        {            
            StartCoroutine(AnimateVertexColors());
        }


        void ON_TEXT_CHANGED(UnityEngine.Object obj)
        {
            // The event is raised for any text object, so only changes to this component's text
            // set the flag.
            if (obj == m_TextComponent)
                hasTextChanged = true;
        }


        /// <summary>
        /// Method to animate vertex positions of a TMP Text object.
        /// </summary>
        /// <returns></returns>
        IEnumerator AnimateVertexColors()
        {
            // Force an update of the mesh to get valid information.
            m_TextComponent.ForceMeshUpdate();


            TMP_TextInfo textInfo = m_TextComponent.textInfo;

            Vector3[][] copyOfVertices = new Vector3[0][];

            hasTextChanged = true;

            while (true)
            {
                if (hasTextChanged)
                {
                    // Update Geometry
                    if (copyOfVertices.Length < textInfo.meshInfo.Length)
                    {
                        // The outer array only grows; if the mesh count drops, the extra slots
                        // stay and are not written back.
                        copyOfVertices = new Vector3[textInfo.meshInfo.Length][];
                    }


                    for (int i = 0; i < textInfo.meshInfo.Length; i++)
                    {

                        int length = textInfo.meshInfo[i].vertices.Length;
                        // Each buffer is reallocated at its mesh's current vertex count, so
                        // indices from characterInfo stay in range.
                        copyOfVertices[i] = new Vector3[length];
                    }
                    

                    hasTextChanged = false;
                }

                int characterCount = textInfo.characterCount;

                // If No Characters then just yield and wait for some text to be added
                if (characterCount == 0)
                {
                    // While the text is empty, it checks again every 0.25 seconds.
                    yield return new WaitForSeconds(0.25f);
                    continue;
                }


                // Iterate over each line
                int lineCount = textInfo.lineCount;

                for (int i = 0; i < lineCount; i++)
                {
                    int firstCharacterOfLine =textInfo.lineInfo[i].firstCharacterIndex;
					int lastCharacterOfLine = textInfo.lineInfo[i].lastCharacterIndex;

					// Calculate Rotation Angle
					Vector3 centerOfLine = (textInfo.characterInfo[firstCharacterOfLine].bottomLeft + textInfo.characterInfo[lastCharacterOfLine].topRight) /2;

					// One angle per line, between -0.25 and 0.25 degrees, so all its characters
					// tilt together around the point halfway between the first character's
					// bottom-left and the last one's top-right.
					Quaternion rotationAngle = Quaternion.Euler(0, 0, Random.Range(-0.25f ,0.25f));


					// Both bounds are inclusive; the four vertices of each visible character are
					// rewritten from the source mesh on every pass.
					for (int j = firstCharacterOfLine; j <= lastCharacterOfLine; j++) 
                    {                    
                        TMP_CharacterInfo charInfo = textInfo.characterInfo[j];

                        // Skip characters that are not visible and thus have no geometry to manipulate.
				        if (!charInfo.isVisible)
				            continue;

				        // Get the index of the material / sub text object used by this character.
				        int meshIndex = textInfo.characterInfo[j].materialReferenceIndex;

						int vertexIndex = textInfo.characterInfo[j].vertexIndex;

						// Get the vertices of the mesh used by this text element (character or sprite).
						Vector3[] sourceVertices = textInfo.meshInfo[meshIndex].vertices;

						// Pivot for the scale, midway between corners 0 and 2; corners at (0,0)
						// and (10,20) give (5,10).
						Vector3 charMidBasline =  (sourceVertices[vertexIndex + 0] + sourceVertices[vertexIndex + 2]) /2;


						//Save the original vertices position;
						copyOfVertices[meshIndex][vertexIndex + 0] = sourceVertices[vertexIndex + 0] - charMidBasline;
						copyOfVertices[meshIndex][vertexIndex + 1] = sourceVertices[vertexIndex + 1] - charMidBasline;
						copyOfVertices[meshIndex][vertexIndex + 2] = sourceVertices[vertexIndex + 2] - charMidBasline;
						copyOfVertices[meshIndex][vertexIndex + 3] = sourceVertices[vertexIndex + 3] - charMidBasline;

                        // Each character gets a new factor between 0.95 and 1.05 on every pass.
                        float randomScale = Random.Range(0.95f, 1.05f);

                        // The scale acts on offsets from the pivot; MultiplyPoint3x4 also adds the
                        // (1,1,1) translation to each point.
                        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.one, Quaternion.identity, Vector3.one * randomScale);

                        // With an offset of (5,10,0) and a factor of 1.02, the result is
                        // (6.1,11.2,1).
                        copyOfVertices[meshIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 0]);
                        copyOfVertices[meshIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 1]);
                        copyOfVertices[meshIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 2]);
                        copyOfVertices[meshIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 3]);


                        // Back from pivot-relative to mesh coordinates before the line rotation.
                        copyOfVertices[meshIndex][vertexIndex + 0] += charMidBasline;
						copyOfVertices[meshIndex][vertexIndex + 1] += charMidBasline;
						copyOfVertices[meshIndex][vertexIndex + 2] += charMidBasline;
						copyOfVertices[meshIndex][vertexIndex + 3] += charMidBasline;
						

						// Made relative to the line centre so the rotation turns the line about
						// that point.
						copyOfVertices[meshIndex][vertexIndex + 0] -= centerOfLine;
						copyOfVertices[meshIndex][vertexIndex + 1] -= centerOfLine;
						copyOfVertices[meshIndex][vertexIndex + 2] -= centerOfLine;
						copyOfVertices[meshIndex][vertexIndex + 3] -= centerOfLine;

						matrix = Matrix4x4.TRS(Vector3.one, rotationAngle, Vector3.one);

                        copyOfVertices[meshIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 0]);
                        copyOfVertices[meshIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 1]);
                        copyOfVertices[meshIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 2]);
                        copyOfVertices[meshIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 3]);

                        copyOfVertices[meshIndex][vertexIndex + 0] += centerOfLine;
						copyOfVertices[meshIndex][vertexIndex + 1] += centerOfLine;
						copyOfVertices[meshIndex][vertexIndex + 2] += centerOfLine;
						copyOfVertices[meshIndex][vertexIndex + 3] += centerOfLine;
                    }
                }                   

                // Pushes each buffer into its mesh and redraws that mesh by its material index.
                for(int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    textInfo.meshInfo[i].mesh.vertices = copyOfVertices[i];
					m_TextComponent.UpdateGeometry(textInfo.meshInfo[i].mesh, i);

				}

                // Runs about ten times a second.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
