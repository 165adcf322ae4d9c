/*
 * Keeps a plyGame Actor in step across a Photon room. Init decides which copy is local. A local
 * non-NPC player becomes plyGame's Player. Every other copy, including NPCs, loses cameras, input,
 * persistence and movement control. The On… handlers send RPCs, or PhotonCrowdManager orders keyed
 * by id when useCrowdManager is set, and the matching [PunRPC] methods (DoSkill, SetTarget,
 * AttributeChange, ActorDeath, CharacterSync) apply them on the other copies.
 * OnPhotonSerializeView streams movement, and a newly connected player receives a full
 * CharacterSync snapshot. The static Current tracks the local player's character and is what
 * CheckInstance uses to repair Player.Instance.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections;
using DG.Tweening;
using plyGame;
using UnityEngine.Events;
using System.Collections.Generic;
using plyCommon;
using Debug = UnityEngine.Debug;

/// <summary>
/// PhotonCharacter
/// This wrapper expand PhotonCharacter network capabilites to plyGame game
/// Wich is needed for a plyBlox expander to be consistent.
/// </summary>
namespace PhotonBlox {

    /// <summary>
    /// The required Actor supplies the controller, attributes, factions and skills that every sync
    /// path reads and writes; the actor property fetches it lazily.
    /// </summary>
    [AddComponentMenu("plyGame/Photon Blox/Photon Character")]
    [RequireComponent(typeof(Actor))]
    public class PhotonCharacter : PhotonObject, IPunObservable {

        #region BLOX VARIABLES
        // If true debug message will be displayed on console log.
        [Tooltip("If true debug message will be displayed on console log.")]
        public bool debug;
        /// <summary>
        /// When true, IsMine follows the master client instead of view ownership. Sync goes through
        /// PhotonCrowdManager orders keyed by the crowd id rather than photonView RPCs. Update also
        /// pushes the master's position whenever the transform moves.
        /// </summary>
        public bool useCrowdManager;
        // Wheter or not this object should be re-parented for organization.
        [Tooltip("Wheter or not this object should be re-parented for organization.")]
        public bool dontReparent;
        /// <summary>
        /// Gates only the DoSkill broadcast in OnUsesSkill; received DoSkill RPCs are applied
        /// regardless of this flag.
        /// </summary>
        [Tooltip("Wheter or not Skills should be sync for this Character.")]
        public bool synchSkills = true;
        /// <summary>
        /// Gates both the writing and the reading side of OnPhotonSerializeView, so owner and
        /// remote copies need the same setting or the stream is not consumed.
        /// </summary>
        [Tooltip("Wheter or not Skills should be sync for this Character.")]
        public bool synchMovement = true;
        [Tooltip("Wheter or not charater should auto learn skills. Note that this cost a bit of performance since")]
        public bool autoLearnSkills = true;
        /// <summary>
        /// Matters only in crowd mode: target changes are synced when this is set with
        /// useCrowdManager, or whenever this copy IsMine.
        /// </summary>
        [Tooltip("Wheter or not charater Target should be sync for this character.")]
        public bool synchTarget;
        /// <summary>
        /// Same rule as synchTarget, applied to OnInteractStarted and OnInteractStopped.
        /// </summary>
        [Tooltip("Wheter or not charater Interaction should be sync for this character.")]
        public bool synchInteraction;
        /// <summary>
        /// When true, Init, OnEnable, OnDestroy and OnLeftRoom point the owning PhotonPlayer's
        /// TagObject at this GameObject, or clear it again.
        /// </summary>
        [Tooltip("Wheter or not this Character should be set as Player's tagObject.")]
        public bool setTagObject = true;

        /// <summary>
        /// These UnityEvent subclasses are serializable so their listeners can be wired in the
        /// inspector; each carries the payload its handler passes on.
        /// </summary>
        [System.Serializable]
        public class OnSkillEvent : UnityEvent<plyGame.Skill> { }
        [System.Serializable]
        public class OnTargetEvent : UnityEvent<plyGame.Targetable> { }
        [System.Serializable]
        public class OnLevelUpEvent : UnityEvent<int> { }
        [System.Serializable]
        public class OnCharacterStateEvent : UnityEvent<PhotonCharacter> { }
        [System.Serializable]
        public class OnCharacterDeath : UnityEvent<PhotonCharacter> { }
        [System.Serializable]
        public class OnHPChangeEvent : UnityEvent<plyGame.ActorAttribute> { }

        //events
        public OnSkillEvent onUseSkill;
        public OnSkillEvent onLearnSkill;
        public OnSkillEvent onUnLearnSkill;
        public OnTargetEvent onTargetSelected;
        public OnTargetEvent onTargetCleared;
        public OnTargetEvent onInteractStarted;
        public OnTargetEvent onInteractStopped;
        public OnLevelUpEvent onLevelUp;
        public OnCharacterDeath onDeath;
        public OnCharacterStateEvent onRestore;
        public OnCharacterStateEvent onReady;
        public OnHPChangeEvent onHPChanged;
        public OnCharacterStateEvent onDestroy;
        // Events for current battler object.
        public static UnityEvent onCurrentCharacter = new UnityEvent();

        //Interaction
        public bool toggleEvents;
        /// <summary>
        /// Set as the last step of Init; it stops the one-time setup from running twice, and
        /// OnEnable re-registers the tag object only once it is true.
        /// </summary>
        public bool isInitalized;
        /// <summary>
        /// Holds the encoded target: "&lt;PC&gt;" plus crowd id, "&lt;PV&gt;" plus view id, or a
        /// plain object name. SyncMe forwards it so late joiners can restore the selection.
        /// </summary>
        private string currentTarget;
        private string currentInteract;
        private string lastSentSkill;

        private Actor mActor;
        private NavMeshAgent mAgent;
        private plyGame.CharacterControllerBase mController;
        /// <summary>
        /// Written by two paths: in crowd mode Update stores the last position it ordered, and
        /// OnPhotonSerializeView stores the last agent destination it streamed.
        /// </summary>
        private Vector3 lastDestination;
        /// <summary>
        /// Last speed put on the stream; speed is only sent again when it differs, which is why the
        /// reader checks the stream count before reading it.
        /// </summary>
        private float lastSpeed;
        /// <summary>
        /// Backing field for Current, shared by every instance.
        /// </summary>
        private static PhotonCharacter mCurrent;
        /// <summary>
        /// Backing field for CharacterRoot, shared by every instance.
        /// </summary>
        private static Transform mParent;
        /// <summary>
        /// Created in Start when the actor has a destroy method; OnActorDeath hands it the
        /// transform so it performs the sink or destroy in place of plyGame's destroyer.
        /// </summary>
        protected PhotonObjectDestroyerHandler destroyHandler;
        #endregion

        #region CONSTANTS
        /// <summary>
        /// The RPC name constants are passed to photonView.RPC, which dispatches by method name, so
        /// each must match a [PunRPC] method below. SKILL_R is a prefix that GetSkill strips.
        /// </summary>
        private const string SKILL_R = "Skill: ";
        private const string CHAR_SYNC = "CharacterSync";
        private const string DO_SKILL = "DoSkill";
        private const string CLEAR_T = "ClearTarget";
        /// <summary>
        /// PC_T and PV_T prefix encoded target ids. SetTarget and SetInteract test for them with
        /// Contains and strip them before parsing the number.
        /// </summary>
        private const string PC_T = "<PC>";
        private const string PV_T = "<PV>";
        private const string SET_T = "SetTarget";
        private const string SET_I = "SetInteract";
        private const string STOP_I = "StopInteract";
        private const string LEVEL_C = "LevelChange";
        private const string XP_C = "XPChange";
        private const string ATT_C = "AttributeChange";
        private const string ACTOR_D = "ActorDeath";
        private const string ACTOR_R = "ActorRestore";
        private const string DISABLE_C = "DisableControl";
        private const char SPLIT_CHAR = '|';
        /// <summary>
        /// Separates base, consumable and bonus values inside each attribute entry of the SyncMe
        /// hash; CharacterSync splits on the same string.
        /// </summary>
        private const string SPLIT_STRING = "|";
        /// <summary>
        /// REMOTE, MASTER and PLAYER build GameObject names such as "[Remote] Nick (MasterClient)"
        /// in Init and OnMasterClientSwitched.
        /// </summary>
        private const string REMOTE = "[Remote] ";
        private const string MASTER = " (MasterClient)";
        private const string PLAYER = "[Player] ";
        private const string PLAYER_TAG = "Player";
        #endregion

        #region Companions
        /// <summary>
        /// Behaviours listed here are enabled only where IsMine is true, and those in
        /// remoteComponents only where it is false. Start sets them once, and
        /// OnMasterClientSwitched sets them again for NPCs.
        /// </summary>
        public List<MonoBehaviour> localComponents = new List<MonoBehaviour>();
        public List<MonoBehaviour> remoteComponents = new List<MonoBehaviour>();
        #endregion

        #region GETTER & SETTERS
        // Handies Stuff
        public static PhotonCharacter Current {
            // Null until OnActorReady assigns a local non-NPC character with a view id.
            get { return mCurrent; }
            // The event fires only for a non-null value, so the clearing done in OnDestroy is
            // silent.
            private set {
                mCurrent = value;
                if (mCurrent != null && onCurrentCharacter != null) onCurrentCharacter.Invoke();
            }
        }
        public static Transform CharacterRoot { get {
                // Created on first access and again if that GameObject has been destroyed, since
                // Unity's null check treats a destroyed object as null.
                if (mParent == null) mParent = new GameObject("[Photon Characters]").transform;
                return mParent;
            } }
        // Handies Stuff
        public Actor actor {
            // The cached reference is re-fetched whenever Unity reports it as null, for example
            // after the component is destroyed; agent and controller work the same way.
            get {
                if (mActor == null)
                    mActor = GetComponent<Actor>();
                return mActor;
            }
        }
        public NavMeshAgent agent {
            get {
                if (mAgent == null)
                    mAgent = GetComponent<NavMeshAgent>();
                return mAgent;
            }
        }
        public plyGame.CharacterControllerBase controller {
            get {
                if (mController == null)
                    mController = GetComponent<plyGame.CharacterControllerBase>();
                return mController;
            }
        }
        /// <summary>
        /// Many branches below skip player-only handling when this is true: Player.Instance,
        /// hint_DoNotMove, CheckInstance and disabling the controller.
        /// </summary>
        public bool isNPC { get { return controller is NPCController; } }
        /// <summary>
        /// Set at the very end of OnActorReady, after the onReady listeners have run.
        /// </summary>
        public bool isReady { get; private set; }
        public bool IsMine {
            get {
                // Returns false in edit mode, so editor-time code never treats a copy as owned.
                if (!Application.isPlaying) return false;
                // In crowd mode the master client owns every crowd-managed character, whatever the
                // view owner is.
                if (useCrowdManager) return PhotonNetwork.isMasterClient;
                // Offline mode and a disconnected client both count as owning, so single-player
                // play takes the local branches.
                return photonView.isMine || PhotonNetwork.offlineMode || PhotonNetwork.connectionState == ConnectionState.Disconnected;
            }
        }
        /// <summary>
        /// Last HP influence, refreshed by OnAttributeChange and OnHPChanged; it is null when
        /// nothing has affected HP.
        /// </summary>
        public GameObject Killer { get; private set; }
        #endregion
        
        #region UNITY METHODS
        /// <summary>
        /// Runs before Start. It caches this object as a target and pairs equipment components at
        /// runtime.
        /// </summary>
        protected override void Awake() {
            PhotonBloxUtils.CacheTarget(gameObject);
            if (Application.isPlaying) {
                // Either slot component adds the other if it is missing. Only the AddComponent
                // line belongs to the first if, so the second check runs regardless of the first.
                if (GetComponent<plyGame.EquipmentSlots>() && GetComponent<PhotonEquipmentSlots>() == null)
                    gameObject.AddComponent<PhotonEquipmentSlots>();
                    if (GetComponent<PhotonEquipmentSlots>() && GetComponent<plyGame.EquipmentSlots>() == null)
                        gameObject.AddComponent<plyGame.EquipmentSlots>();
            }
        }
        protected override void Start() {
            // Takes over plyGame's object destroyer by copying its method and options into a
            // PhotonObjectDestroyerHandler, then setting the actor's own method to None so only
            // the copy acts on death.
            if (actor.objectDestroyer.method != plyGame.ObjectDestroyerHandler.DestroyMethod.None) {
                if (destroyHandler == null) {
                    destroyHandler = gameObject.AddComponent<PhotonObjectDestroyerHandler>();
                    // Every method other than SinkAndDestroy maps to Destroy.
                    destroyHandler.method = actor.objectDestroyer.method == plyGame.ObjectDestroyerHandler.DestroyMethod.SinkAndDestroy ? PhotonObjectDestroyerHandler.DestroyMethod.SinkAndDestroy : PhotonObjectDestroyerHandler.DestroyMethod.Destroy;
                    destroyHandler.opt_a = actor.objectDestroyer.opt_a;
                    destroyHandler.opt_b = actor.objectDestroyer.opt_b;
                    destroyHandler.opt_c = actor.objectDestroyer.opt_c;
                    // Because the original is set to None, a later Start on the same actor sees
                    // None and does not add a second handler.
                    actor.objectDestroyer.method = plyGame.ObjectDestroyerHandler.DestroyMethod.None;
                }
            }
            // Ownership is read once here, so a later ownership change does not re-toggle these
            // lists except for NPCs on a master switch.
            for (int i = 0, j = localComponents.Count; i < j; i++)
                    localComponents[i].enabled = IsMine;
            for (int i = 0, j = remoteComponents.Count; i < j; i++)
                remoteComponents[i].enabled = !IsMine;
            // Only the master client initialises here. Other clients reach Init through
            // OnPhotonInstantiate or OnJoinedRoom.
            if (PhotonNetwork.isMasterClient) Init();
        }

        protected override void OnEnable() {
            base.OnEnable();
            // Refreshes Photon's cached RPC targets on every enable, so RPCs reach the behaviours
            // present now, including any added in Awake.
            if (PhotonNetwork.UseRpcMonoBehaviourCache) photonView.RefreshRpcMonoBehaviourCache();
            // Re-registers the tag object only after Init and with an assigned view id. A local
            // owner sets both PhotonNetwork.player and the owner entry.
            if (isInitalized && setTagObject && photonView.viewID != 0) {
                if (photonView.owner != null) {
                    if (photonView.owner.IsLocal)
                        PhotonNetwork.player.TagObject = photonView.owner.TagObject = gameObject;
                    else
                        photonView.owner.TagObject = gameObject;
                }
                // Without a live connection, the local player's TagObject points here regardless
                // of the owner.
                if (PhotonNetwork.offlineMode || PhotonNetwork.connectionState == ConnectionState.Disconnected)
                    PhotonNetwork.player.TagObject = gameObject;
            }
        }

        /// <summary>
        /// Player characters re-run CheckInstance on disable so Player.Instance is handed back to
        /// Current if it pointed at this one.
        /// </summary>
        protected virtual void OnDisable() {
            if (!isNPC)
                CheckInstance();
        }

        protected override void OnDestroy() {
            // Current is cleared only for a networked view, and clearing it does not raise
            // onCurrentCharacter.
            if (Current == this && photonView.viewID != 0) Current = null;
            if (onDestroy != null) onDestroy.Invoke(this);

            #region Remove Instantieated (H)RPCs
            // Crowd-managed objects leave cleanup to the base class. Otherwise the owner, or the
            // master client, removes this view's buffered RPCs from the server while still in a
            // room, so players joining later do not replay them.
            if (useCrowdManager) base.OnDestroy();
            else if (PhotonNetwork.connected && PhotonNetwork.inRoom)
                if ((photonView != null && IsMine) || PhotonNetwork.isMasterClient)
                    PhotonNetwork.RemoveRPCs(photonView);
            #endregion
            #region Remove Crowd Id
            // An id of -1 means the character never got a crowd id, so there is nothing to remove.
            if (id != -1 && crowd.ContainsKey(id))
                crowd.Remove(id);
            #endregion

            // Clears the local player's TagObject only when it still points at this object, so a
            // newer character's registration is kept.
            if (setTagObject && photonView.viewID != 0) {
                if ((PhotonNetwork.player.TagObject as GameObject) == gameObject)
                    PhotonNetwork.player.TagObject = null;
                if (gameObject != null && photonView != null && photonView.owner != null)
                    photonView.owner.TagObject = null;
            }
        }
        #endregion
        
        #region INITALIZATION
        /// <summary>
        /// Called from Start on the master, and from OnJoinedRoom and OnPhotonInstantiate. The tag
        /// object block runs on every call, and everything after the isInitalized check runs once
        /// per instance.
        /// </summary>
        public virtual void Init() {
            if (setTagObject  && photonView.viewID != 0) {
                if (photonView.owner != null) {
                    if (photonView.owner.IsLocal)
                        PhotonNetwork.player.TagObject = photonView.owner.TagObject = gameObject;
                    else
                        photonView.owner.TagObject = gameObject;
                }
                if (PhotonNetwork.offlineMode || PhotonNetwork.connectionState == ConnectionState.Disconnected)
                    PhotonNetwork.player.TagObject = gameObject;
            }
            #region Initalized Registration
            // A repeat call stops here, after refreshing the tag object.
            if (isInitalized) return;
            #endregion

            #region Reparenting
            // Groups characters under CharacterRoot unless dontReparent is set.
            if (!dontReparent) transform.SetParent(CharacterRoot);
            #endregion
            #region Controlling Departments
            // Local player branch: movement allowed, "Player" tag, layer 18, and a name such as
            // "[Player] Nick (MasterClient)" when the owner is the master. NPCs always take the
            // else branch, even when owned.
            if (IsMine && !isNPC) {
                controller.hint_DoNotMove = false;
                gameObject.tag = PLAYER_TAG;
                gameObject.layer = 18;
                name = PLAYER + (photonView == null || photonView.owner == null ? string.Empty : photonView.owner.NickName) + (photonView.owner != null && photonView.owner.IsMasterClient ? MASTER : string.Empty);
                // Becomes plyGame's Player only once the view has an id, or when playing without a
                // connection.
                if ((photonView.viewID != 0) || PhotonNetwork.connectionState == ConnectionState.Disconnected || PhotonNetwork.offlineMode) {
                    Player.Instance = controller as plyGame.PlayerBaseController;
                    Player.IsReady = true;
                }
            }
            else {
                // disable camera on others game instances if any
                if (GetComponent<ThirdPersonCamera>()) Destroy(GetComponent<ThirdPersonCamera>());
                // Remote copies keep no camera controller; each known camera type is removed only
                // if present.
                if (GetComponent<TopDownCamera>()) Destroy(GetComponent<TopDownCamera>());
                if (GetComponent<FenleVik.PlayerTopDownCamera>()) Destroy(GetComponent<FenleVik.PlayerTopDownCamera>());
                if (GetComponent<njg.ThirdPersonCamera>()) Destroy(GetComponent<njg.ThirdPersonCamera>());
                
                // disable persistence for the item bag
                if (GetComponent<ItemBag>()) GetComponent<ItemBag>().DisablePersistence();

                // disable user control for PlayerTopDownNavController (old nav mesh)
                if (GetComponent<plyGame.PlayerTopDownNavController>()) {
                    // Remote copies and NPCs keep these navigation controllers but lose
                    // hold-to-move and the click marker, so local input cannot drive them.
                    plyGame.PlayerTopDownNavController nav = GetComponent<plyGame.PlayerTopDownNavController>();
                    nav.holdMoveAllowed = false;
                    nav.clickMarkerFab = null;
                }
                // disable user control for PlayerTopDownController2 (old nav mesh)
                if (GetComponent<PlayerTopDownController2>()) {
                    PlayerTopDownController2 nav = GetComponent<PlayerTopDownController2>();
                    nav.allowButtonMove = false;
                    nav.allowClickMove = false;
                    nav.allowClickHoldMove = false;
                    nav.allowJump = false;
                    nav.clickMarkerFab = null;
                }

                // disable user control for PlayerTopDownNavController
                if (GetComponent<PlayerTopDownNavController>()) {
                    PlayerTopDownNavController nav = GetComponent<PlayerTopDownNavController>();
                    nav.allowButtonMove = false;
                    nav.holdMoveAllowed = false;
                    nav.lockOnTarget = false;
                    nav.clickMarkerFab = null;
                }

                // disable persistence for the slots.
                if (GetComponent<plyGame.EquipmentSlots>()) GetComponent<plyGame.EquipmentSlots>().DisablePersistence();
                // If we are not the player this instance should not control.
                if (photonView.viewID != 0 && Player.Instance == (controller as PlayerBaseController) && !isNPC) if (Current != null) {
                        // If this non-NPC remote copy had taken over Player.Instance, control is
                        // handed back to the local Current character when one exists.
                        Player.Instance = Current.controller as PlayerBaseController;
                        Player.IsReady = true;
                    }
                // A networked agent gets the controller's speeds. The very high acceleration lets
                // it reach that speed almost at once, so it keeps pace with the owner's updates.
                if (agent) {
                    agent.acceleration = 9999;
                    agent.speed = controller.moveSpeed;
                    agent.angularSpeed = controller.turnSpeed;
                }
                // Seeds remoteSpeed so the first UpdateMovement does not push a zero speed into
                // the controller before the stream has sent one.
                remoteSpeed = controller.moveSpeed;

                // disable persistence
                IPersistable[] persistables = GetComponentsInChildren<IPersistable>();
                // Persistence is turned off on every IPersistable below this object, and then on
                // the actor itself, so remote copies and NPCs save nothing locally.
                foreach (IPersistable persistable in persistables)
                    persistable.DisablePersistence();
                actor.DisablePersistence();

                // disable the player input persistence
                PlayerBaseController c = controller as PlayerBaseController;
                // Only player controllers have these selection and slot-binding switches; NPC
                // controllers skip this block.
                if (c != null) {
                c.canButtonSelActor = c.canButtonSelect = c.canButtonSelItem = c.canButtonSelObject = false;
                c.canMouseSelActor = c.canMouseSelect = c.canMouseSelItem = c.canMouseSelObject = false;
                c.itemSelectInteract = c.persistActionSlotBinds = false;
                c.DisablePersistence();
                }

                // disable is player
                actor.isPlayer = false;
                
                // turn off control
                if (!isNPC) controller.hint_DoNotMove = true;
                // The controller stays enabled so networked moves can still drive it; non-NPCs are
                // held still by hint_DoNotMove, while NPCs keep moving through their own
                // navigation.
                controller.enabled = true;

                // set tag and layer
                gameObject.tag = "Untagged";
                // Layer 19 is also reapplied by CheckInstance, OnActorRestored and CharacterSync
                // for non-NPC remote copies.
                gameObject.layer = 19;

                // Rename remote objects count as clones for ID
                name = REMOTE + (photonView == null || photonView.owner == null ? string.Empty : photonView.owner.NickName) + (photonView.owner != null && photonView.owner.IsMasterClient ? MASTER : string.Empty);
            }
            #endregion

            #region Show player name on players actor screen name
            // Applies to every character with an owner, NPCs included, so the screen name always
            // shows the owner's nickname.
            if (photonView != null && photonView.owner != null)
                actor.def.screenName = photonView.owner.NickName;
            #endregion

            #region Bootstrap Completed
            // Set last, so an exception above leaves the setup free to run again on the next call.
            isInitalized = true;
            #endregion
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Assigns the layer to the transform and all of its descendants. foreach over a Transform
        /// visits only direct children, and the recursion reaches the deeper levels.
        /// </summary>
        public static void SetLayer(int newLayer, Transform trans) {
            trans.gameObject.layer = newLayer;
            // Children that have their own children get their layer set here and again at the top
            // of the recursive call, which does no harm.
            foreach(Transform child in trans) {
                child.gameObject.layer = newLayer;
                if (child.childCount > 0)
                    SetLayer(newLayer, child.transform);
            }
        }
        #region UPDATE SYNC
        /// <summary>
        /// Does nothing unless useCrowdManager is set. Without it, movement travels through
        /// OnPhotonSerializeView.
        /// </summary>
        protected virtual void Update() {
            // Stops when there is no controller, or when the client is neither in a room nor
            // offline.
            if (controller == null || (!PhotonNetwork.inRoom && !PhotonNetwork.offlineMode)) return;
            #region USE CROWD MANAGER
            if (useCrowdManager) {
                // only synch for master user
                if (PhotonNetwork.isMasterClient) {
                    // controller movement, this will sync for other user
                    if (transform.position != lastDestination) {
                        // On the master, any change of position since the last order sends a Move
                        // order with position, local Euler angles and speed. NPCs send their
                        // active move speed, players the controller's move speed.
                        PhotonCrowdManager.Order(OrderType.Move, id, new object[] {
                                transform.position,
                                transform.localEulerAngles,
                                isNPC ? (controller as NPCController).activeMoveSpeed : controller.moveSpeed
                            });
                        lastDestination = transform.position;
                    }
                } else {
                    // turn off control for other than master user.
                    if ( agent == null && (!isNPC && !controller.hint_DoNotMove ))
                        controller.hint_DoNotMove = true;
                }
                // Non-master clients without a nav agent have their player input held by
                // hint_DoNotMove; either way, crowd mode returns here.
                return;
            }
            #endregion
        }
        #endregion

        #region SKILL SYNC
        /// <summary>
        /// Earliest Time.time at which another skill broadcast may go out, 0.1 s after the previous
        /// one.
        /// </summary>
        private float lastTimeSent;

        /// <summary>
        /// Used to sync skills from other controllers.
        /// </summary>
        private void HandleSkill() {
            // if queued skill for execution, broadcast to others
            if (actor.queuedSkill != null && Time.time > lastTimeSent) {
                string skillUsed = actor.queuedSkill == null ?
                    actor.executingSkill == null ? string.Empty : actor.executingSkill.def.screenName :
                    actor.queuedSkill.def.screenName;
                if (useCrowdManager)
                    PhotonCrowdManager.Order(OrderType.Skill, id, new object[] {
                        skillUsed,
                        transform.localEulerAngles.y
                    });
                else photonView.RPC(DO_SKILL, PhotonTargets.Others, skillUsed,
                    transform.localEulerAngles.y
                    );
                Debug.Log("Sending Skill " + skillUsed);
                lastTimeSent = Time.time + 0.1f;
            }
        }

        /// <summary>
        /// Gets a skill by the given char player name
        /// </summary>
        /// <returns>Skill</returns>
        public static plyGame.Skill GetSkill(string name, Actor actor, bool debug) {
            // Strips the "Skill: " prefix, so "Skill: Fireball" becomes "Fireball" before any
            // lookup.
            if (name.Contains(SKILL_R))
                name = name.Replace(SKILL_R, string.Empty);
            
            // Known skills are searched first, by asset name with case ignored, so the actor's own
            // instance wins over the shared definition.
            for (int i = 0, j = actor.knownSkills.Count;i < j;i++)
                if (actor.knownSkills[i].name.ToUpper().Equals(name.ToUpper()))
                    return actor.knownSkills[i];

            // Next the definition is looked up by name, then by the unique id resolved from that
            // same name.
            plyGame.Skill skill = SkillsAsset.Instance.GetDefinition(name, plyGameObjectIdentifyingType.ByName);
            if (debug) Debug.Log("Get skill by definition name " + name + " / " + skill);
            if (skill) return skill;
            skill = SkillsAsset.Instance.GetDefinition(SkillsAsset.Instance.GetDefinitionUniqueId(name, plyGameObjectIdentifyingType.ByName));
            if (debug) Debug.Log("Get skill by definition id " + name + " / " + skill);
            if (skill) return skill;

            // Last comes a scan with loose matching, and the first skill that passes is returned.
            // "Fire" can therefore match "Fireball" through StartsWith or Contains, depending on
            // list order.
            for (int i = 0, j = SkillsAsset.Instance.skills.Count; i < j; i++) {
                skill = SkillsAsset.Instance.skills[i];
                // A name that reaches this scan empty matches the first skill, since every string
                // starts with and contains the empty string.
                bool valid = name == skill.def.screenName ||
                    name == skill.def.shortName ||
                    skill.ToString().StartsWith(name, StringComparison.InvariantCultureIgnoreCase) ||
                    skill.ToString().ToUpper().Equals(name.ToUpper()) ||
                    skill.ToString().ToUpper().Contains(name.ToUpper()) ||
                    skill.ToString().ToUpper().Contains(name.ToUpper()) ||
                    skill.def.screenName.StartsWith(name, StringComparison.InvariantCultureIgnoreCase) ||
                    skill.def.screenName.ToUpper().Equals(name.ToUpper());
                if (debug) Debug.Log("Looking skill " + name + " / " + skill.def.screenName + " - " + valid);
                if (valid)
                    return skill;
            }

            // Null when nothing matched; DoSkill then only logs a warning.
            return null;
        }
        #endregion

        #region PHOTON CALLS
        /// <summary>
        /// Raises the photon player connected event.
        /// </summary>
        /// <param name="player">Player.</param>
        protected override void OnPhotonPlayerConnected(PhotonPlayer player) {
            // Logged for every connection, whatever the flags.
            Debug.Log("OnPhotonPlayerConnected " + player + " / photonView " + photonView + " / IsMine " + IsMine);
            // Only the owner, or the master in crowd mode, answers, and SyncMe targets just the
            // new player rather than the whole room.
            if ((photonView != null && IsMine) || (useCrowdManager && PhotonNetwork.isMasterClient)) {
                // sync me for new user
                SyncMe(player);
            }
        }
        #endregion

        #region - SYNC -
        /// <summary>
        /// Builds the snapshot that CharacterSync applies on the joining client. The field order
        /// here must match that RPC's parameter list.
        /// </summary>
        private void SyncMe(PhotonPlayer player) {
            // Player characters first repair Player.Instance and the remote disable state.
            if (!isNPC)
                CheckInstance();

            // create attributes hash
            ExitGames.Client.Photon.Hashtable hash = null;
            // Falls back to level 1, an empty influence and an empty hash when the actor has no
            // class.
            int currLevel = 1;
            string lastHPInfluence = string.Empty;
            if (actor.actorClass != null) {
                lastHPInfluence = actor.actorClass.HP.lastInfluence == null ? string.Empty : actor.actorClass.HP.lastInfluence.name;
                currLevel = actor.actorClass.currLevel;
                // One hash entry per attribute, keyed by screen name. Two attributes with the same
                // screen name would make Hashtable.Add throw.
                hash = new ExitGames.Client.Photon.Hashtable(actor.actorClass.attributes.Count);
                for (int i = 0, j = actor.actorClass.attributes.Count; i < j; i++) {
                    ActorAttribute att = actor.actorClass.attributes[i];
                    // The value is "base|consumable|bonus"; base 100, consumable 75 and bonus 10
                    // give "100|75|10", which CharacterSync parses back as int, float and int.
                    hash.Add(att.def.screenName, att.data.baseValue + SPLIT_STRING + att.ConsumableValue + SPLIT_STRING + att.BonusValue);
                }
            } else hash = new ExitGames.Client.Photon.Hashtable(0);
            // create faction string
            string factionData = string.Empty;
            for(int i = 0;i < actor.factions.Count; i++)
                factionData += actor.factions[i].id.ToString() + '\u001F';

            Debug.Log("SyncMe speed: " + controller.moveSpeed + " / " + controller.turnSpeed);
            // The RPC path passes false for the smooth-move flag. Vector3.zero stands in for the
            // destination when there is no agent.
            if(useCrowdManager)
                PhotonCrowdManager.SyncOrder(player, id, transform.position, transform.rotation,
                    hash, currLevel, factionData, actor.IsDead(), controller.moveSpeed, controller.turnSpeed, lastHPInfluence, currentTarget, currentInteract, 
                    agent ? agent.destination : Vector3.zero);
            else photonView.RPC(CHAR_SYNC, player, 
                false, transform.position, transform.rotation, hash, currLevel, factionData, actor.IsDead(), controller.moveSpeed, controller.turnSpeed, lastHPInfluence, currentTarget, currentInteract, agent ? agent.destination : Vector3.zero);
        }
        #endregion

        #region - EVENTS -
        #region LEARNING
        /// <summary>
        /// Fires when a skill is learned.
        /// </summary>
        /// <param name="skill">Skill.</param>
        protected virtual void OnLearnSkill(plyGame.Skill skill) {
            // Only logs and raises the inspector event; learning a skill sends nothing over the
            // network.
            if (debug) Debug.Log("OnLearnSkill name: " + skill.name + " / " + skill.def.screenName + " / isMine: " + IsMine);
            if (onLearnSkill != null) onLearnSkill.Invoke(skill);
        }

        /// <summary>
        /// Fired when a skill is not learned any more.
        /// </summary>
        /// <param name="skill">Skill.</param>
        protected virtual void OnUnLearnSkill(plyGame.Skill skill) {
            // Like OnLearnSkill, this handler stays local.
            if (debug) Debug.Log("OnUnLearnSkill name: " + skill.name + " / " + skill.def.screenName + " / isMine: " + IsMine);
            if (onUnLearnSkill != null) onUnLearnSkill.Invoke(skill);
        }
        #endregion

        #region OPERATION
        /// <summary>
        /// Fires when user has used/executed a skill.
        /// </summary>
        /// <param name="skill">Skill.</param>
        protected virtual void OnUsesSkill(plyGame.Skill skill) {
            // Logs only when debug is set.
            if (debug) Debug.Log("OnUsesSkill name: " + skill.name + " / " + skill.def.screenName + " / isMine: " + IsMine);
            // Receivers resolve the skill from its screen name through GetSkill and face the sent
            // y rotation before queuing it.
            if (synchSkills) {
                // In crowd mode the order goes out without an IsMine check. Otherwise only the
                // owner with an assigned view sends.
                if (useCrowdManager) // Sync using unique ID (useCrowdManger only)
                    PhotonCrowdManager.Order(OrderType.Skill, id, new object[] { skill.def.screenName,
                        transform.localEulerAngles.y }
                    );
                else if (IsMine && photonView.viewID != 0)
                    photonView.RPC(DO_SKILL, PhotonTargets.Others, skill.def.screenName, transform.localEulerAngles.y);
            }
            // The local event fires whether or not anything was synced.
            if (onUseSkill != null) onUseSkill.Invoke(skill);
        }
        #endregion

        #region INTERACTION
        /// <summary>
        /// Fired when a targettable gets de-selected
        /// </summary>
        /// <param name="target">Target</param>
        protected virtual void OnTargetCleared(Targetable target) {
            // Invoke inspector events
            if (onTargetCleared != null) onTargetCleared.Invoke(target);
            // only sync self user or saved object for performance.
            if ((synchTarget && useCrowdManager) || IsMine) {
                // The event has already fired above. Non-crowd clearing needs an id and a room,
                // and then sends ClearTarget to the others.
                if (debug) Debug.Log("OnTargetCleared " + target);
                currentTarget = string.Empty;
                if (useCrowdManager)
                    PhotonCrowdManager.Order(OrderType.Target, id, new object[] { null });
                else if (photonView.viewID != 0 && PhotonNetwork.inRoom)
                    photonView.RPC(CLEAR_T, PhotonTargets.Others);
            }
            // Reset on every clear, so selecting the same target again counts as a new selection.
            lastTarget = null;
        }

        /// <summary>
        /// Fires when a target is selected
        /// </summary>
        /// <param name="target"></param>
        protected virtual void OnTargetSelected(Targetable target) {
            // Repeated selection of the same Targetable is ignored, and so are its sync and event.
            if (lastTarget != target) {
                // Non-owners sync only in crowd mode with synchTarget. Owners always sync.
                if ((synchTarget && useCrowdManager) || IsMine) {
                    PhotonCharacter pChar = target.gameObject.GetComponent<PhotonCharacter>();
                    PhotonView pView = PhotonView.Get(target.gameObject);
                    // Prefers the crowd id, then the view id, then the object name; each branch
                    // also needs the encoding to differ from currentTarget. A target with view
                    // 1001 and no crowd id gives "<PV>1001".
                    if (pChar != null && pChar.id != -1 && currentTarget != PC_T + pChar.id) {
                        currentTarget = PC_T + pChar.id;
                    }
                    else if (pView != null && currentTarget != PV_T + pView.viewID) {
                        currentTarget = PV_T + pView.viewID;
                    }
                    else if (currentTarget != target.gameObject.name) {
                        currentTarget = target.gameObject.name;
                    }
                    if (debug) Debug.Log("OnTargetSelected " + target + " / " + currentTarget);
                    // broadcast new target for other instances
                    if (useCrowdManager)
                        PhotonCrowdManager.Order(OrderType.Target, id, new object[] { currentTarget });
                    else if (photonView.viewID != 0)
                        photonView.RPC(SET_T, PhotonTargets.Others, currentTarget);
                }
                if (onTargetSelected != null) onTargetSelected.Invoke(target);
                lastTarget = target;
            }
        }

        /// <summary>
        /// Fires when target interaction is started.
        /// </summary>
        /// <param name="target"></param>
        private void OnInteractStarted(Targetable target) {
            // Only the owner, or a crowd-managed copy with synchInteraction, encodes and sends;
            // the event below fires everywhere.
            if((synchInteraction && useCrowdManager) || IsMine) {
                PhotonCharacter pChar = target.gameObject.GetComponent<PhotonCharacter>();
                PhotonView pView = PhotonView.Get(target.gameObject);
                // Uses the same encoding order as OnTargetSelected.
                if (pChar != null && pChar.id != -1 && currentInteract != PC_T + pChar.id) {
                    currentInteract = PC_T + pChar.id;
                }
                else if (pView != null && currentInteract != PV_T + pView.viewID) {
                    currentInteract = PV_T + pView.viewID;
                }
                else if (currentInteract != target.gameObject.name) {
                    currentInteract = target.gameObject.name;
                }
                // A repeated start with the same encoded target sends nothing, because
                // lastInteract already matches.
                if (lastInteract != currentInteract) {
                    if (debug) Debug.Log("OnInteractStarted with: " + currentInteract);
                    if(useCrowdManager)
                        PhotonCrowdManager.Order(OrderType.Interact, id, new object[] { currentInteract });
                    else if (photonView.viewID != 0)
                        photonView.RPC(SET_I, PhotonTargets.Others, currentInteract);
                    lastInteract = currentInteract;
                }
            }
            if (onInteractStarted != null) onInteractStarted.Invoke(target);
        }

        /// <summary>
        /// Fires when target interaction is stopped.
        /// </summary>
        /// <param name="target"></param>
        private void OnInteractStopped(Targetable target) {
            // The event fires before the sync check, so every copy raises it.
            if (onInteractStopped != null) onInteractStopped.Invoke(target);
            // Clearing lastInteract lets the next interaction with the same target be sent again.
            if ((synchInteraction && useCrowdManager) || IsMine) {
                currentInteract = string.Empty;
                // Crowd mode orders a null interact. Otherwise only the owner with an id sends
                // StopInteract.
                lastInteract = null;
                if (useCrowdManager)
                    PhotonCrowdManager.Order(OrderType.Interact, id, new object[] { null });
                else if (IsMine && photonView.viewID != 0)
                    photonView.RPC(STOP_I, PhotonTargets.Others);
            }
        }
        #endregion

        #region PROGRESSION
        /// <summary>
        /// Fires when user levels up.
        /// </summary>
        /// <param name="level">Level.</param>
        private void OnLevelChanged(int level) {
            // The event fires locally first, and then the owner sends LevelChange to the other
            // copies.
            if (onLevelUp != null) onLevelUp.Invoke(level);
            // The receiving LevelChange also calls LevelChanged on every attribute.
            if (IsMine && photonView.viewID != 0)
                photonView.RPC(LEVEL_C, PhotonTargets.Others, level);
        }
        #endregion

        #region CONTROLL
        /// <summary>
        /// Fires when user actor is ready.
        /// </summary>
        protected virtual void OnActorReady() {
            SkillsAsset.Instance.GetNames();
            // Non-NPC characters become Current and plyGame's Player when owned or unconnected and
            // holding a view id. Setting Current raises onCurrentCharacter.
            if (!isNPC) {
                if (IsMine || PhotonNetwork.offlineMode ||
                    PhotonNetwork.connectionState == ConnectionState.Disconnected ||
                    !PhotonNetwork.inRoom) 
                    if (photonView.viewID != 0) {
                        Current = this;
                        Player.Instance = controller as PlayerBaseController;
                        Player.IsReady = true;
                    }
            }
            if (!isNPC)
                CheckInstance();
            if (onReady != null) onReady.Invoke(this);
            // isReady turns true only after onReady listeners have run, so they still read it as
            // false.
            isReady = true;
        }
        #endregion

        #region GENERAL
        /// <summary>
        /// Checks one more time the instance
        /// makes sure we are controlling the right player on the networked environment.
        /// </summary>
        public void CheckInstance() {
            // Non-NPCs refresh their screen name from the owner's nickname.
            if(!isNPC && actor != null && photonView != null && photonView.owner != null)
                actor.def.screenName = photonView.owner.NickName;
            // Restores Player.Instance when something else has taken it, as long as a local
            // Current exists.
            if (Current && Current.controller != Player.Instance) {
                Debug.Log("Set Player Instance to " + (Current.controller as PlayerBaseController), Current.controller);
                Player.Instance = Current.controller as PlayerBaseController;
                Player.IsReady = true;
            }
            // make sure this instacen is disabled
            if (!IsMine && !isNPC) {
                // Remote player copies go to layer 19 with their controller disabled.
                gameObject.layer = 19;
                controller.enabled = false;
            }
        }
        #endregion
        #endregion

        #region ATTRIBUTE
        /// <summary>
        /// Fires when user changes xp.
        /// </summary>
        /// <param name="a">A.</param>
        private void OnXPChanged(plyGame.ActorAttribute a) {
            if (useCrowdManager) {

            }
            else {
                // The owner sends XP as an int, so a value of 12.9 goes out as 12.
                if (IsMine && photonView.viewID != 0) photonView.RPC(XP_C, PhotonTargets.Others, (int)a.Value);
            }
        }

        /// <summary>
        /// Fires when user changes a attribute value.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void OnAttributeChange(object sender) {
            // Every attribute change refreshes Killer from HP's last influence, whichever
            // attribute changed.
            plyGame.ActorAttribute att = sender as plyGame.ActorAttribute;
            Killer = actor.actorClass.HP.lastInfluence;
            // In crowd mode every copy sends the order. Otherwise only the owner with an id sends
            // AttributeChange; both carry name, consumable, bonus and base.
            if(useCrowdManager) {
                PhotonCrowdManager.Order(OrderType.Attribute, id, new object[] { att.def.screenName,
                    att.ConsumableValue,
                    att.BonusValue,
                    att.data.baseValue });

            } else {
                if (IsMine && photonView.viewID != 0)
                    photonView.RPC(ATT_C, PhotonTargets.Others,
                        att.def.screenName,
                        att.ConsumableValue,
                        att.BonusValue,
                        att.data.baseValue
                        );
            }
        }

        private void OnHPChanged(ActorAttribute att) {
            // Records the influence before listeners run, so they can read Killer.
            Killer = att.lastInfluence;
            if (onHPChanged != null) onHPChanged.Invoke(att);
        }
        #endregion

        #region ACTOR
        /// <summary>
        /// Fires when local user actor has been killed.
        /// </summary>
        protected virtual void OnActorDeath() {
            // The destroy handler starts on each copy where this handler runs, not only on the
            // owner.
            if (destroyHandler != null) destroyHandler.Init(transform);
            // Crowd mode orders Death from any copy. Otherwise the owner sends ActorDeath with its
            // final pose.
            if (useCrowdManager)
                PhotonCrowdManager.Order(OrderType.Death, id, new object[] { transform.position, transform.rotation });
            else if (IsMine && photonView.viewID != 0) {
                photonView.RPC(ACTOR_D, PhotonTargets.Others, transform.position, transform.rotation);
                // Flushes the queued RPC right away instead of waiting for the next send cycle.
                PhotonNetwork.SendOutgoingCommands();
            }
            if(onDeath != null)
                onDeath.Invoke(this);
        }

        /// <summary>
        /// Fires when local user actor has been restored (respawn for example).
        /// </summary>
        protected virtual void OnActorRestored() {
            // Mirrors OnActorDeath: a Restore order, or ActorRestore from the owner, followed by
            // an immediate flush.
            if (useCrowdManager)
                PhotonCrowdManager.Order(OrderType.Restore, id, new object[] { transform.position, transform.rotation });
            else if (IsMine && photonView.viewID != 0) {
                photonView.RPC(ACTOR_R, PhotonTargets.Others, transform.position, transform.rotation);
                PhotonNetwork.SendOutgoingCommands();
            }
            if (onRestore != null) onRestore.Invoke(this);
            // A restore can re-enable a remote player's controller, so it is switched off again
            // here.
            if (!IsMine && !isNPC) {
                gameObject.layer = 19;
                controller.enabled = false;
            }
        }
        #endregion

        #region SERVER CALLS
        /// <summary>
        /// Raises when master client has switch event.
        /// Update player object info.
        /// </summary>
        /// <param name="newMasterClient">New master client.</param>
        protected virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) {
            // Renames so the "(MasterClient)" suffix follows the new master. An offline copy whose
            // controller is exactly PlayerBaseController also keeps the "[Player]" prefix.
            if (IsMine || (PhotonNetwork.offlineMode && controller.GetType() == typeof(plyGame.PlayerBaseController)))
                name = PLAYER + (photonView == null || photonView.owner == null ? string.Empty : photonView.owner.NickName) + (photonView.owner != null && photonView.owner.IsMasterClient ? MASTER : string.Empty);
            else name = REMOTE + (photonView == null || photonView.owner == null ? string.Empty : photonView.owner.NickName) + (photonView.owner != null && photonView.owner.IsMasterClient ? MASTER : string.Empty);
            // update Masterclient components if any
            if(isNPC) {
                // In crowd mode IsMine tracks the master, so NPC component lists are toggled again
                // here; player lists stay as Start set them.
                for (int i = 0, j = localComponents.Count; i < j; i++)
                    localComponents[i].enabled = IsMine;
                for (int i = 0, j = remoteComponents.Count; i < j; i++)
                    remoteComponents[i].enabled = !IsMine;
            }
        }

        /// <summary>
        /// Raises when local photonView left a room.
        /// </summary>
        protected virtual void OnLeftRoom() {
            // Clears the owner's TagObject on leaving the room, using PhotonNetwork.player for a
            // local owner.
            if (setTagObject && photonView != null && photonView.owner != null) {
                if (photonView.owner.IsLocal)
                    PhotonNetwork.player.TagObject = null;
                else
                    photonView.owner.TagObject = null;
            }
        }

        /// <summary>
        /// Raises when a photonview joins a room.
        /// </summary>
        protected override void OnJoinedRoom() {
            #region Initalized Registration
            // A character created before joining is initialised once the room is joined.
            if (!isInitalized) Init();
            #endregion
            if (useCrowdManager) base.OnJoinedRoom();
        }
        #endregion

        #region SERIALIZATION
        /// <summary>
        /// Raises when this photonView is instaciated.
        /// </summary>
        /// <param name="info">photonView messages.</param>
        protected virtual void OnPhotonInstantiate(PhotonMessageInfo info) {
            // Init runs for every instantiated copy, and player copies then run CheckInstance once
            // they hold a view id.
            Init();
            if (!isNPC && photonView.viewID != 0)
                CheckInstance();
        }

        /// <summary>
        /// Position at the last time a stopped agent's position was sent; it keeps a standing agent
        /// from resending the same stop.
        /// </summary>
        public Vector3 lastPos;
        private float lastYEuler;
        private float lastTime;
        /// <summary>
        /// Last selected Targetable, used to ignore repeat selections.
        /// </summary>
        private Targetable lastTarget;
        private string lastInteract;
        private float lastYRot;
        /// <summary>
        /// remotePosition and remoteRotation hold the latest values received from the owner.
        /// </summary>
        public Vector3 remotePosition;
        public Vector3 remoteRotation;
        private Vector3 lastRot;
        /// <summary>
        /// Last received or initial move speed, used by UpdateNavAgent and UpdateMovement.
        /// </summary>
        private float remoteSpeed;

        /// <summary>
        /// Serializes the photonView syncing state for remote and localinstances.
        /// </summary>
        /// <param name="stream">photonView serialization stream.</param>
        /// <param name="info">photonView messages.</param>
        public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
            #region LOCAL
            // Writing side. An agent sends only when its destination changes or it has stopped
            // somewhere new. Without an agent, position and Euler angles go out every tick, with
            // the speed appended only when it has changed.
            if (stream.isWriting) {
                #region SYNC MOVEMENT
                if (synchMovement) {
                    if (agent) {
                        // "Stopped" means remaining distance equals stopping distance and the
                        // object has moved since the last stop was sent; the current position is
                        // then sent instead of the destination.
                        bool stopped = agent.remainingDistance == agent.stoppingDistance && (lastPos != transform.position);
                        // Nothing is written when the destination is unchanged and the agent is
                        // not newly stopped.
                        if (agent.destination != lastDestination || stopped) {
                            lastDestination = agent.destination;
                            stream.SendNext(stopped ? transform.position : agent.destination);
                            if (isNPC) {
                                float currSpeed = (controller as NPCController).activeMoveSpeed;
                                // NPCs report their active move speed, and player characters their
                                // controller's move speed.
                                if (currSpeed != lastSpeed) {
                                    lastSpeed = currSpeed;
                                    stream.SendNext(lastSpeed);
                                }
                            }
                            else if (controller.moveSpeed != lastSpeed) {
                                lastSpeed = controller.moveSpeed;
                                stream.SendNext(lastSpeed);
                            }
                            if (stopped)
                                lastPos = transform.position;
                        }
                        
                    } else {
                        // Without an agent, position and local Euler angles are written on every
                        // tick.
                        stream.SendNext(transform.position);
                        stream.SendNext(transform.localEulerAngles);
                        if(isNPC) {
                            float currSpeed = (controller as NPCController).activeMoveSpeed;
                            if(currSpeed != lastSpeed) {
                                lastSpeed = currSpeed;
                                stream.SendNext(lastSpeed);
                            }
                        }
                        else if(controller.moveSpeed != lastSpeed) {
                            lastSpeed = controller.moveSpeed; 
                            stream.SendNext(lastSpeed);
                        }
                        
                    }
                }
                #endregion
            }
            #endregion
            #region REMOTE
            else {
                // Reading side: a remote player copy is held still before its networked movement
                // is applied.
                if (!isNPC && !controller.hint_DoNotMove)
                    controller.hint_DoNotMove = true;
                #region SYNC MOVEMENT
                if (synchMovement) {
                    if (agent) {
                        // The reads follow the writer's order: a position, then a speed only when
                        // one was appended.
                        remotePosition = (Vector3)stream.ReceiveNext();
                        // The item count decides whether the optional speed follows; without it
                        // remoteSpeed keeps its last value.
                        if (stream.Count > 4)
                            remoteSpeed = (float)stream.ReceiveNext();
                        
                        // An agent copy hands the destination to UpdateNavAgent.
                        UpdateNavAgent(remotePosition, remoteSpeed);
                    }
                    else {
                        remotePosition = (Vector3)stream.ReceiveNext();
                        remoteRotation = (Vector3)stream.ReceiveNext();
                        if (stream.Count > 5)
                            remoteSpeed = (float)stream.ReceiveNext();
                         // A dead actor keeps receiving values but is not moved.
                         if(!actor.IsDead())
                             UpdateMovement(remotePosition, remoteRotation, remoteSpeed, false);
                    }
                }
                #endregion
            }
            #endregion
        }
        #endregion
        /// <summary>
        /// Updates the agent speed when it differs. The first call after spawn only clears
        /// firstUpdate; every later call sets the destination.
        /// </summary>
        public void UpdateNavAgent(Vector3 destination, float speed) {
            if (agent.speed != speed) agent.speed = speed;
            if(firstUpdate) firstUpdate = false;
            else agent.SetDestination(destination);
        }

        /// <summary>
        /// Shared by UpdateNavAgent and UpdateMovement; CharacterSync clears it because it has
        /// already placed the object.
        /// </summary>
        public bool firstUpdate = true;
            /// <summary>
            /// With updateValues false, the call uses the remote fields that OnPhotonSerializeView
            /// has just set. Otherwise it stores the given values first.
            /// </summary>
            public void UpdateMovement(Vector3 position, Vector3 rotation, float speed, bool updateValues = true) {
            if (updateValues) {
                remotePosition = position;
                remoteRotation = rotation;
                remoteSpeed = speed;
            }
            #region SYNC MOVE MENT
            // sync movement and rotation.

            // sync movement speed
            if (controller.moveSpeed != remoteSpeed)
                controller.SetMoveSpeed(remoteSpeed);
            // The first update snaps position and rotation instead of moving there.
            if (firstUpdate) {
                transform.position = remotePosition;
                transform.localEulerAngles = remoteRotation;
                firstUpdate = false;
            }
            // if doesnt have a nav mesh agent, sync rotation
            if (!agent)
                controller.transform.DOLocalRotate(rotation, 0.1f).SetEase(Ease.Linear);

            // sync movement based on movement type
            if(agent && agent.enabled && agent.isOnNavMesh) {
                // An agent that is active and on a navmesh paths to the position. NPCs without one
                // use their navi to move and face, and other characters ask the controller to move
                // there.
                agent.SetDestination(remotePosition);

            } else if (isNPC) {
                NPCController c = controller as NPCController;
                c.navi.MoveTo(remotePosition, remoteSpeed, c.TurnSpeed());
                c.navi.FaceDirection(remoteRotation, c.TurnSpeed());
            } else {
                Debug.Log("ETESTS");
                controller.RequestMoveTo(remotePosition, true);
            }
            #endregion
        }

        #region Projectile
        [PunRPC]
        protected virtual void UpdateProjectile(string n, Vector3 targetLocation) {
            GameObject go = GameObject.Find(n);
            Debug.Log("Projectile " + go + " / " + n);
        }
        #endregion

        #region INTERACT RPCs
        [PunRPC]
        public virtual void ClearTarget() {
            // Remote copy of a target clear: the controller drops its target.
            controller.ClearTarget();
        }

        [PunRPC]
        public virtual void SetTarget(string target) {
            // Decodes the encoded target. "<PC>5" looks up crowd id 5, "<PV>1001" the view 1001,
            // and anything else a GameObject with that name. A non-numeric id makes
            // Convert.ToInt32 throw.
            if (debug) Debug.Log("Remote SetTarget: " + target + " / " + currentTarget);
            // An empty or null target changes no selection but still overwrites currentTarget.
            if (string.IsNullOrEmpty(target)) { } // VOID
            else if (target.Contains(PC_T)) {
                // Uses FindById, which resolves crowd ids rather than view ids.
                int id = Convert.ToInt32(target.Replace(PC_T, string.Empty));
                PhotonCharacter pCh = FindById(id) as PhotonCharacter;
                if (debug) Debug.Log("TargetById " + id + " / " + pCh);
                if (pCh != null)
                    controller.SelectTarget(pCh.gameObject);
            } else if (target.Contains(PV_T)) {
                PhotonView pView = PhotonNetwork.networkingPeer.GetPhotonView(Convert.ToInt32(target.Replace(PV_T, string.Empty)));
                if (debug) Debug.Log("TargetByview " + pView.viewID + " / " + pView);
                if (pView != null)
                        controller.SelectTarget(pView.gameObject);
            }
            else {
                // GameObject.Find returns one object with that name, so duplicate names can select
                // a different object than the sender meant.
                GameObject g = GameObject.Find(target);
                if (debug) Debug.Log("TargetByObject " + target + " / " + g);
                if (g != null)
                    controller.SelectTarget(g);
            }
            // The raw string is kept even when it resolved to nothing, and SyncMe later forwards
            // it to new joiners.
            currentTarget = target;
        }
        [PunRPC]
        public virtual void StopInteract() {
            // Remote copy of a stopped interaction.
            controller.StopInteract();
        }
        [PunRPC]
        public virtual void SetInteract(string target) {
            // Decodes the same way as SetTarget but calls SetTargetInteract, and it does not
            // update currentInteract.
            if (string.IsNullOrEmpty(target)) { } // VOID
            else if (target.Contains(PC_T)) {
                int id = Convert.ToInt32(target.Replace(PC_T, string.Empty));
                PhotonCharacter pCh = FindById(id) as PhotonCharacter;
                if (debug) Debug.Log("TargetById " + id + " / " + pCh);
                if (pCh != null)
                    controller.SetTargetInteract(pCh.gameObject);
            } else if (target.Contains(PV_T)) {
                int id = Convert.ToInt32(target.Replace(PV_T, string.Empty));
                PhotonView pView = PhotonNetwork.networkingPeer.GetPhotonView(id);
                if (debug) Debug.Log("TargetByview " + id + " / " + pView);
                if (pView != null)
                    controller.SetTargetInteract(pView.gameObject);
            } else {
                // A name that matches nothing leaves the interaction unchanged.
                GameObject g = GameObject.Find(target);
                if (debug) Debug.Log("TargetByObject " + target + " / " + g);
                if (g != null)
                    controller.SetTargetInteract(g);
            }
        }
        #endregion
        #region ACTOR RCPs
        /// <summary>
        /// Fires when actor was killed from other user (remote)
        /// </summary>
        /// <param name="position">last position at death.</param>
        [PunRPC]
        public virtual void ActorDeath(Vector3 position, Quaternion rotation) {
            // Snaps to the owner's death pose first.
            transform.position = position;
            transform.rotation = rotation;
            // The agent is turned off so it no longer moves the transform before Kill runs.
            if (agent && agent.enabled) {
                agent.enabled = false;
            }
            // Runs the actor's own death handling on this copy.
            actor.Kill();
        }

        /// <summary>
        /// Fires when actor was restored/respawn from other user (remote)
        /// </summary>
        /// <param name="position">last position at death.</param>
        [PunRPC]
        public virtual void ActorRestore(Vector3 position, Quaternion rotation) {
            // Restores the pose, then re-enables a disabled agent before calling Restore,
            // reversing ActorDeath.
            transform.position = position;
            transform.rotation = rotation;
            if (agent && !agent.enabled) {
                agent.enabled = true;
            }
            actor.Restore();
        }
        #endregion

        #region SKILL RPCs
        /// <summary>
        /// RPC to sync current chars attributes for new users.
        /// When joining a room the lastest user will have the same hp and karma of the larger number of attributes
        /// </summary>
        /// <param name="attributes">new user attribute hash</param>
        [PunRPC]
        public virtual void CharacterSync(bool smootMove, Vector3 position, Quaternion rotation, ExitGames.Client.Photon.Hashtable attributes, int level, string factionData,
            bool isDead, float moveSpeed, float turnSpeed, string lastHpInfluence, string target, string interact, Vector3 agentDestination) {
            // Applies a SyncMe snapshot. The smootMove flag is only logged; placement is always
            // immediate.
            Debug.Log("CharacterSync smootMove " + smootMove + " / pos " + transform.position + " / destination " + position + " / id " + id + " / name " + actor + " / isDead " + isDead + " / moveSpeed " + moveSpeed + " / turnSpeed " + turnSpeed);
            transform.position = position;
            transform.rotation = rotation;
            Debug.Log("hm");
            if (agent)  {
                // Warp moves the agent itself. Speed and turn rate are then set from the snapshot.
                agent.Warp(position);
                agent.speed = moveSpeed;
                agent.angularSpeed = turnSpeed;
                // Skips the destination when its x is positive infinity.
                if (agentDestination.x != float.PositiveInfinity) {
                    agent.destination = agentDestination;
                    agent.SetDestination(agentDestination);
                }
            }
            // Clearing firstUpdate keeps the next streamed update from snapping again over this
            // placement.
            firstUpdate = false;

            controller.moveSpeed = moveSpeed;
            controller.turnSpeed = turnSpeed;
            // Remote player copies are disabled again after their speeds are copied.
            if (!IsMine && !isNPC) {
                gameObject.layer = 19;
                controller.enabled = false;
            }
            if (actor.actorClass != null) {
                actor.actorClass.currLevel = level;
                // The influence is resolved by GameObject name, so it stays unset when no object
                // of that name exists here.
                if (!string.IsNullOrEmpty(lastHpInfluence))
                    actor.actorClass.HP.lastInfluence = GameObject.Find(lastHpInfluence);
                // sync attributes
                foreach (DictionaryEntry de in attributes) {
                    // Entries with null values are skipped.
                    if (de.Value == null) continue;
                    // Splits "base|consumable|bonus", dropping empty pieces. "100|75|10" gives
                    // base 100, consumable 75 and bonus 10.
                    string[] args = (de.Value as string).Split(new string[] { SPLIT_STRING }, StringSplitOptions.RemoveEmptyEntries);
                    string name = de.Key.ToString();
                    ActorAttribute att = actor.actorClass.GetAttribute(name, plyGameObjectIdentifyingType.ByName);
                    // int.Parse and float.Parse throw on text they cannot read, which stops the
                    // rest of the snapshot.
                    att.SetBaseValue(int.Parse(args[0]));
                    att.SetConsumableValue(float.Parse(args[1]), null);
                    att.SetSimpleBonus(int.Parse(args[2]));
                }
            }
            // sync factions
            if (!string.IsNullOrEmpty(factionData)) {
                // Splits the faction ids on the separator. An empty piece still becomes a UniqueID
                // here.
                string[] splitFact = factionData.Split('\u001F');
                plyCommon.UniqueID[] newFact = new plyCommon.UniqueID[splitFact.Length];
                for (int i = 0; i < splitFact.Length; i++)
                    newFact[i] = new plyCommon.UniqueID(splitFact[i]);
                if (actor.factions.Count > 0) {
                    // Walks backwards so RemoveAt doesn't shift unvisited entries. Local [A,B]
                    // with incoming "A␟C␟" drops B, and the loop below joins A and C.
                    for (int i = actor.factions.Count - 1; i >= 0; i--) {
                        bool found = false;
                        for (int j = 0; j < newFact.Length; j++)
                            if (actor.factions[i].id == newFact[j]) {
                                found = true;
                                break;
                            }
                        if (!found)
                            actor.factions.RemoveAt(i);
                    }
                }

                // Joins every received faction; JoinFaction is called even for factions already
                // held.
                for (int j = 0; j < newFact.Length; j++)
                    actor.JoinFaction(newFact[j], true);
            }

            // sync target and interact
            if (!isDead && !string.IsNullOrEmpty(target))
                SetTarget(target);
            // Target and interaction are restored only for a living actor. A dead one is killed
            // last, after all other state is applied.
            if (!isDead && !string.IsNullOrEmpty(interact))
                SetInteract(interact);

            // Kill runs after everything else so attributes and factions are already in place.
            if (isDead) {
                if (debug) Debug.Log("CharacterSync actor name " + actor + " isDead " + isDead);
                actor.Kill();
            }
        }

        /// <summary>
        /// RPC to sync level from other user.
        /// </summary>
        /// <param name="level">new user level</param>
        [PunRPC]
        protected virtual void LevelChange(int level) {
            // Logs with this object as context.
            if (debug) Debug.Log("LevelChange " + level, gameObject);
            // Sets the level and lets each attribute react to it before listeners hear of the
            // change.
            actor.actorClass.currLevel = level;
            for (int i = 0, j = actor.actorClass.attributes.Count; i < j; i++)
                actor.actorClass.attributes[i].LevelChanged(level);
            if (onLevelUp != null) onLevelUp.Invoke(level);
        }

        /// <summary>
        /// RPC to sync user attribute changes.
        /// </summary>
        /// <param name="name">actor attribute name</param>
        /// <param name="consumableValue">actor attribute consumable value</param>
        /// <param name="bonusValue">actor attribute bonus value</param>
        /// <param name="value">actor attribute data value</param>
        [PunRPC]
        public virtual void AttributeChange(string name, float consumableValue, float bonusValue, int value) {
            // Does nothing when the actor has no class.
            if (actor.actorClass != null) {
                ActorAttribute att = actor.actorClass.GetAttribute(name, plyGameObjectIdentifyingType.ByName);
                // The bonus is cast to int, so 2.7 becomes 2; bonus, consumable and base are then
                // applied in that order.
                att.SetSimpleBonus((int)bonusValue);
                att.SetConsumableValue(consumableValue, null);
                att.SetBaseValue(value);
            }
        }

        [PunRPC]
        protected virtual void XPChange(int value) {
            if (actor.actorClass != null) {
                // Only the XP base value is set.
                ActorAttribute att = actor.actorClass.XP;
                att.SetBaseValue(value);
            }
        }

        #region KNOWLEDGE
        /// <summary>
        /// Use a skill for this character.
        /// </summary>
        /// <param name="skillName">Skill name.</param>
        [PunRPC]
        public virtual void DoSkill(string skillName, float yRot) {
            // Resolves the name with GetSkill's fallback chain; an unknown name only warns, and
            // only when debug is set.
            plyGame.Skill s = GetSkill(skillName, actor, debug);
            if (s == null) {
                if (debug) Debug.LogWarning("Could not find skill " + skillName + " defined.", gameObject);
            }
            else {
                // A yRot of -1 keeps the current facing. Any other value turns to it over 0.1 s
                // with linear easing.
                if(yRot != -1)
                    transform.DORotate(new Vector3(0, yRot, 0), 0.1f).SetEase(Ease.Linear);
                if (debug) Debug.Log("DoSKill " + skillName + " / " + name + " / " + actor.queuedSkill + " / " + actor.executingSkill + " Remote ExecSkill: " + s, gameObject);
                // NPC navigation needs control enabled to execute the skill
                if (isNPC && !controller.controlEnabled)
                    controller.controlEnabled = true;

                // NPCs need control enabled to execute a skill, so it is switched on above before
                // queuing.
                actor.QueueSkillForExecution(s, true);
                // Receivers raise onUseSkill too, so listeners run on every copy that executes the
                // skill.
                if (onUseSkill != null) onUseSkill.Invoke(s);
            }
        }
        #endregion

        private void DisableControl()
        {
            controller.EnableControl(false);
        }
        #endregion
        #endregion
    }
}
