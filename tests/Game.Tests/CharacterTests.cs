// Networked characters, NPC spawn points, crowd, equipment, pickup/chat/loot, HUDs, actor blocks,
// character select and the top-down camera, set up in code as a scene and a blox graph would set them up.
using System.Collections.Generic;
using System.Reflection;
using plyBloxKit;
using plyCommon;
using plyGame;
using PhotonBlox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Values;

namespace Game.Tests
{
	/// <summary>
	/// These facts share static state: Mark.log, the NPC, crowd and spawn-point lists, and
	/// listeners. Each fact therefore starts through Reset, either directly or via a scene helper.
	/// </summary>
	public class CharacterTests
	{
		// Records each event it runs in, with the temp vars it is asked for.
		internal class Mark : plyBlock
		{
			/// <summary>
			/// A single list shared by every Mark, in the order the Marks ran. Assertions compare
			/// it to the exact expected sequence, so stray entries from another fact would break
			/// them.
			/// </summary>
			public static List<string> log = new List<string>();
			public string[] vars = new string[0];
			public override BlockReturn Run(BlockReturn p)
			{
				// The entry is the event name followed by each requested temp var value,
				// space-separated. For example, an OnKilledNPC event asked for npcCount and deaths
				// logs "On Killed NPC 1 1".
				string s = owningEvent.name;
				foreach (string v in vars) s += " " + owningEvent.GetTempVarValue(v);
				log.Add(s);
				return p;
			}
		}

		/// <summary>
		/// Used with a name for plain events; the overload taking an event keeps typed events such
		/// as OnSpawning with their own names.
		/// </summary>
		internal static plyEvent Ev(string name, params plyBlock[] blocks) { return Ev(new plyEvent { name = name }, blocks); }
		internal static plyEvent Ev(plyEvent e, params plyBlock[] blocks) { e.blocks.AddRange(blocks); return e; }
		internal static Mark M(params string[] vars) { return new Mark { vars = vars }; }

		// A blox with these events, awoken once they are set, as a scene file gives them.
		internal static plyBlox Blox(GameObject go, params plyEvent[] events)
		{
			plyBlox b = null;
			// b is only assigned inside the callback, so it is non-null once Engine.Load has run
			// the callback. The events are already in the list when the component is set up.
			Engine.Load(() => { b = go.AddComponent<plyBlox>(); b.events.AddRange(events); });
			return b;
		}

		// Sets serialized fields by name, as a scene file would.
		internal static T Set<T>(T o, params object[] nameValues)
		{
			// nameValues alternates field name and value, e.g. "label", s. Fields are looked up on
			// T, public or not.
			for (int i = 0; i < nameValues.Length; i += 2)
				typeof(T).GetField((string)nameValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, nameValues[i + 1]);
			return o;
		}

		/// <summary>
		/// Empties the static lists and removes the static listeners that would otherwise carry
		/// over from the previous fact.
		/// </summary>
		internal static void Reset()
		{
			Mark.log.Clear();
			PhotonObject.crowd.Clear();
			PhotonNPC.list.Clear();
			PhotonSpawnPoint.spawnPoints.Clear();
			PhotonCharacter.onCurrentCharacter.RemoveAllListeners();
			FenleVik.ActorHandler.onCurrent.RemoveAllListeners();
		}

		internal static void JoinRoom()
		{
			// In offline mode CreateRoom completes locally. The following step lets the join take
			// effect before anything is instantiated.
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.CreateRoom("r", null, null);
			Engine.Step();
		}

		// An actor with the attributes HP (10), MP (5, short name Mana) and XP (0; levels at 10 and 20 XP).
		internal static Actor MakeActor(GameObject go)
		{
			Actor a = go.AddComponent<Actor>();
			// The hp and xp ids point at the attributes the loop below creates with ids "hp" and
			// "xp".
			a.actorClass = new ActorClass { hpAttribId = new UniqueID("hp"), xpAttribId = new UniqueID("xp"), maxLevel = 3, xpCurve = new plyCurve(3, 0, 20) };
			foreach (string n in new[] { "HP10", "MP5", "XP0" })
				a.actorClass.attributes.Add(new ActorAttribute { id = new UniqueID(n.Substring(0, 2).ToLower()), def = new BasicDefinition { screenName = n.Substring(0, 2), shortName = n.StartsWith("MP") ? "Mana" : "" }, data = new ActorAttribute.Data { baseValue = int.Parse(n.Substring(2)) } });
			return a;
		}

		// A character prefab as saved in the project.
		internal static GameObject Prefab<TController, TChar>(string name, params System.Type[] more) where TController : Component where TChar : Component
		{
			// Components go on in a fixed order: view, actor, controller, any extra types, and the
			// character component last.
			GameObject fab = Resources.CreatePrefab(name);
			fab.AddComponent<PhotonView>();
			MakeActor(fab);
			fab.AddComponent<TController>();
			foreach (System.Type t in more) fab.AddComponent(t);
			fab.AddComponent<TChar>();
			return fab;
		}

		[Fact]
		public void SpawnPlayerInstantiatesTheChosenCharacterAsTheLocalPlayer()
		{
			Reset();
			plyBlox bx = null;
			PhotonSpawnPlayer spawn = null;
			Play.Load(() =>
			{
				// Index 0 of the player characters is this Hero prefab, which the spawn block
				// below asks for.
				PlayerManager.Instance.playerCharacters.Add(new PlayerManagerCharacterData { characterPrefab = Prefab<PlayerBaseController, PhotonCharacter>("Hero") });
				GameObject at = new GameObject("At");
				at.transform.position = new Vector3(3, 0, 4);
				at.transform.rotation = Quaternion.Euler(30, 90, 0);
				// The spawn block takes its position and rotation from "At" and its character from
				// index 0.
				spawn = new PhotonSpawnPlayer { obj = G(at), idx = I(0) };
				bx = Blox(new GameObject("Game"), Ev("Spawn", spawn, M()), Ev("On Player Created", M()));
				// The PlayerManager event handler is added to the Game object, which also has the
				// "On Player Created" event.
				bx.gameObject.AddComponent<EventHandler_PlayerManager>();
			});
			// The room is joined before the spawn event fires. The step after the trigger lets the
			// instantiated player finish setting up.
			JoinRoom();
			bx.TriggerEvent("Spawn");
			Engine.Step();
			GameObject p = GameObject.Find("[Player]");
			Assert.Equal(new Vector3(3, 0, 4), p.transform.position);
			// The spawn point is pitched 30 degrees, but the player keeps only the yaw: (30, 90,
			// 0) becomes (0, 90, 0).
			Assert.True(p.transform.rotation == Quaternion.Euler(0, 90, 0));
			Assert.Equal("[Photon Characters]", p.transform.parent.name);
			Assert.True(p.GetPhotonView().isMine);
			Assert.Same(p, PhotonNetwork.player.TagObject);
			Assert.Same(p.GetComponent<PlayerBaseController>(), Player.Instance);
			Assert.Same(p.GetComponent<PhotonCharacter>(), PhotonCharacter.Current);
			// "On Player Created" logs before the Mark that follows the spawn block. The created
			// event therefore runs while the spawn block is running, before the Spawn event goes
			// on.
			Assert.Equal(new[] { "On Player Created", "Spawn" }, Mark.log);
			// An index the PlayerManager does not have is an error.
			spawn.idx.value = 3;
			// The PlayerManager here holds a single character, so index 3 makes the block return
			// Error.
			Assert.Equal(BlockReturn.Error, spawn.Run(BlockReturn.OK));
		}

		// A spawn point in the scene with its blox (events recorded) and the wave widgets, and a "Hero" prefab.
		static PhotonSpawnPoint SpawnScene(bool crowd, out Text progress, out Text streak)
		{
			// The progress and streak labels are only made inside the load callback, so they are
			// handed back through out parameters. With crowd true, a crowd manager and a sinking
			// destroyer on the orc are added.
			Reset();
			PhotonSpawnPoint sp = null;
			Text p = null, s = null;
			Play.Load(() =>
			{
				Prefab<PlayerBaseController, PhotonCharacter>("Hero");
				GameObject go = new GameObject("Spawn");
				// Each typed event records the temp vars it is given. The log therefore shows
				// counts and deaths in the order the point raised them.
				Blox(go, Ev(new OnSpawning(), M("npcCount")), Ev(new OnSpawnedNPC(), M("spawnType")), Ev(new OnKilledNPC(), M("npcCount", "deaths")), Ev(new OnKilledGroup(), M("groupCount")), Ev(new OnSpawnPointCleared(), M()));
				go.AddComponent<PhotonView>().viewID = 7;
				sp = go.AddComponent<PhotonSpawnPoint>();
				sp.spawnRate = 1;
				sp.randomPosition = false;
				// One spawn a second at the point's own position, with the group respawning. The
				// single entry spawns two orcs, at most two.
				sp.spawnMethod = PhotonSpawnPoint.SpawnMethod.GroupRespawn;
				GameObject orc = Prefab<NPCController, PhotonNPC>("Orc");
				sp.spawnGroup.Add(new PhotonSpawnPoint.SpawnInfo { fab = orc, amount = 2, max = 2 });
				if (crowd)
				{
					sp.useCrowdManager = true;
					// These destroyer settings give the sinking timeline asserted in the crowd
					// fact.
					orc.GetComponent<Actor>().objectDestroyer = new ObjectDestroyerHandler { method = ObjectDestroyerHandler.DestroyMethod.SinkAndDestroy, opt_a = 1, opt_b = 2, opt_c = 0.5f };
					GameObject cm = new GameObject("PhotonBlox.PhotonCrowdManager");
					cm.AddComponent<PhotonView>().viewID = 8;
					cm.AddComponent<PhotonCrowdManager>();
				}
				p = new GameObject("Progress").AddComponent<Text>();
				// The widget fields are set by name through Set, which also reaches non-public
				// fields.
				Set(p.gameObject.AddComponent<SpawnPointProgress>(), "progressLabel", p, "progressBar", p.gameObject.AddComponent<Slider>());
				s = new GameObject("Streak").AddComponent<Text>();
				Set(s.gameObject.AddComponent<SpawnPointKillStreak>(), "label", s, "progressBar", s.gameObject.AddComponent<Slider>());
			});
			progress = p;
			streak = s;
			return sp;
		}

		static GameObject JoinWithHero()
		{
			JoinRoom();
			// The Hero prefab must already exist, made by the fact's scene helper, before this
			// instantiates it as the local player.
			return PhotonNetwork.Instantiate("Hero", Vector3.zero, Quaternion.identity, 0);
		}

		/// <summary>
		/// HP goes to 0 with 'by' as the influence, so the kill is counted against the spawn point
		/// and the killer.
		/// </summary>
		static void Kill(PhotonNPC npc, GameObject by) { npc.actor.actorClass.HP.SetConsumableValue(0, by); }

		// Another player's character without a nav agent walks to the positions its owner sends.
		[Fact]
		public void ARemoteCharacterWithoutANavAgentWalksToTheSentPosition()
		{
			Reset();
			Play.Load(() => Prefab<PlayerBaseController, PhotonCharacter>("Hero"));
			GameObject hero = JoinWithHero();
			PhotonCharacter remote = hero.GetComponent<PhotonCharacter>();
			foreach (Vector3 at in new[] { Vector3.zero, new Vector3(2, 0, 0) })
				remote.OnPhotonSerializeView(new PhotonStream(false, new object[] { at, Vector3.zero }), new PhotonMessageInfo());
			Engine.Run(1);
			Assert.Equal(new Vector3(2, 0, 0), hero.transform.position);
		}

		[Fact]
		public void SpawnPointSpawnsAGroupCountsItsKillsAndClosesWhenSpent()
		{
			Text progress, streak;
			PhotonSpawnPoint sp = SpawnScene(false, out progress, out streak);
			// Out of a room the point waits.
			Engine.Run(1.6f);
			Assert.Empty(PhotonNPC.list);
			Assert.Equal(PhotonSpawnPoint.State.Loading, sp.state);
			GameObject hero = JoinWithHero();
			// After joining, 1.6 s at one spawn a second is enough for the group's two orcs.
			Engine.Run(1.6f);
			Assert.Equal(2, PhotonNPC.list.Count);
			PhotonNPC orc = PhotonNPC.list[0];
			Assert.Same(sp, orc.spawnPoint);
			Assert.Equal(sp.transform.position, orc.transform.position);
			Assert.Equal(2, orc.actor.startLevel);
			Assert.Equal("[Photon NPC's]", orc.transform.parent.name);
			Assert.Equal(PhotonSpawnPoint.State.MustWait, sp.state);
			// The label starts at "2 / 2" and drops to "1 / 2" after the first kill; the streak
			// counts kills as "x1", "x2".
			Assert.Equal("2 / 2", progress.text);
			Kill(orc, hero);
			Assert.Equal("1 / 2", progress.text);
			Assert.Equal("x1", streak.text);
			Kill(PhotonNPC.list[1], hero);
			Assert.Equal("x2", streak.text);
			// A step after the last kill lets the spent point close.
			Engine.Step();
			Assert.Equal(PhotonSpawnPoint.State.Closed, sp.state);
			// The trace reads as follows. Spawning announces 2. Each spawn has spawnType 0. The
			// kills report remaining and deaths as (1,1), then (0,2). Group 1 ends, then the point
			// is cleared.
			Assert.Equal(new[] { "On Spawning 2", "On Spawned NPC 0", "On Spawned NPC 0", "On Killed NPC 1 1", "On Killed NPC 0 2", "On Killed Group 1", "On Spawn Point Cleared" }, Mark.log);
		}

		// Continuous groups follow one another: each spawns the entries of its number, a level higher than the last.
		[Fact]
		public void ContinuousGroupsSpawnTheirOwnEntriesEachALevelHigher()
		{
			Text progress, streak;
			PhotonSpawnPoint sp = SpawnScene(false, out progress, out streak);
			// The first entry now spawns one orc. A second entry of the same prefab is tied to
			// group 2 by the Equal condition.
			sp.spawnMethod = PhotonSpawnPoint.SpawnMethod.GroupContinues;
			sp.spawnGroup[0].amount = 1;
			sp.spawnGroup.Add(new PhotonSpawnPoint.SpawnInfo { fab = sp.spawnGroup[0].fab, group = 2, groupCondition = PhotonSpawnPoint.SpawnInfo.GroupCondition.Equal });
			JoinWithHero();
			// Four seconds covers both groups and the close. The three NPCs come out at levels 2,
			// 3, 3.
			Engine.Run(4f);
			Assert.Equal(new[] { 2, 3, 3 }, PhotonNPC.list.ConvertAll(n => n.actor.startLevel));
			Assert.Equal(PhotonSpawnPoint.State.Closed, sp.state);
		}

		// Saved spawn data loaded in a later session keeps the point's prefabs, so it spawns on.
		[Fact]
		public void SpawnDataSavedInOneSessionLoadsIntoTheNext()
		{
			Text progress, streak;
			SpawnScene(false, out progress, out streak).Save("spawn");
			// The saved text is copied out before the second scene is built and written back just
			// before Load, so Load reads the first point's data.
			string saved = GameGlobal.GetStringKey("spawn", "");
			PhotonSpawnPoint sp = SpawnScene(false, out progress, out streak);
			GameGlobal.SetStringKey("spawn", saved);
			sp.Load("spawn");
			JoinWithHero();
			// The loaded point spawns its group of two once a player is in the room.
			Engine.Run(1.6f);
			Assert.Equal(2, PhotonNPC.list.Count);
		}

		// A group that the max cuts short counts only the NPCs it spawns, so killing them brings the next group.
		[Fact]
		public void AGroupCutShortByTheMaxEndsWithItsLastKill()
		{
			Text progress, streak;
			PhotonSpawnPoint sp = SpawnScene(false, out progress, out streak);
			// With amount 2 and max 3, the first group spawns two and the second only one, which
			// brings the total to the max.
			sp.spawnGroup[0].max = 3;
			GameObject hero = JoinWithHero();
			Engine.Run(1.6f);
			Kill(PhotonNPC.list[0], hero);
			Kill(PhotonNPC.list[1], hero);
			Engine.Run(1.6f);
			// After the first two kills and 1.6 s, the point is on group 2 with a single NPC
			// spawned.
			Assert.Equal((2, 1), (sp.Group, sp.SpawnCount));
			Kill(PhotonNPC.list[2], hero);
			Engine.Step();
			Assert.Equal(PhotonSpawnPoint.State.Closed, sp.state);
		}

		// The estimate stops at the first group where nothing more spawns: after an entry's only group, or with an amount of 0.
		[Fact]
		public void EstimatedGroupsStopWhereNothingMoreSpawns()
		{
			Reset();
			PhotonSpawnPoint sp = null;
			Play.Load(() => sp = new GameObject("Spawn").AddComponent<PhotonSpawnPoint>());
			sp.spawnMethod = PhotonSpawnPoint.SpawnMethod.GroupRespawn;
			PhotonSpawnPoint.SpawnInfo orcs = new PhotonSpawnPoint.SpawnInfo { amount = 2, max = 4 };
			sp.spawnGroup.Add(orcs);
			System.Func<int> estimate = () =>
			{
				// Runs the estimate on a task with a 2 s limit, so an estimate that never ends
				// fails the assert instead of hanging the run.
				var run = System.Threading.Tasks.Task.Run(() => sp.EstimatedGroups);
				Assert.True(run.Wait(2000), "the estimate does not end");
				return run.Result;
			};
			// Amount 2 with max 4 gives two groups.
			Assert.Equal(2, estimate());
			orcs.group = 1;
			orcs.groupCondition = PhotonSpawnPoint.SpawnInfo.GroupCondition.Equal;
			// Limited to group 1 by the Equal condition, the entry still gives two groups.
			Assert.Equal(2, estimate());
			orcs.group = 0;
			orcs.amount = 0;
			// With an amount of 0, the estimate stops at one group.
			Assert.Equal(1, estimate());
		}

		[Fact]
		public void CrowdManagerSpawnsNpcsUnderIdsAndTheDestroyerSinksTheDead()
		{
			Text progress, streak;
			PhotonSpawnPoint sp = SpawnScene(true, out progress, out streak);
			GameObject hero = JoinWithHero();
			Engine.Run(1.6f);
			Assert.Equal(2, PhotonNPC.list.Count);
			PhotonNPC orc = PhotonNPC.list[0];
			// With the crowd manager, each NPC gets an id that FindById resolves to it, and the
			// two orcs get different ids.
			int id = orc.id;
			Assert.Same(orc, PhotonObject.FindById(id));
			Assert.Same(sp, orc.spawnPoint);
			Assert.NotSame(orc, PhotonObject.FindById(PhotonNPC.list[1].id));
			Kill(orc, hero);
			// 0.45 s after the kill the body is still at ground level. By 0.75 s it has sunk into
			// the -0.9 to -0.2 range, and by 1.05 s it is destroyed.
			Engine.Run(0.45f);
			Assert.Equal(0f, orc.transform.position.y);
			Engine.Run(0.3f);
			Assert.InRange(orc.transform.position.y, -0.9f, -0.2f);
			Engine.Run(0.3f);
			// Unity's == reports a destroyed object as null, so the destroyed orc is checked with
			// == rather than Assert.Null.
			Assert.True(orc == null);
			// The dead orc's id no longer resolves once its object is gone.
			Assert.Null(PhotonObject.FindById(id));
		}

		// A newer crowd manager replaces the one in use, and Instance finds it.
		[Fact]
		public void ANewerCrowdManagerReplacesTheOneInUse()
		{
			Reset();
			Play.Load(() => new GameObject("Crowd").AddComponent<PhotonCrowdManager>());
			// Instance is read before the second manager exists, so it returns the first one.
			GameObject old = PhotonCrowdManager.Instance.gameObject;
			PhotonCrowdManager newer = new GameObject("Crowd").AddComponent<PhotonCrowdManager>();
			// Adding the newer manager destroys the old manager's object, which Unity's == then
			// reports as null.
			Assert.True(old == null);
			Assert.Same(newer, PhotonCrowdManager.Instance);
		}

		[Fact]
		public void ForceSpawnStartsAnIdlePointAndKillAllKillsOnlyThatPointsNpcs()
		{
			Text progress, streak;
			PhotonSpawnPoint sp = SpawnScene(false, out progress, out streak);
			JoinWithHero();
			GameObject go = new GameObject("Spawn2");
			go.AddComponent<PhotonView>().viewID = 9;
			// This point is made after the scene load and added to no blox, and it stays Idle
			// until ForceSpawn starts it.
			PhotonSpawnPoint sp2 = go.AddComponent<PhotonSpawnPoint>();
			sp2.spawnRate = 1;
			sp2.spawnGroup.Add(new PhotonSpawnPoint.SpawnInfo { fab = sp.spawnGroup[0].fab });
			GameObject_Value at2 = G(go);
			// Force and Stop both target the second point. Kill targets only the scene's first
			// point.
			plyBlox bx = Blox(new GameObject("Control"), Ev("Force", new ForceSpawn { target = at2 }), Ev("Kill", new PhotonSpawnPointKillAll { target = G(sp.gameObject) }), Ev("Stop", new StopSpawn { target = at2 }));
			Engine.Run(1.6f);
			Assert.Equal(PhotonSpawnPoint.State.Idle, sp2.state);
			bx.TriggerEvent("Force");
			Engine.Run(1.6f);
			// Three NPCs: the first point's two plus one from the forced point.
			Assert.Equal(3, PhotonNPC.list.Count);
			bx.TriggerEvent("Kill");
			Engine.Run(1f);
			// After KillAll on the first point, its two orcs are dead and only the forced point's
			// NPC is still alive.
			Assert.Equal(new[] { false, false, true }, PhotonNPC.list.ConvertAll(n => n.spawnPoint == sp2 && !n.actor.IsDead()));
			bx.TriggerEvent("Stop");
			// Stopping closes the point at once, with no step needed.
			Assert.Equal(PhotonSpawnPoint.State.Closed, sp2.state);
		}

		// A "Sword" item (id "sword", slot "Hand") whose ItemClass gives +5 HP bonus, and a "Hero" prefab with equipment, a bag and a blox.
		internal static Item EquipScene()
		{
			Reset();
			Item sword = null;
			Play.Load(() =>
			{
				// "Hand" becomes equip slot 0, which the sword names through equipSlot.
				ItemsAsset.Instance.equipSlots.Add("Hand");
				GameObject fab = Resources.CreatePrefab("Sword");
				sword = fab.AddComponent<Item>();
				sword.prefabId = new UniqueID("sword");
				sword.def.screenName = "Sword";
				sword.canEquip = true;
				sword.equipSlot = 0;
				Blox(fab, Ev("On Equip Item"), Ev("On UnEquip Item"));
				// While equipped, the sword adds a flat 5 to the hp attribute.
				fab.AddComponent<ItemClass>().attributes.Add(new ItemAttribute { id = "hp", canGrow = false, value = 5, valueType = ActorAttribute.ValueType.SimpleBonus });
				ItemsAsset.Instance.itemFabs.Add(fab);
				GameObject hero = Prefab<PlayerBaseController, PhotonCharacter>("Hero", typeof(EquipmentSlots), typeof(ItemBag), typeof(ActorAttributes));
				// The Equip event puts the sword into "Hand" with failSilent set. The hero's equip
				// and unequip events log the slot.
				Blox(hero, Ev("On Equip Item", M("slot")), Ev("On UnEquip Item", M("slot")), Ev("Equip", new Equip_Item2_plyBlock { itVal = O(sword), slotName = S("Hand"), failSilent = true }));
				// The hero's own ActorAttributes adds 3 to MP's base value.
				hero.GetComponent<ActorAttributes>().stats.Add(new ActorAttributes.Attribute { attribute = "MP", valueType = ActorAttribute.ValueType.BaseValue, value = 3 });
			});
			JoinRoom();
			return sword;
		}

		[Fact]
		public void EquippingAnItemAddsItsStatsAndSyncRebuildsTheEquipmentOfAJoiningCopy()
		{
			EquipScene();
			GameObject hero = PhotonNetwork.Instantiate("Hero", Vector3.zero, Quaternion.identity, 0);
			List<Item> equipped = new List<Item>();
			// Collects each item the networked slots report as equipped, so the equipped copy's
			// name can be checked.
			hero.GetComponent<PhotonEquipmentSlots>().onEquipEvent.AddListener(equipped.Add);
			Engine.Step();
			ActorClass ac = hero.GetComponent<Actor>().actorClass;
			// MP is its base of 5 plus the 3 from ActorAttributes, giving 8.
			Assert.Equal(8f, ac.GetAttribute("MP", plyGameObjectIdentifyingType.ScreenName).Value);
			hero.GetComponent<plyBlox>().TriggerEvent("Equip");
			Engine.Step();
			// HP's consumable value is 10 plus the sword's 5, giving 15.
			Assert.Equal(15f, ac.HP.ConsumableValue);
			Assert.Equal("Sword(Clone)", equipped[0].name);
			Assert.True(new HasItemEquipped { slot = S("Hand"), owningBlox = hero.GetComponent<plyBlox>() }.RunAndGetBool());
			hero.GetComponent<EquipmentSlots>().UnEquipItem(0, ItemBag.ItemDropOption.Nothing);
			// Unequipping removes the bonus, so HP is back to 10.
			Assert.Equal(10f, ac.HP.Value);
			Assert.Equal(new[] { "On Equip Item 0", "On UnEquip Item 0" }, Mark.log);
			// A copy that joins later gets the owner's equipment by id; an unknown id equips nothing.
			GameObject copy = PhotonNetwork.Instantiate("Hero", Vector3.zero, Quaternion.identity, 0);
			Engine.Step();
			// The RPC is executed directly with a slot-to-id table. Slot 0 names "sword", which is
			// known; slot 1 names "axe", which no item fab has.
			PhotonNetwork.networkingPeer.ExecuteRpc(copy.GetPhotonView(), "SyncEquipment", new object[] { new ExitGames.Client.Photon.Hashtable { { 0, "sword" }, { 1, "axe" } }, null });
			Engine.Step();
			Assert.Equal("Equipped Items", copy.GetComponent<EquipmentSlots>().ItemInSlot(0).transform.parent.name);
			// Only the sword is equipped on the copy; the unknown id adds nothing.
			Assert.Single(copy.GetComponent<EquipmentSlots>().items);
			// The copy's HP includes the sword's bonus just as the owner's did: 10 + 5.
			Assert.Equal(15f, copy.GetComponent<Actor>().actorClass.HP.Value);
		}

		[Fact]
		public void PickupChatLootCacheAndOwnershipWorkInTheRoom()
		{
			Item sword = EquipScene();
			// The "orc" loot table holds only the sword, so every drop below is a sword.
			LootAsset.Instance.tables.Add(new LootAsset.LootTable { name = "orc", items = { sword } });
			// This name is the sender prefix on chat lines sent without a From setting ("Ann: b").
			PhotonNetwork.playerName = "Ann";
			GameObject cm = new GameObject("Crowd");
			cm.AddComponent<PhotonView>().viewID = 8;
			cm.AddComponent<PhotonCrowdManager>();
			GameObject hero = PhotonNetwork.Instantiate("Hero", Vector3.zero, Quaternion.identity, 0);
			GameObject chest = new GameObject("Chest");
			Blox(chest, Ev("On Pick Up", M("target", "item")), Ev("Chat", new PhotonSendChatMessage { ev = S("a"), from = PhotonSendChatMessage.From.Local }, new PhotonSendChatMessage { ev = S("b") }, new PhotonSendChatMessage { ev = S("c"), from = PhotonSendChatMessage.From.Server }),
				Ev("Loot", new PhotonDropLoot { name = S("orc"), pos = V(new Vector3(1, 0, 2)) }, new PhotonDropLoot { name = S("orc"), directToBag = true, target = G(hero) }, new PhotonDropLoot { name = S("orc"), directToBag = true }, M()),
				Ev("Own", new PhotonTransferOwnership { playerId = I(1) }));
			chest.AddComponent<PhotonView>().viewID = 10;
			chest.AddComponent<PhotonPickup>().item = sword;
			chest.AddComponent<PickupItem>();
			// With usePrefabCache set, a step fills PhotonNetwork.PrefabCache with the Hero and
			// Sword prefabs.
			new GameObject("Cache").AddComponent<PhotonPrefabCacheManager>().usePrefabCache = true;
			Engine.Step();
			Assert.True(PhotonNetwork.PrefabCache.ContainsKey("Hero") && PhotonNetwork.PrefabCache.ContainsKey("Sword"));
			// The pickup holds no Item under the chest before it is picked up.
			Assert.Null(chest.GetComponentInChildren<Item>());
			// Picking up fires "On Pick Up" with the hero as target and the sword as item, as the
			// log shows.
			chest.GetComponent<PickupItem>().Pickup();
			plyBlox bx = chest.GetComponent<plyBlox>();
			// Cleared so that only the lines of this Chat event are compared.
			RoomChat.messages.Clear();
			bx.TriggerEvent("Chat");
			bx.TriggerEvent("Loot");
			bx.TriggerEvent("Own");
			Engine.Step();
			// Loot for the bag without a target is an error that ends the event before its last block.
			Assert.Equal(new[] { "On Pick Up " + hero + " " + sword }, Mark.log);
			// Local and Server lines show their text alone. The line with the default From is
			// prefixed with the player name.
			Assert.Equal(new[] { "a", "Ann: b", "c" }, RoomChat.messages);
			// The drop asked for at (1, 0, 2) is found at (1, 0.5, 2).
			Assert.Contains(Object.FindObjectsOfType<Item>(), i => i.transform.position == new Vector3(1, 0.5f, 2));
			// Only the drop aimed at the hero goes into its bag.
			Assert.Equal(1, hero.GetComponent<ItemBag>().items.Count);
			// Player id 1 is the local player in this offline room, so the chest's view now
			// belongs to it.
			Assert.Same(PhotonNetwork.player, chest.GetPhotonView().owner);
			// Out of the room only the local line shows.
			PhotonNetwork.LeaveRoom();
			bx.TriggerEvent("Chat");
			Engine.Step();
			Assert.Equal(new[] { "a", "Ann: b", "c", "a" }, RoomChat.messages);
		}

		// The component T on the object at path under root, making the objects of the path that are missing.
		internal static T Add<T>(GameObject root, string path) where T : Component
		{
			Transform t = root.transform;
			// Each segment is looked up among the current object's direct children only. A missing
			// one is created under it with local position kept, e.g. "Rows" under the list object.
			foreach (string n in path.Split('/'))
			{
				Transform c = t.Find(n);
				if (c == null) (c = new GameObject(n).transform).SetParent(t, false);
				t = c;
			}
			// An existing component of type T is reused; otherwise one is added. For Transform
			// this returns the object's own transform.
			return t.GetComponent<T>() ?? t.gameObject.AddComponent<T>();
		}

		[Fact]
		public void HudBlocksPutANameLevelAndHpBarOverACharacterThatGoWithIt()
		{
			Reset();
			GameObject orc = null, canvas = null;
			Play.Load(() =>
			{
				GameObject fab = Resources.CreatePrefab("HUD");
				FenleVik.CharacterHUD hud = fab.AddComponent<FenleVik.CharacterHUD>();
				// The HUD prefab's text, bar and fill image sit on child objects made by Add.
				hud.nameText = Add<Text>(fab, "Name");
				hud.levelText = Add<Text>(fab, "Level");
				hud.hpBar = Add<Slider>(fab, "Bar");
				hud.hpBarImage = Add<Image>(fab, "Fill");
				canvas = new GameObject("HUDs");
				orc = new GameObject("Orc");
				MakeActor(orc).def.screenName = "Grunt";
				GameObject_Value to = G(canvas);
				Blox(orc, Ev("Ready", new CustomBlox.AddCharacterHUD { prefab = G(fab), parent = to, showName = true, showLevel = true, showBar = true, hideIfDead = true, offset = new Vector3_Value { value = Vector3.up } },
					new CustomBlox.AddTextHUD { prefab = G(Resources.CreatePrefab("Text")), parent = to }));
				// The global NeutralColor ends up as the bar fill colour, red here.
				GameGlobal.BloxGlobal.SetVarValue("NeutralColor", Color.red);
			});
			orc.GetComponent<plyBlox>().TriggerEvent("Ready");
			Engine.Step();
			FenleVik.CharacterHUD h = canvas.GetComponentInChildren<FenleVik.CharacterHUD>();
			// The HUD object is named "[HUD] " plus the actor's screen name; its level shows 1.
			Assert.Equal("[HUD] Grunt", h.name);
			Assert.Equal(new[] { "Grunt", "1" }, new[] { h.nameText.text, h.levelText.text });
			Assert.Equal(Color.red, h.hpBarImage.color);
			Assert.Same(orc, h.target);
			Assert.Equal(Vector3.up, h.offset);
			FenleVik.FollowObject text = canvas.transform.Find("[TextHUD]Grunt").GetComponent<FenleVik.FollowObject>();
			Assert.Same(orc, text.target);
			Assert.Same(text.GetComponent<FenleVik.TextHUD>(), orc.GetComponent<FenleVik.ActorHandler>().textHUD);
			ActorAttribute hp = orc.GetComponent<Actor>().actorClass.HP;
			hp.SetConsumableValue(4);
			// The bar shows consumable over maximum HP: 4 / 10 = 0.4.
			Assert.Equal(0.4f, h.hpBar.value, 3);
			hp.SetConsumableValue(0);
			// With hideIfDead, HP 0 sets the HUD's group alpha to 0.
			Assert.Equal(0f, h.group.alpha);
			// Destroying the character removes both of its HUDs from the canvas after a step.
			Object.Destroy(orc);
			Engine.Step();
			Assert.Equal(0, canvas.transform.childCount);
		}

		// The player (tagged "Player", faction Heroes) and a hostile Orc it can target; combat ends 2 s after the last hit.
		internal static GameObject Fighters(out GameObject orc, params plyEvent[] events)
		{
			Reset();
			GameObject p = null, o = null;
			Play.Load(() =>
			{
				GameGlobal.BloxGlobal.SetVarValue("CombatTime", 2f);
				// The orc faction lists heroes as hostile. That makes the orc's status towards the
				// hero Hostile in the attribute fact.
				ActorFaction heroes = new ActorFaction { id = new UniqueID("heroes") }, orcs = new ActorFaction { id = new UniqueID("orcs"), hostile = { new UniqueID("heroes") } };
				p = new GameObject("Hero") { tag = "Player" };
				MakeActor(p).factions.Add(heroes);
				// Player.Instance is assigned directly, so player lookups resolve to this hero.
				Player.Instance = p.AddComponent<PlayerBaseController>();
				p.AddComponent<FenleVik.ActorHandler>();
				Blox(p, events);
				o = new GameObject("Orc");
				MakeActor(o).factions.Add(orcs);
				// The orc's controller is typed Photon_Actor, and IsNPC reports true for it.
				o.AddComponent<NPCController>().type = Targetable.Type.Photon_Actor;
			});
			orc = o;
			return p;
		}

		internal static void Click(GameObject go)
		{
			// Every IPointerClickHandler on the object is called directly with pointer data built
			// without an EventSystem, as a click would reach it.
			foreach (UnityEngine.EventSystems.IPointerClickHandler h in go.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>()) h.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
		}

		[Fact]
		public void CharacterSelectShowsTheSavedCharacterAndARowClickSwitchesIt()
		{
			Reset();
			FenleVik.CharacterSpot spot = null;
			Transform rows = null;
			Play.Load(() =>
			{
				foreach (string n in new[] { "Knight", "Mage" })
				{
					GameObject fab = Resources.CreatePrefab(n);
					MakeActor(fab).def.screenName = n;
					fab.AddComponent<PlayerBaseController>();
					fab.AddComponent<ItemBag>();
					PlayerManager.Instance.playerCharacters.Add(new PlayerManagerCharacterData { characterPrefab = fab });
				}
				// The saved character id of 1 makes the Mage, the second prefab, the character
				// shown on load.
				PlayerPrefs.SetInt("characterId", 1);
				GameObject go = new GameObject("Spot");
				Blox(go, Ev(new FenleVik.CharacterListEvents.OnCharacterDisplayed(), M("index", "hasChanged")));
				spot = go.AddComponent<FenleVik.CharacterSpot>();
				// An empty list means no behaviours are exempt on the displayed copy.
				spot.ignoreMonobehaviours = new MonoBehaviour[0];
				FenleVik.CharacterList list = new GameObject("List").AddComponent<FenleVik.CharacterList>();
				// Rows is the container the list fills. Row, a Toggle with a Text child, is the
				// template for each entry.
				rows = list.container = Add<Transform>(list.gameObject, "Rows");
				list.itemTemplate = Add<Toggle>(list.gameObject, "Row").gameObject;
				Add<Text>(list.itemTemplate, "Text");
			});
			// On load the spot shows a Mage copy, the list shows both names in prefab order, and
			// the Mage row is toggled on.
			Assert.Equal("Mage(Clone)", spot.transform.GetChild(0).name);
			Assert.Equal(new[] { "Knight", "Mage" }, new[] { rows.GetChild(0).Find("Text").GetComponent<Text>().text, rows.GetChild(1).Find("Text").GetComponent<Text>().text });
			Assert.True(rows.GetChild(1).GetComponent<Toggle>().isOn);
			// Clicking the Knight row makes the spot show a Knight copy after a step.
			Click(rows.GetChild(0).gameObject);
			Engine.Step();
			GameObject knight = spot.transform.GetChild(0).gameObject;
			Assert.Equal("Knight(Clone)", knight.name);
			// The displayed copy has its controller disabled and its ItemBag removed.
			Assert.False(knight.GetComponent<PlayerBaseController>().enabled);
			Assert.Null(knight.GetComponent<ItemBag>());
			// The clicked index is saved as the new character id.
			Assert.Equal(0, PlayerPrefs.GetInt("characterId"));
			new GameObject("Item").AddComponent<FenleVik.CharacterItem>().OnPointerDown(null);
			Engine.Step();
			// Load shows index 1 and the click shows index 0, both changed. Pressing a
			// CharacterItem reports index 0 again with hasChanged False.
			Assert.Equal(new[] { "On Character Displayed 1 True", "On Character Displayed 0 True", "On Character Displayed 0 False" }, Mark.log);
		}

		[Fact]
		public void TopDownCameraFollowsThePlayerAndZoomsAndTiltsOnInput()
		{
			Reset();
			Camera cam = null;
			FenleVik.PlayerTopDownCamera td = null;
			GameObject hero = null;
			Play.Load(() =>
			{
				cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
				hero = new GameObject("Hero");
				hero.AddComponent<PlayerBaseController>();
				td = hero.AddComponent<FenleVik.PlayerTopDownCamera>();
				// A second top-down camera on an object that is not the player ends up disabled.
				new GameObject("Rock").AddComponent<FenleVik.PlayerTopDownCamera>();
			});
			Assert.Same(cam, Player.Camera);
			Assert.False(GameObject.Find("Rock").GetComponent<FenleVik.PlayerTopDownCamera>().enabled);
			hero.transform.position = new Vector3(10, 0, 0);
			Engine.Run(3f);
			// The camera looks at the hero's position raised 1.7 units.
			Vector3 target = new Vector3(10, 1.7f, 0);
			Assert.Equal(6f, Vector3.Distance(cam.transform.position, target), 1);
			// After 3 s the camera sits 6 units from that point, pitched 45 and yawed 45 degrees.
			Assert.True(cam.transform.rotation == Quaternion.Euler(45, 45, 0));
			// Zoom input pulls the distance to 2. Tilt input with the hold button down raises the
			// pitch from 45 to 60.
			Input.SetAxis("Camera Top-Down/Zoom", 1);
			Input.SetButton("Camera Top-Down/Hold to Control", true);
			Input.SetAxis("Camera Top-Down/Tilt Axis", 10);
			Engine.Run(3f);
			Assert.Equal(2f, Vector3.Distance(cam.transform.position, target), 1);
			Assert.True(cam.transform.rotation == Quaternion.Euler(60, 45, 0));
			Assert.Same(td, FenleVik.PlayerTopDownCamera.Instance);
		}

		// Gives a block to a started blox in an event of its own, as a graph would hold it.
		internal static T Use<T>(plyBlox bx, T b) where T : plyBlock
		{
			// Wrapping the block in its own "Use" event gives it an owning event and blox. The
			// fact then runs the block directly, without triggering the event.
			bx.AddEvent(Ev("Use", b));
			return b;
		}

		[Fact]
		public void AttributeBagAndActorBlocksReadAndChangeTheActor()
		{
			GameObject orc;
			GameObject hero = Fighters(out orc);
			// The orc's faction is registered and named so GetActorFaction can report "Orcs".
			ActorFactionManager.Instance.factions.Add(orc.GetComponent<Actor>().factions[0]);
			orc.GetComponent<Actor>().factions[0].def.screenName = "Orcs";
			Item potion = new GameObject("Potion").AddComponent<Item>();
			potion.maxStack = 5;
			// The hero's bag starts with one stack of 4 potions, the stack limit being 5.
			hero.GetComponent<Actor>().gameObject.AddComponent<ItemBag>().AddItem(potion, 4);
			Animator anim = hero.AddComponent<Animator>();
			anim.Play("Run");
			Engine.Step();
			plyBlox bx = hero.GetComponent<plyBlox>();
			GameObject_Value atOrc = G(orc);
			bx.AddEvent(Ev("Hit", new ActorAttribute_Change2_Block { attribName = S("HP"), val = F(-3), influence = atOrc },
				new ActorAttribute_Set2_Block { attribName = S("MP"), valueType = ActorAttribute.ValueType.Base, val = F(9) },
				new Bag_RemoveItem_plyBlock2 { itVal = O(potion), count = I(3) }, M()));
			// Hit takes 3 HP with the orc as influence, sets MP's base to 9 and removes 3 potions,
			// then logs "Hit".
			bx.TriggerEvent("Hit");
			ActorAttribute_Get2_Block hp = Use(bx, new ActorAttribute_Get2_Block { attribName = S("HP"), valueType = ActorAttribute.ValueType.CONSUMABLE });
			// Consumable HP is 10 − 3 = 7, while the base value stays 10.
			Assert.Equal(7f, hp.RunAndGetFloat());
			hp.valueType = ActorAttribute.ValueType.BASE;
			Assert.Equal(10f, hp.RunAndGetFloat());
			Assert.Equal(9f, hero.GetComponent<Actor>().actorClass.GetAttribute("MP", plyGameObjectIdentifyingType.ScreenName).Value);
			// 4 − 3 leaves one potion in the stack.
			Assert.Equal(1, hero.GetComponent<ItemBag>().items[0].stack);
			Assert.Equal(3, Use(bx, new ActorAttribute_Count_plyBlock()).RunAndGetInt());
			// The attributes are HP, MP, XP, so index 1 is MP, whose short name is "Mana".
			Assert.Equal("Mana", Use(bx, new ActorAttribute_GetAt_Block { idx = I(1), identType = plyGameObjectIdentifyingType.ShortName }).RunAndGetString());
			// The HP influence is the orc passed to the change block in Hit.
			Assert.Same(orc, Use(bx, new FenleVik.GetAttributeInfluence { attribName = "HP" }).RunAndGetGameObject());
			Assert.Equal("Orcs", Use(bx, new FenleVik.GetActorFaction { target = atOrc }).RunAndGetString());
			Assert.Equal((int)StatusTowardsOther.Hostile, Use(bx, new FenleVik.GetStatusTowardsTarget { target = atOrc }).RunAndGetInt());
			Assert.True(Use(bx, new FenleVik.IsNPC { target = atOrc }).RunAndGetBool());
			Assert.True(Use(bx, new Animation_CurrentState_plyBlock { stateName = S("Run"), layer = new Int_Value() }).RunAndGetBool());
			FenleVik.IsDead dead = Use(bx, new FenleVik.IsDead { target = atOrc });
			Assert.False(dead.RunAndGetBool());
			orc.GetComponent<Actor>().Kill();
			Assert.True(dead.RunAndGetBool());
			Use(bx, new Bag_RemoveAll_plyBlock()).Run(BlockReturn.OK);
			Assert.Empty(hero.GetComponent<ItemBag>().items);
			// An attribute the actor does not have is an error that stops the event.
			Assert.Equal(BlockReturn.Error, Use(bx, new ActorAttribute_Change2_Block { attribName = S("Rage"), val = new Float_Value() }).Run(BlockReturn.OK));
			Assert.Equal(BlockReturn.Error, Use(bx, new ActorAttribute_GetAt_Block { idx = I(3) }).Run(BlockReturn.OK));
			// Blocks run directly through Use log nothing. Only the triggered Hit event's Mark
			// appears.
			Assert.Equal(new[] { "Hit" }, Mark.log);
		}

		[Fact]
		public void CombatStopsRegenerationUntilItEndsAndAutoAttackRepeatsOnAHostileTarget()
		{
			GameObject orc;
			SystemObject_Value slash = new SystemObject_Value();
			GameObject hero = Fighters(out orc, Ev(new FenleVik.CombatEvents.OnCombat(), M("attacker")), Ev(new FenleVik.CombatEvents.OnOutOfCombat(), M()),
				Ev("Regen", new FenleVik.ChangeAttributeOverTime { attribName = "HP", val = F(2) }), Ev("Cancel", new FenleVik.CancelChangeAOT()),
				Ev("Attack", new FenleVik.ActorAutoAttack { val = slash, learn = true }));
			// The skill is put into the value object after the events are built. The auto-attack
			// block holds the same object, so it sees the skill.
			slash.value = ScriptableObject.CreateInstance<Skill>();
			Engine.Step();
			FenleVik.ActorHandler relay = hero.GetComponent<FenleVik.ActorHandler>();
			Assert.Same(relay, FenleVik.ActorHandler.Current);
			plyBlox bx = hero.GetComponent<plyBlox>();
			ActorAttribute hp = hero.GetComponent<Actor>().actorClass.HP;
			// Lowering HP with the orc as influence counts as a hit and puts the hero into combat.
			hp.SetConsumableValue(4, orc);
			Assert.Equal(true, bx.GetLocalVarValue("InCombat"));
			bx.TriggerEvent("Regen");
			Engine.Run(1.5f);
			// While in combat the regeneration leaves HP at 4, even after 1.5 s.
			Assert.Equal(4f, hp.ConsumableValue);
			Engine.Run(1f);
			// 2.5 s after the hit is past the 2 s combat time, so InCombat is false.
			Assert.Equal(false, bx.GetLocalVarValue("InCombat"));
			bx.TriggerEvent("Regen");
			Engine.Run(1.1f);
			// Started again out of combat, regeneration takes HP from 4 to 6 within 1.1 s.
			Assert.Equal(6f, hp.ConsumableValue);
			bx.TriggerEvent("Cancel");
			Engine.Run(2f);
			// After the cancel, HP stays at 6 for another 2 s.
			Assert.Equal(6f, hp.ConsumableValue);
			// The log holds a single OnCombat, with the orc as attacker, followed by a single
			// OnOutOfCombat.
			Assert.Equal(new[] { "On Combat " + orc, "On Out of Combat" }, Mark.log);
			// Started again, the auto-attack uses the skill at once, then every 0.5 s from then on, while the hostile target stays selected.
			List<Skill> used = new List<Skill>();
			relay.onUseSkill.AddListener(used.Add);
			hero.GetComponent<PlayerBaseController>().SelectTarget(orc);
			bx.TriggerEvent("Attack");
			Engine.Run(0.25f);
			// The second trigger comes 0.25 s after the first. The two triggers and the following
			// 0.9 s yield three skill uses in all.
			bx.TriggerEvent("Attack");
			Engine.Run(0.9f);
			Assert.Equal(3, used.Count);
			hero.GetComponent<PlayerBaseController>().ClearTarget();
			Engine.Run(1f);
			// With the target cleared, no more uses come in the next second.
			Assert.Equal(3, used.Count);
		}

		[Fact]
		public void EachHitRestartsTheCombatTimeSoCombatEndsAfterTheLastHit()
		{
			GameObject orc;
			GameObject hero = Fighters(out orc, Ev(new FenleVik.CombatEvents.OnCombat(), M("attacker")), Ev(new FenleVik.CombatEvents.OnOutOfCombat(), M()));
			Engine.Step();
			plyBlox bx = hero.GetComponent<plyBlox>();
			ActorAttribute hp = hero.GetComponent<Actor>().actorClass.HP;
			hp.SetConsumableValue(4, orc);
			Engine.Run(1.5f);
			// The second hit comes 1.5 s after the first and restarts the 2 s combat time.
			hp.SetConsumableValue(3, orc);
			Engine.Run(1.1f);
			// At 2.6 s only 1.1 s has passed since the last hit, so the hero is still in combat.
			Assert.Equal(true, bx.GetLocalVarValue("InCombat"));
			Engine.Run(1.2f);
			// At 3.8 s, 2.3 s after the last hit, combat has ended. The second hit raised no
			// second OnCombat.
			Assert.Equal(false, bx.GetLocalVarValue("InCombat"));
			Assert.Equal(new[] { "On Combat " + orc, "On Out of Combat" }, Mark.log);
		}
	}
}
