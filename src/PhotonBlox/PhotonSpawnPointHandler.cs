/*
 * Collects plyBlox events into seven lists keyed by their uniqueIdent and fires them when its
 * public On… methods are called with spawn-point happenings such as an NPC spawning or dying, a
 * group starting, spawning or being killed, a countdown before spawning, or the point being
 * cleared. StateChanged resets the lists, AddEvent sorts into them and CheckEvents then enables
 * the component only if at least one list has entries. Each On… method returns at once when its
 * list is empty and otherwise passes its values to the events as named arguments.
 */
using UnityEngine;
using plyBloxKit;
using System.Collections.Generic;

namespace PhotonBlox{
	/// <summary>
	/// PhotonSpawnPointHandler handles spawn point and npc events
	///	
	/// </summary>
	[AddComponentMenu("")]
	public class PhotonSpawnPointHandler : plyEventHandler{

		//Static Fields
		private const string ON_SPAWNED_NPC = "On Spawned NPC";
		private const string ON_KILLED_NPC = "On Killed NPC";
		private const string ON_SPAWN_CLEAR = "On Spawn Point Cleared";
		private const string ON_SPAWNING_GROUP = "On Start Spawn Group";
		private const string ON_SPAWNED_GROUP = "On Spawned Group";
		private const string ON_KILLED_GROUP = "On Killed Group";
		private const string ON_SPAWNING = "On Spawning";
		/// <summary>
		/// Argument names the blox events read their values under; the same NPC_COUNT name carries
		/// npcsLeft, spawnCount or npcCount depending on the method.
		/// </summary>
		private const string NPC = "npc";
		private const string NPC_DATA = "npcData";
		private const string NPC_COUNT = "npcCount";
		private const string GROUP_COUNT = "groupCount";
		private const string GROUP_ID = "groupId";
		private const string SPAWN_TYPE = "spawnType";
		private const string DEATHS = "deaths";
		private const string TIME = "timeBeforeSpawn";

		//Events
		private List<plyEvent> npcCreatedEvents = new List<plyEvent>(0);
		private List<plyEvent> npcKilledEvents = new List<plyEvent>(0);
		private List<plyEvent> clearEvents = new List<plyEvent>(0);
		private List<plyEvent> groupSpawnEvents = new List<plyEvent>(0);
		private List<plyEvent> groupSpawningEvents = new List<plyEvent>(0);
		private List<plyEvent> groupKillEvents = new List<plyEvent>(0);
		private List<plyEvent> spawningEvents = new List<plyEvent>(0);

		//Instance methods

		public PhotonSpawnPointHandler(){
		}

		/// <summary>
		/// Resets this instance
		/// </summary>
		public override void StateChanged(){
			// Fresh lists replace the old ones, so events added before the state change are
			// dropped.
			npcCreatedEvents  = new List<plyEvent>(0);
			npcKilledEvents  = new List<plyEvent>(0);
			clearEvents  = new List<plyEvent>(0);
			groupSpawnEvents  = new List<plyEvent>(0);
			groupKillEvents  = new List<plyEvent>(0);
			spawningEvents  = new List<plyEvent>(0);
			groupSpawningEvents  = new List<plyEvent>(0);
		}

		/// <summary>
		/// Adds a plyBlox event
		/// </summary>
		public override void AddEvent(plyEvent e){
			// Separate ifs rather than else-if, but the constants are distinct so an event lands
			// in at most one list; an unmatched uniqueIdent is ignored.
			if(e.uniqueIdent.Equals(ON_SPAWNED_NPC)){
				npcCreatedEvents.Add(e);
			}
			if(e.uniqueIdent.Equals(ON_KILLED_NPC)){
				npcKilledEvents.Add(e);
			}
			if(e.uniqueIdent.Equals(ON_SPAWN_CLEAR)){
				clearEvents.Add(e);
			}
			if(e.uniqueIdent.Equals(ON_SPAWNED_GROUP)){
				groupSpawnEvents.Add(e);
			}
			if(e.uniqueIdent.Equals(ON_SPAWNING_GROUP)){
				groupSpawningEvents.Add(e);
			}
			if(e.uniqueIdent.Equals(ON_KILLED_GROUP)){
				groupKillEvents.Add(e);
			}
			if(e.uniqueIdent.Equals(ON_SPAWNING)){
				spawningEvents.Add(e);
			}
		}

		/// <summary>
		/// Enables this instance if there are any events.
		/// </summary>
		public override void CheckEvents(){
			enabled = npcCreatedEvents.Count > 0 || npcKilledEvents.Count > 0 || clearEvents.Count > 0 || groupSpawnEvents.Count > 0 || groupKillEvents.Count > 0 || spawningEvents.Count > 0
				|| groupSpawningEvents.Count > 0;
			//trim events to free up memory.
			npcCreatedEvents.TrimExcess();
			npcKilledEvents.TrimExcess();
			clearEvents.TrimExcess();
			groupSpawnEvents.TrimExcess();
			groupKillEvents.TrimExcess();
			spawningEvents.TrimExcess();
			groupSpawningEvents.TrimExcess();
		}

		public void OnSpawnedNPC(PhotonNPC npc, PhotonSpawnPoint.SpawnInfo info){
			if(npcCreatedEvents.Count == 0){
				return;
			}
			// spawnType is passed as its int value, so blox logic compares numbers rather than the
			// enum.
			RunEvents(npcCreatedEvents,new plyEventArg(NPC, npc.gameObject), new plyEventArg(NPC_DATA, npc.npcController.DataObject()), new plyEventArg(SPAWN_TYPE, (int)info.spawnType));
		}

		public void OnKilledNPC(PhotonNPC npc, int groupId, PhotonSpawnPoint.SpawnInfo info, int npcsLeft){
			if(npcKilledEvents.Count == 0){
				return;
			}
			// npcsLeft travels as npcCount and info.deaths as deaths, alongside the same npc and
			// npcData arguments as a spawn.
			RunEvents(npcKilledEvents,new plyEventArg(NPC, npc.gameObject), new plyEventArg(NPC_DATA, npc.npcController.DataObject()), new plyEventArg(GROUP_ID, groupId), new plyEventArg(DEATHS, info.deaths), new plyEventArg(NPC_COUNT, npcsLeft), new plyEventArg(SPAWN_TYPE, (int)info.spawnType));
		}

		public void OnSpawnedGroup(int groupCount, int spawnCount){
			if(groupSpawnEvents.Count == 0){
				return;
			}
			RunEvents(groupSpawnEvents,new plyEventArg(GROUP_COUNT, groupCount), new plyEventArg(NPC_COUNT, spawnCount));
		}
		/// <summary>
		/// Same arguments as OnSpawnedGroup but fired into the list registered under On Start Spawn
		/// Group.
		/// </summary>
		public void OnSpawningGroup(int groupCount, int spawnCount){
			if(groupSpawningEvents.Count == 0){
				return;
			}
			RunEvents(groupSpawningEvents,new plyEventArg(GROUP_COUNT, groupCount), new plyEventArg(NPC_COUNT, spawnCount));
		}

		public void OnKilledGroup(int groupCount){
			if(groupKillEvents.Count == 0){
				return;
			}
			RunEvents(groupKillEvents,new plyEventArg(GROUP_COUNT, groupCount));
		}

		public void OnSpawnPointCleared(){
			if(clearEvents.Count == 0){
				return;
			}
			// Run with no arguments; the events only learn that the point was cleared.
			RunEvents(clearEvents);
		}

		public void OnSpawning(int npcCount, int timeBeforeSpawn){
			if(spawningEvents.Count == 0){
				return;
			}
			// timeBeforeSpawn is forwarded under the same name next to npcCount.
			RunEvents(spawningEvents, new plyEventArg(NPC_COUNT, npcCount), new plyEventArg(TIME, timeBeforeSpawn));
		}
	}
}
