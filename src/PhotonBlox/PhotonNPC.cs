using System.Collections.Generic;
using ExitGames.Client.Photon;

using UnityEngine;

using plyGame;

// Some names used for clarity if multiple namespaces are used, reduces need for full conversion
using Random = UnityEngine.Random;


namespace PhotonBlox
{
	[AddComponentMenu("plyGame/Photon Blox/Photon NPC")]
	public class PhotonNPC : PhotonCharacter , IPunObservable
	{
		static Transform mNPCParent = null;

		public static List<PhotonNPC> list = new List<PhotonNPC>();		// List of all online NPCs spawned

		/// <summary>
		/// The npc root transform or auto initalized if null
		/// </summary>
		/// <value>The m NPC parent.</value>
		public static Transform npcRoot
		{
			get
			{
				// Unity's null check also recreates the root if it was destroyed, for example on a
				// scene change.
				if (mNPCParent == null)
				{
					mNPCParent = new GameObject("[Photon NPC's]").transform;
				}
				return mNPCParent;
			}
		}

		public PhotonSpawnPoint spawnPoint = null;									// If spawnPoint available, what spawn point we are in. Can be null

		private NPCController.IdleMode prevIdleMode = NPCController.IdleMode.DO_NOTHING;					// Designer idle mode selected
		private bool prevDetectNPCState = false;								// designer detect NPC
		private bool prevDetectPlayerState = false;								// designer detect player

		private int currentPhotonTarget = -1;									// current photon target, -1 if none
		
		private const string NPC = "[NPC] ";
		private const string REMOTE_NPC = "[Remote NPC] ";

		private const string NPCBR = "NPC";	
		private const string SPLIT_S = "|";
		private const char SPLIT_CHAR = '|';


		protected override void Awake()
		{
			base.Awake();

			PhotonBloxUtils.CacheTarget(gameObject);

			// These design-time values are captured before SetupNPC runs, because SetupNPC clears
			// them on remote copies and restores them from here when this client owns the NPC.
			prevIdleMode = npcController.idleMode;

			prevDetectNPCState = npcController.canDetectNPCs;
			prevDetectPlayerState = npcController.canDetectPlayer;
		}


		/// <summary>
		/// NPC Target needs to know if it's target is a photon target
		/// </summary>
		public NPCController npcController	{ get {	return controller as NPCController; } }

		protected override void OnEnable()
		{
			base.OnEnable();

			// The list holds each enabled NPC once and drops it when disabled.
			if (!list.Contains(this))
			{
				list.Add(this);
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if (list.Contains(this))
			{
				list.Remove(this);
			}
		}

		public override void Init()
		{
			setTagObject = false;

			// The NPC moves under the shared root while keeping its world position.
			if (!dontReparent && transform.parent != npcRoot)
			{
				transform.SetParent(npcRoot, true);
			}

			if (IsMine)
			{
				gameObject.name = NPC + gameObject.name;
			}
			else
			{
				gameObject.name = REMOTE_NPC + gameObject.name;
			}

			SetupNPC();

			// An id of -1 means none, and an id already in the crowd is not added a second time.
			if (id != -1 && !PhotonObject.crowd.ContainsKey(id))
			{
				PhotonObject.crowd.Add(id, this);
			}

			isInitalized = true;
		}

		protected override void OnJoinedRoom()
		{
			base.OnJoinedRoom();

			SetupNPC();
		}

		private void SetupNPC()
		{
			// A dead NPC keeps its controller and control off until something turns them back on.
			npcController.enabled = !actor.IsDead();		// disable all logic if dead - controller will turn ons

			npcController.controlEnabled = !actor.IsDead();

			// Turning the navigator off and then on restarts it, so it picks up the current dead
			// or alive state and the ownership settings below.
			npcController.navi.enabled = false;
			npcController.navi.enabled = true;
			
			if (IsMine)
			{
				npcController.navi.enabled = !actor.IsDead(); 

				// Reset settings from design time
				npcController.canDetectPlayer = prevDetectPlayerState;
				npcController.canDetectNPCs = prevDetectNPCState;	
				npcController.idleMode = prevIdleMode;	

			}
			else
			{
				// Important for remote clients not to acidentally auto break as they move based on NavMeshAgent comp
				// This just makes sures - they do not auto break but remote clients do update their agent
				if (agent) agent.autoBraking = false;

				// Started after to let it load the nav mesh manager if using navmesh crowd manager
				// Must start or broadcast will happen
				npcController.navi.enabled = useCrowdManager;

				// Only the owning client runs detection and idle behaviour, so remote copies only
				// follow synced state.
				npcController.canDetectPlayer = false;
				npcController.canDetectNPCs = false;				
				npcController.idleMode = NPCController.IdleMode.DO_NOTHING;		
			}

			if (agent)
			{
				agent.speed = npcController.moveSpeed;
				agent.angularSpeed = npcController.turnSpeed;
				agent.enabled = !actor.IsDead();
			}
		}
		
		protected override void OnActorDeath()
		{
			// The spawn point is told about the death before base handling, along with the group
			// index it uses for bookkeeping.
			if (spawnPoint != null)
			{
				spawnPoint.OnCharacterKilled(this, npcController.spawnGroupIdx);
			}
			
			base.OnActorDeath();
		}

		protected override void OnUsesSkill(Skill skill)
		{
			base.OnUsesSkill(skill);
		}

        /// <summary>
        /// When photon internally destroys and there is not PhotonobServed component to help us delegate, the master client
        /// is in charge of doing it
        /// </summary>
        /// <returns></returns>
        private bool CanDestroyIt()
        {
            // With a photon view the owner decides. Without one, only the master client does.
            if (photonView != null)
            {
                return IsMine;
            }
            return PhotonNetwork.isMasterClient;
        }

		protected override void OnDestroy()
		{
			base.OnDestroy();

            // The "this" and "gameObject" checks use Unity's destroyed-object test. A destroy
            // handler, when set, takes over network destruction.
            if (CanDestroyIt() && this && gameObject && destroyHandler == null && photonView != null)
            {
                PhotonNetwork.Destroy(gameObject);
            }
		}

		protected override void OnTargetSelected(Targetable target)
		{
			base.OnTargetSelected(target);
			
			CharacterControllerBase cbase = target as CharacterControllerBase;
			if (cbase != null)
			{
				// As only player characters can be targeted, this will alwyas be the case, but
				// character target framework is designed to be anything
				
				// Determine a photon target
				PhotonCharacter pChar = cbase.GetComponent<PhotonCharacter>();
				// Only player characters are tracked as photon targets, by the owner's player ID.
				if (pChar != null && !pChar.isNPC)
				{
					// When the owner is null, the previous target ID is kept.
					if (pChar.photonView != null && pChar.photonView.owner != null)		// on occasion, owner can be null.. doesn't fire on clients though
					{
						currentPhotonTarget = pChar.photonView.owner.ID;
					}
				}
			}
		}

		protected override void OnTargetCleared(Targetable target)
		{
			base.OnTargetCleared(target);

			// do not need to resend here, target stops at this point
            if (currentPhotonTarget != -1)
            {
				currentPhotonTarget = -1;
			}
		}

		protected virtual void OnPhotonPlayerDisconnected(PhotonPlayer player)
		{
			// if we target a player that disconnects, target and stop moving
			// NPC's have a Stop funciton even if they are not moving since they have nav behavior
			// so no occasion to call it. In this case, ClearTarget will not call if currently not in
			// one so calling Stop extra is a good idea
			if (PhotonNetwork.isMasterClient && currentPhotonTarget != -1)
			{
				// Only the master client reacts, and only when the leaving player is the one being
				// targeted. Stop comes first because ClearTarget alone may not stop movement.
				if (currentPhotonTarget == player.ID)
				{
					npcController.Stop();
					npcController.ClearTarget();
				}
			}
		}

		protected override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
		{
			// Init runs again after a master switch so ownership-dependent setup is applied once
			// more. A dead NPC also re-attaches its destroy handler.
			Init();

			if (destroyHandler != null && actor.IsDead())
			{
				destroyHandler.Init(transform);
			}
		}

		protected override void OnPhotonInstantiate(PhotonMessageInfo info)
		{
			// This flag is cleared before base instantiation runs.
			setTagObject = false;

			base.OnPhotonInstantiate(info);

			SetupNPC();

			if (photonView != null)
			{
				if (photonView.instantiationData != null)
				{
					for (int i = 0, imax = photonView.instantiationData.Length; i < imax; i++ )
					{
						// The entry looks like "NPC|12|1001": parts[1] gives instance ID 12 and
						// parts[2] gives spawn point view ID 1001, while parts[0] is not read.
						// Fewer than three parts or a non-numeric part throws.
						if (photonView.instantiationData[i] is string && (photonView.instantiationData[i] as string).Contains(NPCBR))
						{
							string[] parts = (photonView.instantiationData[i] as string).Split(SPLIT_CHAR);

							// npc path and spawnPoint photon view ID
							// not really using the path, its only a debug
							int instanceID  = System.Convert.ToInt32(parts[1]);
							int viewID      = System.Convert.ToInt32(parts[2]);

							// if compiled for editor only , can ignore error, nothing we can really do
							PhotonSpawnPoint spawnPoint = PhotonSpawnPoint.Get(viewID);
							if (spawnPoint != null)
							{
								PhotonSpawnPoint.Get(viewID).SetupNPC(this, instanceID, -1);
							}
							else
							{
								Debug.LogWarningFormat("Instanteated npc {0} from spawn point, but could not find any with this view Id {1}", instanceID, viewID, gameObject);
							}
							// Only the first matching entry is used.
							break;
						}
					}
				}
			}
		}

		public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
		{
			base.OnPhotonSerializeView(stream, info);
		}		

		//--------------------------------------
		// RPC
		//--------------------------------------
		
		[PunRPC]
		public override void DoSkill(string skillName, float yRot)
		{
			base.DoSkill(skillName, yRot);
		}
		
		[PunRPC]
		public override void ClearTarget()
		{
			base.ClearTarget();
		}

		[PunRPC]
		public override void SetTarget(string target)
		{
			base.SetTarget(target);
		}

		[PunRPC]
		public override void ActorDeath(Vector3 position, Quaternion rotation)
		{
			base.ActorDeath(position, rotation);
		}
		
		[PunRPC]
		public override void ActorRestore(Vector3 position, Quaternion rotation)
		{
			base.ActorRestore(position, rotation);
		}
		
		[PunRPC]
		public override void AttributeChange(string name, float consumableValue, float bonusValue, int baseValue)
		{
			base.AttributeChange(name, consumableValue, bonusValue, baseValue);
		}
		
		[PunRPC]
		protected override void LevelChange(int level)
		{
			base.LevelChange(level);
		}
		
		[PunRPC]
		protected override void XPChange(int xp)
		{
			base.XPChange(xp);
		}

		[PunRPC]
		public override void CharacterSync(
				bool smootMove,
				Vector3 position, 
		        Quaternion rotation, 
		        Hashtable attributes,
		        int level,
		        string factionData,
		        bool isDead, 
		        float moveSpeed, 
		        float turnSpeed,
		        string lastHpInfluence,
                string target,
                string interact,
                Vector3 agentDestination)
		{
			Debug.Log("Enemy Sync");
			base.CharacterSync(smootMove, position, rotation, attributes, level, factionData, isDead, moveSpeed, turnSpeed, lastHpInfluence, target, interact, agentDestination);
		}
	}
}
