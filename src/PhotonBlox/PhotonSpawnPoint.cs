namespace PhotonBlox
{
	using System.Linq;
	using plyGame;
	using UnityEngine;
	using UnityEngine.Events;
	using System.Collections.Generic;
	using Debug = UnityEngine.Debug;

	/// <summary>
	/// A PhotonSpawnPoint component. It will spawn enemy characters.
	/// </summary>
	[AddComponentMenu("plyGame/Photon Blox/Spawn Point")]
	[RequireComponent(typeof(PhotonView))]
	public class PhotonSpawnPoint : Photon.MonoBehaviour, IPersistable
	{
		//Spawn info class stores information about each character to be spawned.
		[System.Serializable]
		public class SpawnInfo
		{
			public enum GroupCondition { Equal, NotEqual, GreaterThan, GreaterOrEqual, LessThan, LessOrEqual, RemainderEven }
			public enum SpawnType { Normal, Boss }

			public SpawnType spawnType;
			public GroupCondition groupCondition = GroupCondition.GreaterOrEqual; //condition for being part of group
			public int group; //the group this spawn is part of
			public int max = 1; //the max an NPC can spawn in a group
			public int amount = 1; //the amount of an NPC that can spawn each SpawnRate interval
			public GameObject fab = null; //the prefab to spawn
			public int initLevel; //initial level (characters will be level +1 if PhotonSpawnPoint is level based)
			public NPCController.IdleMode idleMode = NPCController.IdleMode.Wander; //idle mode
			public NPCController.WanderArea wanderArea; //NPCController.WanderArea connected to a GameObject's transform (see NPCController)
			public float wanderRadius = 10f; //NPCController roam distance from spawn
			public Vector2 wanderWH = Vector2.one; //NPCController wander width and height
			public float wanderDelayMin = 0.5f; //NPCController min delay between wander movements
			public float wanderDelayMax = 2f; //NPCController max delay between wander movements
			public WaypointPath path; //see WaypointPath
			public Transform followObject; //see NPCController
			public float minFollowDistance = 5f; //NPCController min distance from followGameObject
			public float maxFollowDistance = 10f; //NPCController max distance from followGameObject
			public int spawnCount; //how many npcs ARE in play (for this spawn info)
			public int deaths;
			public bool wantsToSpawn = true;

			public void Copy(SpawnInfo from)
			{
				this.spawnCount = from.spawnCount;
				this.deaths = from.deaths;
				this.wantsToSpawn = from.wantsToSpawn;

				this.minFollowDistance = from.minFollowDistance;
				this.maxFollowDistance = from.maxFollowDistance;
				this.wanderDelayMin = from.wanderDelayMin;
				this.wanderDelayMax = from.wanderDelayMax;
				this.wanderWH = from.wanderWH;
				this.wanderRadius = from.wanderRadius;
				this.wanderArea = from.wanderArea;
				this.idleMode = from.idleMode;
				this.initLevel = from.initLevel;
				this.group = from.group;
				this.amount = from.amount;
				this.max = from.max;
				this.groupCondition = from.groupCondition;
				this.spawnType = from.spawnType;
			}
		}

		//spawn method describes how NPCs should be spawned
		public enum SpawnMethod
		{
			//spawn individually, respawn individually
			IndividualRespawn,
			//group spawning, all characters of the same group must die in order to spawn another group
			GroupRespawn,
			//group spawning, spawn group continuously until all SpawnInfo's ae spawned
			GroupContinues,
		}

		//describes various States the spawn point are in.
		public enum State
		{
			Loading = 0,
			MustWait = 1,
			Idle = 2,
			Ready = 3,
			Spawning = 4,
			Closed = 5
		}

		//determines how the spawn point should be activated.
		public enum ActivationMethod
		{
			OnJoinRoom,
			OnPlayerDistance,
			Manual
		}

		//used to call OnSpawningGroup once per group, not multiple spawns per group
		public class OnSpawnGroup : UnityEvent<int, int> { }

		//used to call OnKilledNPC when a character is killed
		public class OnKilledNPC : UnityEvent<PhotonNPC, int, SpawnInfo, int> { }

		//used to call OnKilledGroup when an entire group is killed from the spawn point
		public class OnKilledGroup : UnityEvent<int> { }

		//used to call OnSpawnPointInitialized when a spawn point is initialized
		public class OnInitialized : UnityEvent<int, int, int> { }

		//used to call OnSpawnPoint when a spawnpoint has reached its end
		public class OnSpawnPoint : UnityEvent<PhotonSpawnPoint> { }


		public bool persistenceOn = true; //remember spawn data
		public bool useCrowdManager; //spawn through the crowd manager
		public bool debug; //log spawn steps

		public float activePlayerDistance = 50f; //active when player directance is this far away
		public float activeCheckTimout = 5f; //when the next check should happen
		public float spawnWhenPlayerDistance = 20f; //when player distance in SpawnRate is this far away
		public float plrDistanceCheckInterval = 0.5f; //how often to check player distance
		public float spawnRate = 10f; //how often do i spawn
		public float rateBetweenSpawn = 0.2f; //how long between spawns
		public float killAllRate = 0.2f; //how long to wait until next creature is destroyed when killing all
		public bool randomPosition = true; //spawn at random position
		public float spawnPositionRadius = 20f; //random position distance
		public bool incrementLevelPerGroup = true; //characters incraese in level every time a new group spawns
		public bool incrementSpeedPerGroup = true; //characters incraese in speed every time a new group spawns
		[Range(0.05f, 5f)] public float moveSpeedMultiplier = 0.1f; //speed multiplier
		[Range(0.05f, 5f)] public float runSpeedMultiplier = 0.5f; //speed multiplier
		public float maxMoveSpeed = 10f; //max move speed cap
		public float maxRunSpeed = 25f; //max run speed cap
		public List<SpawnInfo> spawnGroup = new List<SpawnInfo>(0); //the list of npc SpawnInfo's.

		public OnSpawnGroup onSpawningGroup = new OnSpawnGroup();
		public OnSpawnGroup onSpawnedGroup = new OnSpawnGroup();
		public OnKilledNPC onKilledNPC = new OnKilledNPC();
		public OnKilledGroup onKilledGroup = new OnKilledGroup();
		public OnInitialized onInitialized = new OnInitialized();
		public OnSpawnPoint onCleared = new OnSpawnPoint();

		public int ident; //use this if you do not use photonView ids to identify spawn points.
		public string notes; //just notes
		public ActivationMethod activationMethod; //how to activate this spawn point
		public SpawnMethod spawnMethod; //spawn method
		private bool shouldCheckSpawn = true;
		private float activePlayerDistanceSqr, spawnWhenPlayerDistanceSqr, playerDistance;
		private double activeCheckTime,
			plrDistanceCheckTime,
			spawnRateTime, //the next spawnRate
			rateBetweenSpawnTime; //how long to wait until next spawn

		public State state = State.Loading;
		private List<int> toSpawn = new List<int>(0);

		private int counter, //counters used to amount to keep track of current spawn counter
			groupCount = 1, //current group count
			spawnCount, //the total number of NPCs that ARE spawned
			totalCount; //the total number of NPCs that were EVER spawned, will only increment.
		private int groupSpawnCount;
		private int totalNormalNpcs;
		private bool spawningGroup;
		private PhotonSpawnPointHandler eventHandler;

		public double GetTime { get { return PhotonNetwork.inRoom ? PhotonNetwork.time : Time.time; } }
		public int SpawnCount { get { return spawnCount; } }
		public int Group { get { return groupCount; } }
		public int GroupSpawnCount { get { return groupSpawnCount; } }
		public int TotalNPCs { get { return totalCount; } }
		public int TotalNormalNPCs { get { return totalNormalNpcs; } }
		public int EstimatedSpawns
		{
			get
			{
				int estimate = 0;
				for (var i = 0; i < spawnGroup.Count; i++)
					estimate += spawnGroup[i].max;
				return estimate;
			}
		}
		public int EstimatedGroups
		{
			get
			{
				int estimate = EstimatedSpawns;

				int groupsNeeded = 0;
				while (estimate > 0)
				{
					int left = estimate;
					for (var i = 0; i < spawnGroup.Count; i++)
					{
						var sp = spawnGroup[i];

						if (sp.max == 0) return -1; //infinite spawn

						//this checks if spawnInfo is part of the current group
						if (IsInGroup(sp, groupsNeeded))
							estimate -= sp.amount;
					}
					//nothing spawns in this group, so the spawn point closes here
					if (estimate == left && groupsNeeded > 0)
						break;
					groupsNeeded++;
				}
				return groupsNeeded;
			}
		}

		//all enabled spawn points, makes lookups easier
		public static List<PhotonSpawnPoint> spawnPoints = new List<PhotonSpawnPoint>();

		protected void Reset()
		{
			groupCount = 1;
			persistenceOn = true;

			PersistableObject __persistence = this.gameObject.GetComponent<PersistableObject>();
			if (__persistence == null)
				__persistence = this.gameObject.AddComponent<PersistableObject>();

			__persistence.objectStartsActive = true;
			__persistence.persistBloxLocalVars = true;
			__persistence.persistPosition = false;
			__persistence.persistRotation = false;
			__persistence.persistScale = false;

			__persistence.persistActiveState = true;
			__persistence.persistDestroyedState = false;
		}

		protected void Awake()
		{
			PhotonBloxUtils.CacheTarget(this.gameObject);

			for (int i = 0, l = spawnGroup.Count; i < l; i++)
			{
				var spawnInfo = spawnGroup[i];

				if (spawnInfo.fab == null)
					continue;

				if (!PhotonNetwork.PrefabCache.ContainsKey(spawnInfo.fab.name))
					PhotonNetwork.PrefabCache.Add(spawnInfo.fab.name, spawnInfo.fab);

				if (!NetworkingPeer.PrefabCache.ContainsKey(spawnInfo.fab.name))
					NetworkingPeer.PrefabCache.Add(spawnInfo.fab.name, spawnInfo.fab);
			}

			var persistence = this.gameObject.GetComponent<PersistableObject>();
			if (persistenceOn)
			{
				//spawn point always starts active
				if (persistence == null)
				{
					persistence = this.gameObject.AddComponent<PersistableObject>();

					persistence.objectStartsActive = true;
					persistence.persistBloxLocalVars = true;
					persistence.persistPosition = false;
					persistence.persistRotation = false;
					persistence.persistScale = false;

					persistence.persistActiveState = true;
					persistence.persistDestroyedState = false;
				}
			}
			else if (persistence != null)
				PersistableObject.DisablePersistenceOn(this.gameObject);

			if (PhotonNetwork.isMasterClient)
				groupCount = 1;

			activePlayerDistanceSqr = activePlayerDistance * activePlayerDistance;
			spawnWhenPlayerDistanceSqr = spawnWhenPlayerDistance *
										 spawnWhenPlayerDistance;

			shouldCheckSpawn = true;
		}

		protected void OnEnable()
		{
			//register so spawn points can be looked up
			if (!spawnPoints.Contains(this))
				spawnPoints.Add(this);
		}

		protected void OnDisable()
		{
			if (spawnPoints.Contains(this))
				spawnPoints.Remove(this);
		}

		public bool IsInGroup(SpawnInfo sp, int group)
		{
			if (sp.group == 0 || spawnMethod == SpawnMethod.IndividualRespawn)
				return true;

			bool result = false;
			switch (sp.groupCondition)
			{
				case SpawnInfo.GroupCondition.Equal:
					result = group == sp.group;
					break;
				case SpawnInfo.GroupCondition.NotEqual:
					result = group != sp.group;
					break;
				case SpawnInfo.GroupCondition.GreaterOrEqual:
					result = group >= sp.group;
					break;
				case SpawnInfo.GroupCondition.GreaterThan:
					result = group > sp.group;
					break;
				case SpawnInfo.GroupCondition.LessOrEqual:
					result = group <= sp.group;
					break;
				case SpawnInfo.GroupCondition.LessThan:
					result = group < sp.group;
					break;
				case SpawnInfo.GroupCondition.RemainderEven:
					result = (group % sp.group) == 0;
					break;
			}

			return result;
		}

		protected void Start()
		{
			shouldCheckSpawn = true;
			state = State.Loading;

			eventHandler = GetComponent<PhotonSpawnPointHandler>();
		}

		//persistence functions
		public void Save(string key)
		{
			if (!persistenceOn)
				return;

			string val = string.Empty;

			var list = SerializeSpawnGroups();
			for (int i = 0; i < list.Length; i++)
				val = val + i + '\x1E' + list[i] + '\x1F';

			GameGlobal.SetStringKey(key, val);
		}
		public void Load(string key)
		{
			if (!persistenceOn)
				return;

			string val = GameGlobal.GetStringKey(key, string.Empty);
			var list = val.Split('\x1F');
			for (int i = 0; i < list.Length; i++)
			{
				if (string.IsNullOrEmpty(list[i]))
					continue;

				var sub = list[i].Split('\x1E');
				if (sub.Length == 2)
				{
					int idx = int.Parse(sub[0]);
					spawnGroup[idx].Copy(JsonUtility.FromJson<SpawnInfo>(sub[1]));
				}
			}
		}
		public void DeleteSaveData(string key)
		{
			if (!persistenceOn)
				return;

			GameGlobal.DeleteKey(key);
		}
		public void DisablePersistence()
		{
			persistenceOn = false;
		}
		[ContextMenu("Serialize SpawnGroups")]
		string[] SerializeSpawnGroups()
		{
			string[] list = new string[spawnGroup.Count];
			for (int i = 0, l = spawnGroup.Count; i < l; i++)
				list[i] = JsonUtility.ToJson(spawnGroup[i]);

			return list;
		}
		[ContextMenu("Serialize SpawnGroups")]
		void ParseSpawnGroups(string[] list)
		{
			for (int i = 0, l = spawnGroup.Count; i < l; i++)
			{
				var sp = JsonUtility.FromJson<SpawnInfo>(list[i]);
				spawnGroup[i].Copy(sp);
			}
		}

		//test serializer
		[ContextMenu("Test Serializer")]
		void TestSerializer()
		{
			var list = SerializeSpawnGroups();
			ParseSpawnGroups(list);
		}

		#region Events
		void OnPhotonPlayerConnected(PhotonPlayer player)
		{
			if (PhotonNetwork.isMasterClient)
				photonView.RPC(SYNC, player, (int)state, toSpawn == null ? new int[0] : toSpawn.ToArray(), groupCount, spawnCount, totalNormalNpcs, totalCount, SerializeSpawnGroups(), spawningGroup, groupSpawnCount);
		}
		void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
		void OnJoinedRoom()
		{
			//when activated on joining the room, the master client starts spawning right away
			if (activationMethod == ActivationMethod.OnJoinRoom && PhotonNetwork.isMasterClient)
			{
				//don't wait for LateUpdate before it determines what to spawn
				shouldCheckSpawn = true;
				state = State.Loading;

				//skip over idle phase
				state = State.Ready;
			}
		}
		#endregion

		#region RPC/Sync
		const string SYNC = "Sync"; //new players join room and they need to sync
		const string ON_SPAWNING_GROUP = "SpawningGroup"; //master client has started spawning a group
		const string ON_SPAWNED_GROUP = "SpawnedGroup"; //master client has finished spawning a group
		const string ON_SPAWNING = "Spawning"; //master client is spawning specific NPC
		const string ON_SPAWNPOINT_CLEARED = "SpawnPointCleared";
		const string CHECK = "CheckIfShouldEnable";
		const string SET_STATE = "SetState"; //master client is setting the state
		const string NPC = "NPC|";
		const string PIPE = "|";

		[PunRPC]
		void Sync(int state, int[] toSpawn, int groupCount, int spawnCount, int totalNormalNpcs, int totalCount, string[] list, bool spawningGroup, int groupSpawnCount)
		{
			this.state = (State)state;
			this.toSpawn = toSpawn.ToList<int>();
			this.groupCount = groupCount;
			this.spawnCount = spawnCount;
			this.totalCount = totalCount;
			this.totalNormalNpcs = totalNormalNpcs;
			this.spawningGroup = spawningGroup;
			this.groupSpawnCount = groupSpawnCount;
			ParseSpawnGroups(list);

			//call event
			if (spawnMethod != SpawnMethod.IndividualRespawn && eventHandler != null)
				eventHandler.OnSpawnedGroup(groupCount, spawnCount);

			if (onInitialized != null)
				onInitialized.Invoke(groupCount, spawnCount, totalCount);
		}

		[PunRPC]
		void SpawnedGroup(int groupCount, int spawnCount, bool spawningGroup, int groupSpawnCount)
		{
			this.groupCount = groupCount;
			this.spawnCount = spawnCount;
			this.spawningGroup = spawningGroup;
			this.groupSpawnCount = groupSpawnCount;

			//call event
			if (eventHandler != null)
				eventHandler.OnSpawnedGroup(groupCount, spawnCount);

			if (onSpawnedGroup != null)
				onSpawnedGroup.Invoke(groupCount, spawnCount);
		}

		[PunRPC]
		void SpawningGroup(int groupCount, int spawnCount, bool spawningGroup, int groupSpawnCount)
		{
			this.groupCount = groupCount;
			this.spawnCount = spawnCount;
			this.spawningGroup = spawningGroup;
			this.groupSpawnCount = groupSpawnCount;

			//call event
			if (eventHandler != null)
				eventHandler.OnSpawningGroup(groupCount, spawnCount);

			if (onSpawningGroup != null)
				onSpawningGroup.Invoke(groupCount, spawnCount);
		}

		[PunRPC]
		void Spawning(int spawnCount, int spawnRate, bool spawningGroup)
		{
			this.spawnCount = spawnCount;
			this.spawningGroup = spawningGroup;
			//call event
			if (eventHandler != null)
				eventHandler.OnSpawning(spawnCount, spawnRate);
		}

		[PunRPC]
		void SpawnPointCleared(bool spawningGroup)
		{
			this.spawningGroup = spawningGroup;

			//call event
			if (eventHandler != null)
				eventHandler.OnSpawnPointCleared();
		}

		[PunRPC]
		void SetState(int sentState, bool spawningGroup)
		{
			state = (State)sentState;
			this.spawningGroup = spawningGroup;
		}
		#endregion

		#region Force Spawn / Kill All
		const string KILL_ALL = "DoKillAll";
		const string KILL_FUNC = "Kill"; //PhotonNPC.Kill
		const string FORCE_SPAWN = "DoForceSpawn";

		[PunRPC]
		void DoKillAll()
		{
			for (int i = 0, l = PhotonNPC.list.Count; i < l; i++)
			{
				PhotonNPC npc = PhotonNPC.list[i];
				if (npc.spawnPoint != this)
					continue;

				npc.actor.Invoke(KILL_FUNC, i * killAllRate);
			}
		}

		[PunRPC]
		void DoForceSpawn()
		{
			//force spawn point to spawn
			shouldCheckSpawn = true;
			state = State.Loading;

			//skip over idle phase
			state = State.Ready;
		}

		[ContextMenu("Force Spawn")]
		public void ForceSpawn()
		{
			if (PhotonNetwork.isMasterClient)
				DoForceSpawn();
			else photonView.RPC(FORCE_SPAWN, PhotonTargets.MasterClient);
		}

		[ContextMenu("Kill All")]
		public void KillAll()
		{
			if (PhotonNetwork.isMasterClient)
				DoKillAll();
			else photonView.RPC(KILL_ALL, PhotonTargets.MasterClient);
		}
		#endregion

		protected void LateUpdate()
		{
			if (!PhotonNetwork.inRoom)
				return;

			if (state == State.Loading)
			{
				state = State.Idle;
				return;
			}

			if (state == State.Closed)
				return;

			if (state == State.MustWait)
				return;

			if (activationMethod == ActivationMethod.OnPlayerDistance)
			{
				if (PhotonCharacter.Current == null)
				{
					Invoke(CHECK, activeCheckTimout);

					if (!PhotonNetwork.isMasterClient)
						enabled = false;

					return;
				}
				else if (GetTime > activeCheckTime)
				{
					activeCheckTime = GetTime + activeCheckTimout;
					playerDistance = (PhotonCharacter.Current.transform.position -
									  transform.position).sqrMagnitude;
					if (playerDistance >= activePlayerDistanceSqr)
					{
						Invoke(CHECK, activeCheckTimout);

						if (!PhotonNetwork.isMasterClient)
							enabled = false;

						return;
					}
				}
			}

			if (state == State.Spawning)
			{
				if (GetTime > spawnRateTime)
					UpdateSpawning();
			}
			else
			{
				#region Update Player Distance
				//get within range of player...
				//the spawn point is only ready while the player is within spawnWhenPlayerDistance
				if (activationMethod == ActivationMethod.OnPlayerDistance &&
					PhotonCharacter.Current != null && GetTime > plrDistanceCheckTime)
				{
					plrDistanceCheckTime = GetTime + plrDistanceCheckInterval;
					playerDistance = (PhotonCharacter.Current.transform.position -
									  transform.position).sqrMagnitude;
					if (playerDistance >= spawnWhenPlayerDistanceSqr)
					{
						state = State.Idle;
					}
					else if (state != State.Ready)
					{
						state = State.Ready;
						if (PhotonNetwork.isMasterClient)
							photonView.RPC(SET_STATE, PhotonTargets.Others, (int)state, spawningGroup);
					}
				}
				#endregion

				if (shouldCheckSpawn && state == State.Ready && GetTime > spawnRateTime)
				{
					DetermineWhatToSpawn();
				}
			}
		}

		void CheckIfShouldEnable()
		{
			if (PhotonCharacter.Current == null)
			{
				Invoke(CHECK, activeCheckTimout);
				return;
			}

			playerDistance = (PhotonCharacter.Current.transform.position -
							  transform.position).sqrMagnitude;

			if (playerDistance < activePlayerDistanceSqr)
			{
				activeCheckTime = GetTime + activeCheckTimout;
				enabled = true;
			}
			else
			{
				Invoke(CHECK, activeCheckTimout);
			}
		}

		void UpdateSpawning()
		{
			if (!PhotonNetwork.isMasterClient)
				return;

			if (toSpawn.Count > 0 && !spawningGroup && spawnMethod != SpawnMethod.IndividualRespawn)
			{
				//call event
				if (eventHandler != null)
					eventHandler.OnSpawningGroup(groupCount, spawnCount);

				if (onSpawningGroup != null)
					onSpawningGroup.Invoke(groupCount, spawnCount);

				if (PhotonNetwork.isMasterClient)
					photonView.RPC(ON_SPAWNING_GROUP, PhotonTargets.Others, groupCount, spawnCount, spawningGroup, groupSpawnCount);

				spawningGroup = true;
			}

			if (toSpawn.Count == 0)
			{
				spawningGroup = false;
				if (debug)
					Debug.Log("**PhotonSpawnPoint: done with batch. wait till one is killed, " +
						"in which case the state will be updated to Ready if appropriate", this.gameObject);

				//nothing to spawn because max spawnCount was reached
				state = State.MustWait;


				if (spawnMethod == SpawnMethod.IndividualRespawn)
				{
					//so check if anything else needs to be spawned
					if (debug)
						Debug.Log("**PhotonSpawnPoint: spawn characters as they are killed. check " +
							"if one was not killed while was spawning group", this.gameObject);

					for (int i = 0; i < spawnGroup.Count; i++)
					{
						if (spawnGroup[i].wantsToSpawn)
						{
							//spawn all characters, respawn as killed
							state = State.Ready;
							break;
						}
					}
				}
				else if (spawnMethod == SpawnMethod.GroupContinues)
				{
					if (debug)
						Debug.Log("**PhotonSpawnPoint: just spawned a group. ready to spawn another.",
							this.gameObject);

					//unlike individual spawn, this does not matter if some chars are still alive
					state = State.Ready;

					//call event
					if (eventHandler != null)
						eventHandler.OnSpawnedGroup(groupCount, spawnCount);

					if (onSpawnedGroup != null)
						onSpawnedGroup.Invoke(groupCount, spawnCount);

					if (PhotonNetwork.isMasterClient)
						photonView.RPC(ON_SPAWNED_GROUP, PhotonTargets.Others, groupCount, spawnCount, spawningGroup, groupSpawnCount);

					groupCount++;
				}
				else if (spawnMethod == SpawnMethod.GroupRespawn)
				{
					//curious to see if any are still alive, but it is very unlikely
					bool foundOneAlive = false;
					for (int i = 0; i < spawnGroup.Count; i++)
					{
						if (!spawnGroup[i].wantsToSpawn)
						{
							foundOneAlive = true;
							break;
						}
					}

					if (debug)
						Debug.Log("**PhotonSpawnPoint: unlikely that whole group will already be " +
							"killed but check anyway. foundOneAlive: " + foundOneAlive, this.gameObject);

					if (!foundOneAlive)
						state = State.Ready;

					//call event
					if (eventHandler != null)
						eventHandler.OnSpawnedGroup(groupCount, spawnCount);

					if (onSpawnedGroup != null)
						onSpawnedGroup.Invoke(groupCount, spawnCount);

					//we'll go to a new state
					if (PhotonNetwork.isMasterClient)
						photonView.RPC(ON_SPAWNED_GROUP, PhotonTargets.Others, groupCount, spawnCount, spawningGroup, groupSpawnCount);
				}
			}
			// rateBetweenSpawn
			else if (GetTime > rateBetweenSpawnTime)
			{
				var spawnInfo = spawnGroup[toSpawn[0]];

				if (spawnInfo.spawnType == SpawnInfo.SpawnType.Boss && totalNormalNpcs > 0)
					return;

				rateBetweenSpawnTime = GetTime + rateBetweenSpawn;

				if (spawnInfo.amount > 0 && counter == 0)
				{
					int amount = spawnInfo.amount;

					int countAfterSpawn = spawnInfo.spawnCount + spawnInfo.amount;
					//will this exceed a limit?
					if (spawnInfo.max > 0 && countAfterSpawn > spawnInfo.max)
						amount = spawnInfo.max - spawnInfo.spawnCount; //adjust amount to max limit

					counter = amount;
				}

				//spawn
				Spawn(toSpawn[0]);

				if (counter > 0)
					counter--;

				if (counter == 0)
					toSpawn.RemoveAt(0);
			}
		}

		void DetermineWhatToSpawn()
		{
			if (!PhotonNetwork.isMasterClient)
				return;

			if (debug)
				Debug.Log("**PhotonSpawnPoint: create a list of things to spawn", this.gameObject);

			toSpawn = new List<int>(0);
			spawnRateTime = GetTime + spawnRate;
			spawnCount = 0;
			groupSpawnCount = 0;
			totalNormalNpcs = 0;

			List<SpawnInfo> spawning = new List<SpawnInfo>();
			//determine what to spawn
			for (int i = 0, l = spawnGroup.Count; i < l; i++)
			{
				bool spawn = false;
				var spawnInfo = spawnGroup[i];

				if (spawnMethod == SpawnMethod.IndividualRespawn)
					spawn = spawnInfo.wantsToSpawn;

				else if (spawnMethod == SpawnMethod.GroupRespawn)
					spawn = spawnInfo.wantsToSpawn && IsInGroup(spawnInfo, groupCount); //is in this group?

				else if (spawnMethod == SpawnMethod.GroupContinues)
					spawn = IsInGroup(spawnInfo, groupCount); //is in this group?

				if (spawn)
					if ((spawnInfo.spawnCount < spawnInfo.max && spawnInfo.max > 0 && spawnInfo.fab != null) ||
						(spawnInfo.max == 0 && spawnInfo.fab != null))
					{
						if (debug)
							Debug.Log("**PhotonSpawnPoint: found one to spawn: " + spawnInfo.fab + " amount: " + spawnInfo.amount, this.gameObject);

						//as UpdateSpawning, no more than the max allows
						int amount = spawnInfo.max > 0 ? Mathf.Min(spawnInfo.amount, spawnInfo.max - spawnInfo.spawnCount) : spawnInfo.amount;
						spawnCount += amount;
						totalCount += amount;
						groupSpawnCount += amount;

						if (spawnInfo.spawnType == SpawnInfo.SpawnType.Normal)
							totalNormalNpcs += amount;

						spawning.Add(spawnInfo);

					}
					else
					{
						spawnInfo.wantsToSpawn = false;

						if (debug)
							Debug.Log("**PhotonSpawnPoint: can't spawn any more of this character", this.gameObject);
					}
			}

			spawning = spawning.OrderBy(o => o.spawnType).ToList();
			for (int i = 0, l = spawning.Count; i < l; i++)
			{
				SpawnInfo spawnInfo = spawning[i];
				toSpawn.Add(spawnGroup.IndexOf(spawnInfo));
			}
			spawning = null;

			if (toSpawn.Count > 0)
			{
				state = State.Spawning;
				rateBetweenSpawnTime = 0;

				//call event
				if (eventHandler != null)
					eventHandler.OnSpawning(spawnCount, (int)spawnRate);

				if (PhotonNetwork.isMasterClient)
					photonView.RPC(ON_SPAWNING, PhotonTargets.Others, spawnCount, (int)spawnRate, spawningGroup);

				if (debug)
					Debug.Log("**PhotonSpawnPoint: should start spawning characters from list", this.gameObject);
			}
			else
			{
				state = State.Closed;
				toSpawn = null;

				//call event
				if (eventHandler != null)
					eventHandler.OnSpawnPointCleared();

				if (onCleared != null)
					onCleared.Invoke(this);

				if (PhotonNetwork.isMasterClient)
					photonView.RPC(ON_SPAWNPOINT_CLEARED, PhotonTargets.Others, spawningGroup);

				if (debug)
					Debug.Log("**PhotonSpawnPoint: did not find anything to spawn, so this spawn point reached its end",
						this.gameObject);
			}
		}

		//return the first active spawn point, or the last one if all are closed
		public static PhotonSpawnPoint GetFirstActive()
		{
			PhotonSpawnPoint sp = null;
			for (int i = 0, l = PhotonSpawnPoint.spawnPoints.Count; i < l; i++)
			{
				if (PhotonSpawnPoint.spawnPoints[i].state != PhotonSpawnPoint.State.Closed)
				{
					sp = PhotonSpawnPoint.spawnPoints[i];
					break;
				}

				sp = PhotonSpawnPoint.spawnPoints[i];
			}
			return sp;
		}

		//GetComponent<PhotonSpawnPoint> is slow
		public static PhotonSpawnPoint Get(int viewID)
		{
			for (int i = 0, l = PhotonSpawnPoint.spawnPoints.Count; i < l; i++)
				if (PhotonSpawnPoint.spawnPoints[i].photonView.viewID == viewID)
					return PhotonSpawnPoint.spawnPoints[i];
			return null;
		}

		//if used 1+ spawn points, should use this function to better identify them at load
		public static PhotonSpawnPoint GetWithID(int ident)
		{
			for (int i = 0, l = PhotonSpawnPoint.spawnPoints.Count; i < l; i++)
				if (PhotonSpawnPoint.spawnPoints[i].ident == ident)
					return PhotonSpawnPoint.spawnPoints[i];
			return null;
		}

		public void SetupNPC(PhotonNPC npc, int idx, int uniqueId)
		{
			var sp = spawnGroup[idx];
			sp.spawnCount++;
			sp.wantsToSpawn = false;

			//assign vars
			npc.id = uniqueId;
			npc.npcController.spawnGroupIdx = idx;
			npc.spawnPoint = this;
			npc.npcController.spawnLocation = transform.position;
			npc.npcController.idleMode = sp.idleMode;
			npc.npcController.wanderArea = sp.wanderArea;
			npc.npcController.wanderRadius = sp.wanderRadius;
			npc.npcController.wanderWH = sp.wanderWH;
			npc.npcController.wanderDelayMin = sp.wanderDelayMin;
			npc.npcController.wanderDelayMax = sp.wanderDelayMax;
			npc.npcController.path = sp.path;
			npc.npcController.followObject = sp.followObject;
			npc.npcController.minFollowDistance = sp.minFollowDistance;
			npc.npcController.maxFollowDistance = sp.maxFollowDistance;
			PersistableObject.DisablePersistenceOn(npc.gameObject);

			if (incrementLevelPerGroup && spawnMethod != SpawnMethod.IndividualRespawn)
			{
				if (sp.initLevel > 0)
					npc.actor.startLevel = (sp.initLevel + groupCount);
				else npc.actor.startLevel += (groupCount);
			}
			else if (sp.initLevel > 0)
				npc.actor.startLevel = sp.initLevel;

			if (incrementSpeedPerGroup && spawnMethod != SpawnMethod.IndividualRespawn)
			{
				npc.npcController.moveSpeed += (moveSpeedMultiplier * groupCount);
				npc.npcController.runSpeed += (runSpeedMultiplier * groupCount);

				if (npc.npcController.moveSpeed > maxMoveSpeed && maxMoveSpeed > 0f)
					npc.npcController.moveSpeed = maxMoveSpeed;
				if (npc.npcController.runSpeed > maxRunSpeed && maxRunSpeed > 0f)
					npc.npcController.runSpeed = maxRunSpeed;
			}

			if (eventHandler != null)
				eventHandler.OnSpawnedNPC(npc, sp);
		}

		void Spawn(int idx)
		{
			var pos = transform.position;

			if (randomPosition)
			{
				pos = transform.position + Random.insideUnitSphere * spawnPositionRadius;
				pos.y = transform.position.y;
			}

			if (useCrowdManager)
				PhotonCrowdManager.SpawnNew(spawnGroup[idx].fab.name,
					pos, //position
					Quaternion.identity, //rotation
								  new object[]
			{
				idx, //point index
				photonView.viewID //point view id
			});
			else PhotonNetwork.InstantiateSceneObject(spawnGroup[idx].fab.name, pos, Quaternion.identity, 0,
				new object[] //instantiation data: NPC|point index|point view id
				{
					NPC + idx + PIPE + photonView.viewID
				});
		}

		public void OnCharacterKilled(PhotonNPC npc, int idx)
		{
			spawnCount--;

			var sp = spawnGroup[idx];
			sp.deaths++;
			sp.wantsToSpawn = sp.spawnCount - sp.deaths == 0;

			if (sp.spawnType == SpawnInfo.SpawnType.Normal)
				totalNormalNpcs--;

			//call event
			if (eventHandler != null)
				eventHandler.OnKilledNPC(npc, idx, sp, spawnCount);

			if (onKilledNPC != null)
				onKilledNPC.Invoke(npc, idx, sp, spawnCount);

			switch (spawnMethod)
			{
				case SpawnMethod.IndividualRespawn:
					//set back to ready so we can see what else to spawn
					if (state != State.Closed)
						state = State.Ready;
					break;
				case SpawnMethod.GroupRespawn:
					//only do this if one got killed...
					if (spawnCount == 0)
					{
						//call event if all characters were destroyed
						if (eventHandler != null)
							eventHandler.OnKilledGroup(groupCount);

						if (onKilledGroup != null)
							onKilledGroup.Invoke(groupCount);

						groupCount++;
						spawningGroup = false;
						state = State.Ready;
					}
					break;
			}
		}

		#region Drawing
		/*gizmo constants*/
		const string GIZMO_PREFIX = "plygame/spawn";
		const string PNG = ".png";

		/*drawing stuff*/
		public int _edHlp = 1;
		public int ed_opts = -1;
		protected void OnDrawGizmos()
		{
			string gizmoName = GIZMO_PREFIX + 1 + PNG;
			if (_edHlp == 2)
			{
				gizmoName = GIZMO_PREFIX + 2 + PNG;
				Gizmos.color = Color.green;
			}
			else if (_edHlp == 3)
			{
				gizmoName = GIZMO_PREFIX + 3 + PNG;
				Gizmos.color = Color.yellow;
			}
			else Gizmos.color = Color.blue;

			//the spawn point's position is -0.1f of the actual y position
			Gizmos.DrawLine(transform.position - Vector3.up * 0.1f,
				transform.position + (Vector3.up * 1.75f));
			Gizmos.DrawCube(transform.position - Vector3.up * 0.1f, new Vector3(0.1f, 0.1f, 0.1f));

			Gizmos.DrawIcon(transform.position + Vector3.up * 2f, gizmoName);

			if (activationMethod == ActivationMethod.OnPlayerDistance && ed_opts < 0)
			{
				Gizmos.color = new Color(0.4f, 1f, 0.9f, 0.1f);
				Gizmos.DrawSphere(transform.position, spawnWhenPlayerDistance);
				Gizmos.color = new Color(0.4f, 1f, 0.9f, 1f);
				Gizmos.DrawWireSphere(transform.position, activePlayerDistance);
			}
		}
		#endregion
	}
}
