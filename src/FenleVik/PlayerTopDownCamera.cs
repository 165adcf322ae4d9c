/*
 * Drives a camera that orbits a character, reading plyInput for rotation, tilt and zoom and
 * pulling in when obstacles block the view. Awake finds the character and camera and turns the
 * component off if either is missing. Start and OnEnable place the camera on the offset target
 * point with its initial angles and a zoom distance midway between the limits. FixedUpdate
 * sphere-casts from the target toward the camera to shorten targetDistance, Update turns input
 * into yRot, xRot and optimalDistance, and LateUpdate smooths these values and writes the camera's
 * rotation and position, plus any shake. All three return early while GameGlobal.Paused is set.
 */
using UnityEngine;
using plyGame;

namespace FenleVik
{
	public class PlayerTopDownCamera : MonoBehaviour
	{
#region static memebers
		/// <summary>
		/// Assigned at the end of Start, so it is null until a camera has started, and a camera
		/// that starts later replaces it.
		/// </summary>
		public static PlayerTopDownCamera Instance { get; private set; }
		#endregion

		public CharacterControllerBase targetCharacter;

		public Camera targetCamera;

		/// <summary>
		/// Start and OnEnable apply this in the target's local axes. LateUpdate applies x along the
		/// camera's right, y along the target's up, and z along the current yaw direction.
		/// </summary>
		public Vector3 targetOffset = new Vector3 (0, 1.7f, 0);

		/// <summary>
		/// Layers the obstruction sphere-cast can hit. Zero turns the check off, and Start sets it
		/// to zero when the target has no collider.
		/// </summary>
		public LayerMask obstacleLayers = 256;

		public float followDamping = 0.1f;



		public bool allowRotation = true;

		public float initRotation = 45;

		public float rotationSpeed = 0.3f;

		public float rotationDamping = 0.1f;

		/// <summary>
		/// Zero leaves yaw unlimited. Otherwise yaw is clamped to initRotation plus or minus this
		/// value; for example, 45 and 30 give a range of 15 to 75.
		/// </summary>
		public float limitedRotAngle;

		public bool allowTilting = true;

		public float initTilt = 45;

		public float minTiltAngle;

		/// <summary>
		/// LateUpdate clamps tilt to minTiltAngle..maxTiltAngle whenever tilting is allowed.
		/// </summary>
		public float maxTiltAngle = 60;

		public float tiltSpeed = 0.3f;

		public float tiltDamping = 0.1f;



		public bool allowZooming = true;

		public float minZoomDistance = 2;

		public float maxZoomDistance = 10;

		public float zoomSpeed = 1;

		/// <summary>
		/// Used as a Lerp factor times deltaTime, so at 60 fps a value of 10 closes about a sixth
		/// of the remaining distance gap each frame.
		/// </summary>
		public float zoomSmoothing = 10;


		/// <summary>
		/// gamepadRotateMulti scales both the yaw stick and the tilt stick.
		/// </summary>
		public float gamepadRotateMulti = 1, gamepadZoomMulti = 0.1f;

		/// <summary>
		/// When set, mouse rotation works only while the cursor is locked, unless controlCursorLock
		/// is also set.
		/// </summary>
		public bool requireCursorLock;
		/// <summary>
		/// When set, holding the control button locks the cursor, and frames without any gamepad
		/// stick movement release it.
		/// </summary>
		public bool controlCursorLock;


		Transform camTr;
		Collider targetCollider;
		Transform targetObject;
		Vector3 targetPosition;
		const float movementThreshold = 0.1f;

		Vector3 posSmooth = Vector3.zero;
		Vector3 posVelocity = Vector3.zero;


		/// <summary>
		/// optimalDistance is the zoom distance chosen by input, targetDistance is that distance
		/// shortened by obstruction, and distanceSmooth is the lerped value used to place the
		/// camera.
		/// </summary>
		float optimalDistance;
		float targetDistance;
		float distanceSmooth;

		float zAxis, hAxis, vAxis;
		/// <summary>
		/// Dead zone for the gamepad sticks in GamepadUpdate.
		/// </summary>
		const float rotationThreshold = 0.1f;


		Quaternion rot;
		Vector3 inverseLineOfSight;
		RaycastHit hit;
		float fieldOfViewRadius;
		float characterRadius;

		/// <summary>
		/// yRot and xRot are the input-driven yaw and pitch in degrees. The Smooth values follow
		/// them through SmoothDamp, and the Velocity fields hold SmoothDamp's state.
		/// </summary>
		float yRot, xRot, yRotSmooth, xRotSmooth, yRotVelocity, xRotVelocity;
		float minRotAngle, maxRotAngle;

		/// <summary>
		/// Runs when the component is reset in the editor and fills in defaults.
		/// </summary>
		protected void Reset ()
		{
			obstacleLayers = 256;

			if (targetCharacter == null)
				targetCharacter = GetComponent<CharacterControllerBase> ();

			if (targetCamera == null)
				targetCamera = Camera.main;
		} // Reset...


		protected void Awake ()
		{
			GameGlobal.Create ();

			if (targetCharacter == null)
				targetCharacter = GetComponent<CharacterControllerBase> ();

			if (targetCamera == null)
				targetCamera = Camera.main;

			if (targetCharacter == null)
			{
				Debug.LogError ("[Top-Down Camera] No target character assigned.");
				enabled = false;
				return;
			} // if (targetCharacter == null)

			if (targetCamera == null)
			{
				Debug.LogError ("[Top-Down Camera] No target camera assigned.");
				enabled = false;
				return;
			} // if (targetCamera == null)
			

			// The limit only applies when non-zero. A negative value is flipped first so that
			// minRotAngle stays below maxRotAngle.
			if (limitedRotAngle != 0)
			{
				if (limitedRotAngle < 0)
					limitedRotAngle *= -1;

				minRotAngle = initRotation - limitedRotAngle;
				maxRotAngle = initRotation + limitedRotAngle;
			}
			

			targetObject = targetCharacter.transform;
			// OnDestroy clears this again only if it still points at this camera.
			Player.Camera = targetCamera;
			camTr = targetCamera.transform;
		} // Awake ()

		protected void Start ()
		{
			if (obstacleLayers != 0)
			{
				// ViewRadius reads this collider's bounds. Zeroing the mask when there is no
				// collider keeps FixedUpdate from ever calling ViewRadius.
				targetCollider = targetObject.GetComponent<Collider> ();
				
				if (targetCollider == null)
				{
					obstacleLayers = 0;
					Debug.LogWarning ("[Top-Down Camera] Target object has no collider. Camera will ignore obstacle collision.");
				} // if (targetCollider == null)
			} // if (obstacleLayers != 0)


			targetPosition = targetObject.position;
			// Midpoint of the zoom range; for example, limits of 2 and 10 give 6.
			distanceSmooth = targetDistance = optimalDistance = Mathf.Clamp (minZoomDistance + (maxZoomDistance - minZoomDistance) / 2, minZoomDistance, maxZoomDistance);

			Vector3 targetOffset2 = 
				(targetObject.right * targetOffset.x) + 
					(targetObject.up * targetOffset.y) + 
					(targetObject.forward * targetOffset.z);

			targetPosition += targetOffset2;
			// The camera starts on the target point itself. LateUpdate then pulls it back along
			// the view direction by distanceSmooth.
			camTr.position = targetPosition;

			// Seeds the follow smoothing at the target, so the first SmoothDamp does not glide in
			// from the origin.
			posSmooth = targetObject.position + targetOffset2;


			yRotSmooth = yRot = initRotation;
			xRotSmooth = xRot = initTilt;


			// Input indices are looked up by name here and stay at -1 until Start has run.
			Key_HoldToControl = plyInput.GetInputIdx ("Camera Top-Down/Hold to Control");
			Key_RotateAxis = plyInput.GetInputIdx ("Camera Top-Down/Rotate Axis");
			Key_TiltAxis = plyInput.GetInputIdx ("Camera Top-Down/Tilt Axis");
			Key_Zoom = plyInput.GetInputIdx ("Camera Top-Down/Zoom");
			Key_GamepadRotate = plyInput.GetInputIdx ("Camera Top-Down/GamepadRotateCam");
			Key_GamepadTilt = plyInput.GetInputIdx ("Camera Top-Down/GamepadTiltCam");
			Key_GamepadZoom = plyInput.GetInputIdx ("Camera Top-Down/GamepadZoomCam");

			Instance = this;
		} // Start ()

		protected void OnEnable ()
		{
			// Repeats Start's reset, so re-enabling snaps back to the initial angles and the
			// midpoint zoom, which discards earlier input.
			targetPosition = targetObject.position;
			distanceSmooth = targetDistance = optimalDistance = Mathf.Clamp (minZoomDistance + (maxZoomDistance - minZoomDistance) / 2, minZoomDistance, maxZoomDistance);

			Vector3 targetOffset2 = 
				(targetObject.right * targetOffset.x) + 
					 (targetObject.up * targetOffset.y) + 
					 (targetObject.forward * targetOffset.z);

			targetPosition += targetOffset2;
			camTr.position = targetPosition;

			posSmooth = targetObject.position + targetOffset2;

			yRotSmooth = yRot = initRotation;
			xRotSmooth = xRot = initTilt;
		} // OnEnable ()

		protected void OnDestroy ()
		{
			if (Player.Camera == targetCamera)
				Player.Camera = null;
		} // OnDestroy ()


		protected void FixedUpdate ()
		{
			if (GameGlobal.Paused)
				return;


			// The cast origin uses only the vertical part of the offset.
			targetPosition = targetObject.position + targetObject.up * targetOffset.y;


			if (obstacleLayers != 0)
			{
				// Points from the target to the camera position written by the last LateUpdate.
				inverseLineOfSight = camTr.position - targetPosition;

				// The hit distance is capped at optimalDistance. For example, with optimal 6 and a
				// hit 4 units away, targetDistance becomes 4.
				if (Physics.SphereCast (targetPosition, ViewRadius, inverseLineOfSight,
					    out hit, optimalDistance, obstacleLayers))
					targetDistance = Mathf.Min ((hit.point - targetPosition).magnitude, optimalDistance);
				else
					targetDistance = optimalDistance;
			} 
			else
				targetDistance = optimalDistance;		
		} // FixedUpdate ()

		// executed each game loop
		protected void Update ()
		{
			if (GameGlobal.Paused)
				return;

			// When character control is off, no input is read, but LateUpdate still smooths toward
			// the last values.
			if (targetCharacter.controlEnabled)
			{
				if (allowRotation || allowTilting)
				{
					// Mouse axes are read only while the hold button is down. Otherwise the
					// gamepad sticks are read.
					if (plyInput.GetButton (Key_HoldToControl))
					{
						if (requireCursorLock == false || controlCursorLock == true || Cursor.lockState == CursorLockMode.Locked)
						{
							if (controlCursorLock == true)
								Cursor.lockState = CursorLockMode.Locked;
						
							if (allowRotation)
								yRot += plyInput.GetAxis (this.Key_RotateAxis) * rotationSpeed;
						
							if (allowTilting)
								xRot += plyInput.GetAxis (this.Key_TiltAxis) * tiltSpeed;
						}
						else
						{
							if (GamepadUpdate () == false && controlCursorLock == true)
								Cursor.lockState = CursorLockMode.None;
						}
					}
					else
					{
						if (GamepadUpdate () == false && controlCursorLock == true)
							Cursor.lockState = CursorLockMode.None;
					}
				}
	

				if (allowZooming)
				{
					// Mouse zoom takes priority, and the gamepad zoom axis is read only when mouse
					// zoom is zero. A positive axis shortens the distance; for example, 0.1 at
					// zoomSpeed 1 takes 6 to 5.9.
					zAxis = plyInput.GetAxis (Key_Zoom);			
		
					if (zAxis != 0f)
						optimalDistance = Mathf.Clamp (optimalDistance + zAxis * -zoomSpeed, minZoomDistance, maxZoomDistance);
					else
					{
						zAxis = plyInput.GetAxis (Key_GamepadZoom);
					
						if (zAxis != 0f)
						{
							zAxis *= gamepadZoomMulti;
							optimalDistance = Mathf.Clamp (optimalDistance + zAxis * -zoomSpeed, minZoomDistance, maxZoomDistance);
						}
					}
				}
			}
		} // Update ()

		protected void LateUpdate ()
		{
			if (GameGlobal.Paused)
				return;


			// Unit vector along the yaw direction. targetDistance only sets the length before
			// normalizing, so a distance of zero yields a zero vector.
			Vector3 targetOffset2 = (Quaternion.Euler (0f, yRot, 0f) * new Vector3 (0f, 0f, targetDistance)).normalized;
			
			// Using the camera's right for x keeps a side offset on the same screen side as the
			// view turns.
			targetPosition = targetObject.position + ((camTr.right * targetOffset.x) + (targetObject.up * targetOffset.y) + (targetOffset2 * targetOffset.z));

			posSmooth = Vector3.SmoothDamp (posSmooth, targetPosition, ref posVelocity, followDamping);
				
			distanceSmooth = Mathf.Lerp (distanceSmooth, targetDistance, Time.deltaTime * zoomSmoothing);



			if (allowRotation )
			{
				// Clamping here also pulls back any overshoot that Update added this frame.
				if (limitedRotAngle != 0)
					yRot = Mathf.Clamp (yRot, minRotAngle, maxRotAngle);

				yRotSmooth = Mathf.SmoothDamp (yRotSmooth, yRot, ref yRotVelocity, rotationDamping);
			}

			if (allowTilting)
			{
				xRot = Mathf.Clamp (xRot, minTiltAngle, maxTiltAngle);

				xRotSmooth = Mathf.SmoothDamp (xRotSmooth, xRot, ref xRotVelocity, tiltDamping);
			}


			// Roll is always zero.
			rot = Quaternion.Euler (xRotSmooth, yRotSmooth, 0);


			var shakeOffset = Vector3.zero;
			
			// The offset radius scales with the remaining duration, so the shake fades out. With
			// intensity 1, duration 1 and decay 1, the radius shrinks from 1 to 0 over one second.
			if (shakeDuration > 0)
			{
				shakeOffset = Random.insideUnitSphere * shakeIntensity * shakeDuration;
				shakeDuration -= shakeDecay * Time.deltaTime;
			}
			
			camTr.rotation = rot;
			// The camera sits distanceSmooth units behind the smoothed target along the rotated
			// forward axis.
			camTr.position = 
				(rot * new Vector3 (0, 0, -distanceSmooth)) +
				posSmooth + shakeOffset;
		} // LateUpdate ()


		/// <summary>
		/// Returns true if either stick moved past the dead zone of 0.1 in either direction this
		/// frame.
		/// </summary>
		bool GamepadUpdate ()
		{
			bool moved = false;


			if (allowRotation && plyInput.IsActive (Key_GamepadRotate))
			{
				hAxis = plyInput.GetAxis (Key_GamepadRotate);

				if (hAxis <= -rotationThreshold || hAxis >= rotationThreshold)
				{					
					yRot += hAxis * rotationSpeed * gamepadRotateMulti;
					moved = true;
				}
			}
			
			if (allowTilting && plyInput.IsActive (Key_GamepadTilt))
			{
				vAxis = plyInput.GetAxis (Key_GamepadTilt);

				if (vAxis <= -rotationThreshold || vAxis >= rotationThreshold)
				{
					xRot += vAxis * tiltSpeed * gamepadRotateMulti;
					moved = true;
				}
			}


			return moved;
		} // GamepadUpdate ()


		/// <summary>
		/// Half-width of the view at optimalDistance, which is distance × tan(fov/2), written as
		/// sines; for example, fov 60 and distance 6 give about 3.46. The result is capped by the
		/// larger horizontal extent of the target's collider.
		/// </summary>
		float ViewRadius
		{
			get
			{
				fieldOfViewRadius = optimalDistance / Mathf.Sin ((90 - targetCamera.fieldOfView / 2) * Mathf.Deg2Rad) * Mathf.Sin ((targetCamera.fieldOfView / 2) * Mathf.Deg2Rad);

				characterRadius = Mathf.Max (targetCollider.bounds.extents.x, targetCollider.bounds.extents.z);

				return Mathf.Min (characterRadius, fieldOfViewRadius);
			}
		} // ViewRadius


		/// <summary>
		/// x is the intensity, y the duration and z the decay per second.
		/// </summary>
		public Vector3 defaultShake = Vector3.one;
		float shakeDuration, shakeDecay, shakeIntensity;

		/// <summary>
		/// Each Shake overload replaces any running shake instead of adding to it.
		/// </summary>
		public virtual void Shake (Vector3 shakeParameters)
		{
			shakeIntensity = shakeParameters.x;
			shakeDuration = shakeParameters.y;
			shakeDecay = shakeParameters.z;
		} // Shake (Vector3)

		public virtual void Shake (float shakeIntensity, float shakeDuration, float shakeDecay)
		{
			this.shakeIntensity = shakeIntensity;
			this.shakeDuration = shakeDuration;
			this.shakeDecay = shakeDecay;
		} // Shake (float, float, float)

		[ContextMenu ("Shake")]
		public virtual void Shake ()
		{
			this.shakeIntensity = defaultShake.x;
			this.shakeDuration = defaultShake.y;
			this.shakeDecay = defaultShake.z;
		} // Shake ()


		#region private consts
		/// <summary>
		/// Input indices resolved in Start.
		/// </summary>
		int Key_HoldToControl = -1;
		int Key_RotateAxis = -1;
		int Key_TiltAxis = -1;
		int Key_Zoom = -1;
		int Key_GamepadRotate = -1;
		int Key_GamepadTilt = -1;
		int Key_GamepadZoom = -1;
		#endregion
	} // PlayerTopDownCamera
} // namespace FenleVik
