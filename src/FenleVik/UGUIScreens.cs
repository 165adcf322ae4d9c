/*
 * Manages UI screens by string id. ScreenAsset holds ScreenData entries, each pairing a name with
 * a prefab. The static Screen.Show instantiates the prefab for an id, parents it under a shared
 * canvas or gives its own canvas a camera, registers it in the static activeScreens table, and
 * plays DOTween scale and fade-in tweens. Hide plays the outgoing tweens, and their completion
 * calls RemoveScreen, which unregisters and destroys the screen. The button components and
 * ShowScreenOnStart call the static Show and Hide, and static UnityEvents report shows, hides and
 * HideAll.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;
using plyGame;

using plyBloxKit;
using plyCommon;


namespace FenleVik
{
	#region ButtonHideScreen
	/// <summary>
	/// Hides the screen on pointer release. An empty screenID does nothing.
	/// </summary>
	public class ButtonHideScreen : MonoBehaviour, UnityEngine.EventSystems.IPointerUpHandler {
		public string screenID = "Start";
		public int screenIdx;
		public bool forceHide = false;
		[Range (0, 60)]
		public float delay = 0;
		public void OnPointerUp (UnityEngine.EventSystems.PointerEventData eventData) {
			if (!string.IsNullOrEmpty (screenID))
				Screen.Hide (screenID, delay, forceHide);
		}
	}
	#endregion


	#region ButtonShowScreen
	/// <summary>
	/// Shows the screen on pointer press, by default hiding every other registered screen.
	/// </summary>
	public class ButtonShowScreen : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler {
		public string screenID = "Start";
		public int screenIdx;
		public bool hideOthers = true;
		public void OnPointerDown (UnityEngine.EventSystems.PointerEventData eventData) {
			if (!string.IsNullOrEmpty (screenID))
				Screen.Show (screenID, hideOthers, new object[] { });
		}
	}
	#endregion

	#region ButtonToggleScreen
	public class ButtonToggleScreen : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler {
		public string screenID = "Start";
		public int screenIdx;
		public bool hideOthers = true;
		public bool forceHide = false;
		[Range (0, 60)]
		public float delay = 0;
		public void OnPointerDown (UnityEngine.EventSystems.PointerEventData eventData) {
			if (!string.IsNullOrEmpty (screenID)){
                // IsVisible is false for persistent screens, so a persistent screen always takes
                // the Show branch.
                if (Screen.IsVisible (screenID))
                    Screen.Hide (screenID, delay, forceHide);
                else
                    Screen.Show (screenID, hideOthers, new object[] { });
            }
		}
	}
	#endregion


	#region Screen
	[AddComponentMenu("UI/Screen", 36)]
	[RequireComponent(typeof(CanvasGroup))]
	[RequireComponent(typeof(RectTransform))]
	public class Screen : MonoBehaviour {
		
		#region inspector, static
		/// <summary>
		/// The screen most recently returned by the static Show.
		/// </summary>
		public static Screen current { get; private set; }
		[HideInInspector]
		public string id;
		/// <summary>
		/// Persistent screens report isVisible as false, so Hide without forceHide, including Hide
		/// from HideAll, leaves them alone.
		/// </summary>
		[HideInInspector]
		public bool isPersistent;
		static Canvas mCanvas;

		[Header("Fade Animation")]
		[Range(0f, 3f)]
		public float fadeInSpeed = 1.0f;
		public Ease fadeInEase = Ease.InExpo;
		[Range(0f, 3f)]
		public float fadeOutSpeed = 1.0f;
		public Ease fadeOutEase = Ease.OutExpo;

		[Header("Scale Animation")]
		[Range(0f, 3f)]
		public float scaleInDuration = 1f;
		[Range(0f, 3f)]
		public float scaleOutDuration = 0.3f;
		[Range(0f, 3f)]
		public float scaleTo = 1f;
		[Range(0f, 3f)]
		public float scaleFrom = 1.5f;
		public Ease scaleInEasing = Ease.OutExpo;
		public Ease scaleOutEasing = Ease.OutExpo;
		#endregion

		#region properties
		public bool isVisible {
			get {
				if (gameObject == null) {
					return false;
				}
				// A screen still fading out keeps alpha above zero, so it counts as visible until
				// it is removed.
				return gameObject != null && (gameObject.activeInHierarchy || group.alpha > 0f) && !isPersistent;
			}
		}

		public bool isHidden {
			get {
				// Hidden means inactive or fully transparent.
				return !gameObject.activeInHierarchy || group.alpha.Equals(0f);
			}
		}

		CanvasGroup mGroup;
		public CanvasGroup group {
			get {
				if (mGroup == null) {
					mGroup = GetComponent<CanvasGroup>();
				}
				return mGroup;
			}
		}

		static Dictionary<string, Screen> activeScreens = new Dictionary<string, Screen>();

		public static Canvas canvas {
			get {
				if (mCanvas == null) {
					// Picks the last root canvas found that is not world-space and carries no
					// Screen. If none qualifies, indexing the empty list throws.
					Canvas[] canvases = FindObjectsOfType (typeof(Canvas)) as Canvas[];
					List<Canvas> list = new List<Canvas> ();
					for (int i = 0, imax = canvases.Length; i < imax; i++) {
						if (canvases [i].GetComponent<Screen> () == null && canvases [i].renderMode != RenderMode.WorldSpace) {
							// Only the direct parent is checked for a Canvas.
							bool hasParent = (canvases[i].transform.parent == null) ? false : canvases[i].transform.parent.GetComponent<Canvas>() != null;
							if (!hasParent) {
								list.Add (canvases [i]);
							}
						}
					}
						
					mCanvas = list [list.Count - 1];

					list.Clear ();
				}
				return mCanvas;
			}
		}
		#endregion

		#region screen actions
		public virtual void Show () {
			if (gameObject != null) {
				// Tweens run only when the object was inactive. An already active screen just
				// refreshes its particle list.
				if (!gameObject.activeInHierarchy) {
					
					gameObject.SetActive (true);
					
					if (scaleInDuration > 0f)	{
						group.transform.localScale = new Vector3 (scaleFrom, scaleFrom, scaleFrom);
						group.transform.DOScale (scaleTo, scaleInDuration).SetEase (scaleInEasing);
					}
					
					if (fadeInSpeed > 0f)	{
						// Alpha is forced to 0 so the fade always starts from fully transparent;
						// fadeInSpeed is the fade's duration in seconds.
						group.alpha = 0f;
						group.DOFade (1f, fadeInSpeed).SetEase (fadeInEase);
					}
				}

				// Hide iterates this array, so Show must have run before Hide.
				this.particles = this.GetComponentsInChildren<ParticleSystem>();
			}
		}

		public virtual void Hide (float delay, bool forceHide) {
			// Both outgoing tweens call RemoveScreen on completion. The second call finds the id
			// already gone and does nothing.
			if (isVisible || forceHide) {
				for (int i = 0, imax = particles.Length; i < imax; i++) {
					ParticleSystem ps = particles [i];
					
					if (ps == null)
						continue;
					
					ps.Stop (true);
				}
				
				if (scaleOutDuration > 0f) {
					group.transform.DOScale (scaleFrom, scaleOutDuration).SetDelay (delay).SetEase (scaleOutEasing).OnComplete (RemoveScreen);
				}
				
				if (fadeOutSpeed > 0f) {
					// Kills the group's running tweens, such as a fade-in, so they do not compete
					// with the fade-out.
					group.DOKill (false);
					group.DOFade (0f, fadeOutSpeed).SetDelay (delay).SetEase (fadeOutEase).OnComplete (RemoveScreen);
				}
				
				// With both durations zero, the screen is removed at once and the delay is
				// ignored.
				if (fadeOutSpeed == 0f && scaleOutDuration == 0f) {
					RemoveScreen ();
				}
			}
		}

		/// <summary>
		/// Destroys the screen only while it is still registered, which makes a repeated completion
		/// call harmless.
		/// </summary>
		void RemoveScreen () {
			if (activeScreens.ContainsKey (id)) {
				activeScreens.Remove (id);
				Destroy (gameObject);
			}
		}
		#endregion

		#region mono
		void OnDisable () {
			// DOKill(false) stops the tweens without completing them, so their RemoveScreen
			// callbacks do not run for a disabled screen.
			group.DOKill (false);
			transform.DOKill (false);
		}
		void OnDestroy () {
			// Unregisters the screen so lookups never return a destroyed screen.
			if (activeScreens.ContainsKey (id)) {
				activeScreens.Remove (id);
			}
		}
		private ParticleSystem[] particles;
		#endregion
	
	
		#region static
		[System.Serializable]
		public class OnShowScreenEvent : UnityEvent<Screen, object[]> {
		}

		[System.Serializable]
		public class OnHideScreenEvent : UnityEvent<Screen> {
		}

		/// <summary>
		/// Receives the shown screen and the content arguments passed to Show.
		/// </summary>
		public static OnShowScreenEvent onScreenShow = new OnShowScreenEvent();

		public static OnHideScreenEvent onScreenHide = new OnHideScreenEvent();

		public static UnityEvent onHideAll = new UnityEvent();

		/// <summary>
		/// Returns false for an unknown id, a destroyed entry, or a persistent screen.
		/// </summary>
		public static bool IsVisible (string id) {
			if (activeScreens.ContainsKey (id)) {
				var screen = activeScreens[id];
				if (screen != null)
					return screen.isVisible;
			}
			return false;
		}
		
		public static Screen Show (string id, bool hideOthers, params object[] content) {
			// Runs before the lookup. The requested screen is left as it is, so it stays shown
			// if it was active.
			if (hideOthers) {
				HideAll (id);
			}

			// A null result means the id is unknown or its entry has no prefab.
			if (!activeScreens.ContainsKey (id)) {
				ScreenData data = ScreenAsset.Get (id);
				
				if (data ==null || data.Object == null) {
					return null;
				}

				GameObject copy = Instantiate (data.Object);
	
				// The prefab is expected to carry a Screen component.
				Screen screen = copy.GetComponent<Screen> ();

				screen.isPersistent = data.Persistent;

				screen.id = id;	// sets screen id

				// A screen without its own Canvas is placed under the shared canvas. Passing false
				// keeps its RectTransform layout instead of its world position.
				if (screen.GetComponent<Canvas> () == null) {
					screen.gameObject.name = string.Format ("Screen [{0}]", id);
					screen.transform.SetParent (canvas.transform, false);
				} else {
					screen.gameObject.name = string.Format ("Canvas [{0}]", id);

					// Camera search order is an object named "UICamera", then the first camera
					// that is on the UI layer, orthographic, or culling the UI layer. These checks
					// run per camera, and the first match wins, so cam can stay null.
					if (screen.GetComponent<Canvas> ().renderMode == RenderMode.ScreenSpaceCamera) {
						GameObject uiCameraObject = GameObject.Find ("UICamera");
						Camera cam = uiCameraObject != null ? uiCameraObject.GetComponent<Camera> () : null;
						if (cam == null) {
							Camera[] cams = FindObjectsOfType<Camera> ();
							for (int i = 0, imax = cams.Length; i < imax; i++) {						
								if (cams [i].gameObject.layer == LayerMask.NameToLayer ("UI")) {
									cam = cams [i];
									break;
								} else if (cams [i].orthographic) {
									cam = cams [i];
									break;
								} else if (IsRenderingLayer (cams [i], LayerMask.GetMask ("UI"))) {
									cam = cams [i];
									break;
								}
							}
						}
	
						screen.GetComponent<Canvas> ().worldCamera = cam;
					}
				}
				
				if (screen) {
					// Registered before Show, so Hide and IsVisible can find it from here on.
					activeScreens.Add (id, screen);	// register a new screen

					screen.Show ();	// show

					Screen.current = screen;	// sets screen as current

					if (onScreenShow != null) {
						onScreenShow.Invoke (screen, content);
					}

					return Screen.current;
				} else {
					Debug.LogWarningFormat ("Could not find Screen with id [{0}].", id);
					Screen.current = screen;
					Screen.current.transform.SetAsLastSibling ();
					
					if (onScreenShow != null) {
						onScreenShow.Invoke (screen, content);
					}
					
					return Screen.current;
				}
			} else {	// if is already shown
				// Show only replays the tweens if the screen was inactive. SetAsLastSibling draws
				// it after its siblings.
				Screen.current = activeScreens[id];
				if (Screen.current == null) {
					return null;
				}
				Screen.current.Show ();
				Screen.current.transform.SetAsLastSibling ();
				
				if (onScreenShow != null) {
					onScreenShow.Invoke (Screen.current, content);
				}
				
				return Screen.current;
			}

		}

		/// <summary>
		/// True when the camera's culling mask shares any bit with the given mask.
		/// </summary>
		static bool IsRenderingLayer (Camera cam, LayerMask layerMask) {
			int camMask = cam.cullingMask;
			if ((layerMask.value & camMask) != 0) {
				return true;
			} else {
				return false;
			}
		}
		
		public static void HideAll (string except = null) {
			// Iterates a copy, because Hide can remove entries immediately when both out-durations
			// are zero. A null except hides every screen.
			foreach (KeyValuePair<string, Screen> screen in new List<KeyValuePair<string, Screen>> (activeScreens)) {
				if (screen.Key != except) {
					screen.Value.Hide (0, false);
				}
			}

			// onHideAll fires even when nothing was hidden.
			if (onHideAll != null) {
				onHideAll.Invoke ();
			}
		}

		public static void Hide (string id, float delay, bool forceHide) {
			// An unknown id is ignored. onScreenHide fires even if the screen itself declined to
			// hide because it is persistent or not visible.
			if (activeScreens.ContainsKey (id)) {
				Screen screen = activeScreens [id];
				screen.Hide (delay, forceHide);
				
				if (onScreenHide != null) {
					onScreenHide.Invoke (screen);
				}
			}
		}
		#endregion
	}
	#endregion


	#region ScreenAsset
	[System.Serializable]
	public class ScreenAsset : ScriptableObject {
		public List<ScreenData> list = new List<ScreenData> ();
		static ScreenAsset _instance;
		/// <summary>
		/// Tries Resources "UGUIScreens", then GameGlobal's asset, then creates an empty instance.
		/// </summary>
		public static ScreenAsset Instance {
			get {
				if (_instance == null) {
					_instance = Resources.Load<ScreenAsset>("UGUIScreens");
				}
				
				if(_instance == null) {
					_instance = GameGlobal.Instance.GetAsset <ScreenAsset>();
					if (_instance == null) {
						_instance = CreateInstance<ScreenAsset> ();
					}
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// Lookup by name, built lazily by Get in play mode.
		/// </summary>
		public Dictionary <string, ScreenData> screens;
		
		/// <summary>
		/// Names in list order, including empty or repeated ones.
		/// </summary>
		public static string[] GetIds () {
			List <string>ids = new List<string> ();
			for (int i = 0, imax = Instance.list.Count; i < imax; i++) {
				ids.Add (Instance.list [i].Name);
			}
			
			return ids.ToArray ();
		}
		
		public static ScreenData Get (string Id) {
			
			// In play mode a lookup table is built once from the list; names must be unique for
			// Add. In the editor the list is scanned each time. Either way an unknown id gives null.
			if (Application.isPlaying) {
				if (Instance.screens == null) {
					Instance.screens = new Dictionary<string, ScreenData> ();
					
					for (int i = 0, imax = Instance.list.Count; i < imax; i++) {
						// Dictionary.Add throws on a repeated Name. The table is built once, so
						// entries added to the list later in play are not seen.
						Instance.screens.Add (Instance.list [i].Name, Instance.list [i]);
					}
				}
			
				ScreenData data;
				Instance.screens.TryGetValue (Id, out data);
				return data;
			}


			for (int i = 0, imax = Instance.list.Count; i < imax; i++) {
				if (Instance.list [i].Name == Id)
					return Instance.list [i];
			}

			return null;
		}
	}
	#endregion


	#region ScreenData
	[System.Serializable]
	public class ScreenData : IBlockValidate
	{
		public string Name;
		public bool Persistent;
		public GameObject Object;
		public string Description;

		public int Idx;
		public UniqueID Id;

		/// <summary>
		/// For example, Idx 3 and Name "Menu" give "3. Menu".
		/// </summary>
		public override string ToString ()
		{
			if (string.IsNullOrEmpty (Name))
				return "-invalid-";
			
			return string.IsNullOrEmpty (Name) ? "-invalid-" : (Idx.ToString () + ". " + Name);
		}

		/// <summary>
		/// Idx is set to the current list count, the next slot if the copy is appended. Id and
		/// edInstance are not copied.
		/// </summary>
		public ScreenData Copy ()
		{
			return new ScreenData () {
				Name = this.Name,
				Idx = ScreenAsset.Instance.list.Count,
				Persistent = this.Persistent,
				Object = this.Object,
				Description = this.Description,
			};
		}

		public GameObject edInstance;

		/// <summary>
		/// An entry is valid only with a non-empty Name.
		/// </summary>
		public bool IsValid ()
		{
			return !string.IsNullOrEmpty (Name);
		}
	} // ScreenData
	#endregion

	#region ShowScreenOnStart
	public class ShowScreenOnStart : MonoBehaviour {
		public string screenID = "Start";
		public int screenIdx;
		public bool hideOthers = true;
		
		/// <summary>
		/// Show returns null without logging if the id is unknown.
		/// </summary>
		void Start () {
			Screen.Show (screenID, hideOthers, new object[]{});
		}
	}
	#endregion
}
