// Photon blocks and handlers run through a plyBlox against the Photon stand-in (one local client and its cloud).
using System.Collections.Generic;
using System.Linq;
using PhotonBlox;
using plyBloxKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.BlockTests;
using static Game.Tests.Values;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Game.Tests
{
	/// <summary>
	/// Each test starts from Engine.Reset. The helpers put the one local client into the state a
	/// test needs: connected, in an offline room, or next to a room another client owns. Blocks are
	/// run through a blox, and their value fields or marks are read afterwards.
	/// </summary>
	public class PhotonBlockTests
	{
		public PhotonBlockTests() { Engine.Reset(); }

		/// <summary>
		/// autoJoinLobby is set before connecting because it decides whether the connection goes on
		/// into the lobby. The tenth of a second lets the connect callbacks run.
		/// </summary>
		static void Connect(bool lobby) { PhotonNetwork.autoJoinLobby = lobby; PhotonNetwork.ConnectUsingSettings("1"); Engine.Run(0.1f); }
		/// <summary>
		/// In offline mode CreateRoom joins a local room with no server, and one step lets the join
		/// callbacks run.
		/// </summary>
		static void InRoom() { PhotonNetwork.offlineMode = true; PhotonNetwork.CreateRoom("R", null, null); Engine.Step(); }
		// A room that another client made and sits in.
		static void OtherRoom(int players) { PhotonNetwork.networkingPeer.Rooms["Other"] = new Room("Other", null) { PlayerCount = players }; }
		/// <summary>
		/// Fire alone runs the blocks. Go also runs the engine, so results of asynchronous calls
		/// such as joins and connects can be checked.
		/// </summary>
		static void Go(params plyBlock[] blocks) { Fire(blocks); Engine.Run(0.1f); }

		[Fact]
		public void ConnectionBlocksApplySettingsConnectReachTheLobbyAndDisconnect()
		{
			var connecting = new Mark();
			var lobby = new Mark();
			// The Go chain sets the send rates, log level and name before connecting, and
			// PhotonConnect's value becomes the app version.
			plyBlox b = Blox(Ev<OnConnectingToPhotonEvent>(connecting), Ev<OnJoinedLobbyEvent>(lobby), Ev("Go",
				new PhotonSetSendRate { value = I(30) }, new PhotonSetSendRateOnSerialize { value = I(15) }, new PhotonSetLogLevel { logLevel = PhotonLogLevel.Full },
				new PhotonSetPlayerName { to = S("Ann") }, new PhotonAutoJoinLobby(), new PhotonConnect { value = S("2.0") }));
			b.TriggerEvent("Go");
			Engine.Run(0.1f);
			Assert.Equal((30, 15, PhotonLogLevel.Full, "Ann", "2.0"), (PhotonNetwork.sendRate, PhotonNetwork.sendRateOnSerialize, PhotonNetwork.logLevel, PhotonNetwork.playerName, PhotonNetwork.networkingPeer.AppVersion));
			// Auto-join is on, so one connect yields one connecting callback and one lobby
			// callback.
			Assert.Equal((1, 1), (connecting.got.Count, lobby.got.Count));
			var ready = new PhotonIsConnectedAndReady();
			var inLobby = new PhotonInsideLobby();
			// ready and inLobby run before PhotonDisconnect in the same chain, so they report the
			// connected state.
			Go(ready, inLobby, new PhotonDisconnect());
			Assert.True(ready.value && inLobby.value);
			Assert.False(PhotonNetwork.connected);
			// These take effect without running the engine. PhotonMessageQueue with its fields
			// left alone pauses the message queue.
			Fire(new PhotonOfflineMode { value = PhotonOfflineMode.OfflineMode.True }, new PhotonMessageQueue(), new PhotonAutoSyncScene { autoSync = B(true) });
			Assert.Equal((true, false, true), (PhotonNetwork.offlineMode, PhotonNetwork.isMessageQueueRunning, PhotonNetwork.automaticallySyncScene));
		}

		[Fact]
		public void RoomBlocksListCreateJoinLeaveAndLoadALevel()
		{
			// Auto-join is off, so the lobby is joined by the block below, which then makes the
			// room list available.
			Connect(false);
			OtherRoom(1);
			// Scene 1, named arena, is the level PhotonLoadLevelByName loads at the end.
			SceneManager.AddScene(1, "arena", () => { });
			var creating = new Mark { var = "roomName" };
			var failed = new Mark { var = "code" };
			var left = new Mark();
			Blox(Ev<OnCreatingRoomEvent>(creating), Ev<OnPhotonRandomJoinFailedEvent>(failed), Ev<OnLeftRoomEvent>(left));
			Go(new PhotonJoinLobby());
			Assert.Equal("Other", ((RoomInfo)Fire(new PhotonGetRooms()).GetList("RoomList").Single()).Name);
			// The random join fails even though Other exists; 32760 is the code PUN names
			// NoRandomMatchFound.
			Go(new PhotonJoinRandomRoomInfo { max = I(3) });
			Assert.Equal((short)32760, failed.got.Single());
			Go(new PhotonCreateRoom { name = S("R1"), max = I(4) });
			Assert.Equal(("R1", "R1", 4), (creating.got.Single(), PhotonNetwork.room.Name, PhotonNetwork.room.MaxPlayers));
			Go(new PhotonLeaveRoom());
			Assert.Equal((1, false), (left.got.Count, PhotonNetwork.inRoom));
			Go(new PhotonJoinOrCreateRoom { name = S("R2") });
			Assert.Equal("R2", PhotonNetwork.room.Name);
			Go(new PhotonLeaveRoom());
			Go(new PhotonJoinRoom { name = S("Other") });
			// Joining Other adds this client to its one player, making 2.
			Assert.Equal(("Other", 2), (PhotonNetwork.room.Name, PhotonNetwork.room.PlayerCount));
			Go(new PhotonLoadLevelByName { levelName = S("arena") });
			// Loading a level by name switches the active scene and leaves the message queue
			// running.
			Assert.Equal(("arena", true), (SceneManager.GetActiveScene().name, PhotonNetwork.isMessageQueueRunning));
		}

		[Fact]
		public void PropertyBlocksSetAddReadAndClearPlayerAndRoomProperties()
		{
			InRoom();
			var changed = new PhotonGetHashtable { name = S("props"), key = S("score") };
			Blox(Ev<OnPhotonPlayerPropertiesChangedEvent>(changed));
			var score = new PhotonGetPlayerProperty { key = S("score") };
			var mode = new PhotonGetRoomProperty { key = S("mode") };
			var has = new PhotonHasPlayerProperty { key = "score" };
			var roomHas = new PhotonRoomHasProperty { prop = S("round") };
			var best = new PhotonGetHighestPlayerWithProperty { key = S("score") };
			// score is set to 5 and then has 3 added, giving 8. round is added twice without being
			// set, giving 2 then 4, so adding to a missing key starts from zero. The read blocks
			// come later in the same chain and see the new values.
			Fire(new PhotonSetPlayerProperty { prop = S("score"), propValue = I(5) }, new PhotonAddPlayerProperty { prop = S("score"), propValue = I(3) },
				new PhotonSetRoomProperty { prop = S("mode"), propValue = S("dm") }, new PhotonAddRoomProperty { prop = S("round"), propValue = I(2) },
				new PhotonAddRoomProperty { prop = S("round"), propValue = I(2) }, score, mode, has, roomHas, best);
			Assert.Equal((8, "dm", true, true, 4), (score.value, mode.value, has.value, roomHas.value, PhotonNetwork.room.CustomProperties["round"]));
			// The local player is the only player, so it holds the highest score.
			Assert.Same(PhotonNetwork.player, best.value);
			// The properties-changed event runs only on the next step; its props hashtable then
			// has score 8.
			Engine.Step();
			Assert.Equal(8, changed.value);
			Fire(new PhotonClearAllPlayerProperties());
			Assert.Empty(PhotonNetwork.player.CustomProperties);
		}

		[Fact]
		public void PlayerBlocksFindPlayersAndTheirTagObjects()
		{
			// In the offline room the local player has ID 1, the ID the blocks below look up.
			InRoom();
			PhotonNetwork.playerName = "Ann";
			var tag = new PhotonGetTagObject();
			var byId = new PhotonGetTagObjectById { id = I(1) };
			var fromPlayer = new PhotonGetTagObjectFromPlayer { photonPlayer = new PhotonGetLocalPlayer() };
			var fromView = new PhotonGetTagObjectFromView();
			var isSet = new PhotonTagObjectIsSet();
			var count = new CountOfTagObjects();
			var player = new PhotonGetPlayerById { id = I(1) };
			var name = new PhotonGetPlayerName { p = new PhotonPlayerFromList() };
			var id = new PhotonPlayerId();
			GameObject go = View();
			// With go passed first, PhotonSetTagObject, given no object, makes go the local
			// player's tag object. The later blocks then find it with no argument, by ID, by
			// player and by view.
			Fire(go, new PhotonSetTagObject(), tag, byId, fromPlayer, fromView, isSet, count, player, name, id);
			Assert.Equal(new[] { go, go, go, go }, new[] { tag.value, byId.value, fromPlayer.value, fromView.value });
			Assert.Equal((true, 1, "Ann", 1), (isSet.value, count.value, name.value, id.value));
			Assert.Same(PhotonNetwork.player, player.value);
			Fire(new PhotonClearPlayerTagObject());
			// Clearing leaves TagObject null.
			Assert.Null(PhotonNetwork.player.TagObject);
		}

		[Fact]
		public void HashtableBlocksCreateFillAndReadABloxHashtable()
		{
			var get = new PhotonGetHashtable { name = S("h"), key = S("b") };
			var has = new PhotonHashtableContains { name = S("h"), key = S("a") };
			var count = new PhotonHashtableCount { name = S("h") };
			var any = new PhotonHashtableRandom { name = S("h") };
			plyBlox b = Fire(new PhotonCreateHashtable { name = S("h") }, new PhotonAddHashtable { name = S("h"), key = S("a"), value = I(1) },
				new PhotonAddHashtable { name = S("h"), key = S("b"), value = S("x") }, get, has, count, any);
			Assert.Equal(("x", true, 2), (get.value, has.value, count.value));
			// The random block may return either stored value, so only membership is checked.
			Assert.Contains(any.value, new object[] { 1, "x" });
			Assert.IsType<Hashtable>(b.GetLocalVarValue("h"));
		}

		[Fact]
		public void InstantiateAndDestroyBlocksMakeAndRemoveNetworkObjects()
		{
			InRoom();
			GameObject prefab = Resources.CreatePrefab("Crate");
			prefab.AddComponent<PhotonView>();
			// The list is sent as instantiation data, and set names the local variable that
			// receives the new object.
			plyBlox b = Fire(new PhotonInstantiate { gameObject = G(prefab), position = V(new Vector3(1, 2, 3)), data = O(new List<object> { 7, "x" }), set = S("crate") });
			GameObject crate = (GameObject)b.GetLocalVarValue("crate");
			PhotonView view = crate.GetComponent<PhotonView>();
			// PUN numbers a player's views from the player ID times 1000 plus one, so the first
			// view of player 1 is 1001.
			Assert.Equal((1001, new Vector3(1, 2, 3)), (view.viewID, crate.transform.position));
			Assert.Equal(new object[] { 7, "x" }, view.instantiationData);
			Fire(new PhotonDestroy { gameObject = G(crate) });
			// The destroy completes after a step. Unity's == then makes the destroyed object
			// compare equal to null.
			Engine.Step();
			Assert.True(crate == null);
		}

		// PUN sends OnPhotonInstantiate during Instantiate, with no view in its info.
		[Fact]
		public void PhotonInstantiateEventRunsOnTheNewObjectWithItsViewSenderTimeAndData()
		{
			InRoom();
			GameObject prefab = Resources.CreatePrefab("Crate");
			prefab.AddComponent<PhotonView>();
			// There is one mark per temporary variable of the event, and each records the value it
			// sees.
			Mark[] got = new[] { "view", "sender", "timeStamp", "data1", "data2" }.Select(v => new Mark { var = v }).ToArray();
			// The blox is put on the prefab, so the copy Instantiate makes carries the handler and
			// the event runs on it.
			Blox(prefab, Ev<OnPhotonInstantiateEvent>(got));
			GameObject crate = PhotonNetwork.Instantiate("Crate", Vector3.zero, Quaternion.identity, 0, new object[] { 7, "x" });
			object[] vars = got.Select(m => m.got.Single()).ToArray();
			// The view variable still holds the new crate's view. The sender is the local player,
			// and the data array is split into data1 and data2.
			Assert.Equal(new object[] { crate.GetComponent<PhotonView>(), PhotonNetwork.player, 7, "x" }, new[] { vars[0], vars[1], vars[3], vars[4] });
			// The time stamp is a double compared with the float Time.time, so it is compared to
			// two decimals.
			Assert.Equal(Time.time, (double)vars[2], 2);
		}

		[Fact]
		public void RpcBlocksRunTheRpcEventsOfTheView()
		{
			InRoom();
			var hit = new Mark { var = "param1" };
			OnRPC rpc = Ev<OnRPC>(hit);
			// This name ties the event to the RPC method Hit, and all three blocks below reach it.
			rpc.name = "[RPC]Hit";
			// PhotonRPCBlox calls Hit directly with 7. PhotonRPC calls BloxRPC with the method
			// name first and 9 after it. PhotonRPCList does the same from a list, so args holds
			// the name and then the value.
			plyBlox b = Blox(View(), rpc, Ev("Go", new PhotonRPCBlox { method = S("Hit"), param1 = I(7) },
				new PhotonRPC { method = S("BloxRPC"), targets = PhotonTargets.All, param1 = S("Hit"), param2 = I(9) },
				new PhotonRPCList { method = S("BloxRPC"), targets = PhotonTargets.AllViaServer, parameters = S("args") }));
			// The list is filled before the event fires, because PhotonRPCList reads it when it
			// runs.
			b.AddToList("args", "Hit");
			b.AddToList("args", 11);
			b.TriggerEvent("Go");
			Engine.Step();
			// One step delivers all three calls, in the order they were sent.
			Assert.Equal(new object[] { 7, 9, 11 }, hit.got);
		}

		[Fact]
		public void RaiseEventBlocksSendContentToTheRaiseEventHandler()
		{
			InRoom();
			// Boom is mapped to event code 5 in the shared asset, which both the raising block and
			// the condition look up.
			PhotonRaiseEventAsset.Instance.events.Add(new PhotonRaiseEventData { eventName = "Boom", eventCode = 5 });
			var isBoom = new PhotonRaiseEventCondition { ident = S("Boom") };
			var content = new Mark { var = "eventContent" };
			Blox(Ev<OnRaiseEvent>(isBoom, content));
			Fire(new PhotonRaiseEvent { ev = new PhotonRaiseEventBlock { ident = S("Boom") }, content = S("hi") });
			Engine.Step();
			Assert.Equal("hi", content.got.Single());
			Assert.True(isBoom.value);
		}

		[Fact]
		public void SerializeBlocksWriteAndReadTheViewStream()
		{
			InRoom();
			GameObject go = View();
			// Added for PhotonSynchCharacter, which writes the object's position and then
			// Vector3.forward into the stream here.
			go.AddComponent<plyGame.CharacterControllerBase>();
			go.transform.position = new Vector3(1, 0, 0);
			var keep = go.AddComponent<PhotonSerializeBlox>();
			keep.serializeBloxVariables.Add("hp");
			// Adding keep to the view's observed components is what puts hp into the stream.
			go.GetComponent<PhotonView>().ObservedComponents.Add(keep);
			var stream = new Mark { var = "stream" };
			var got = new PhotonSerializeReceive();
			plyBlox b = Blox(go, Ev<OnPhotonSerializeEvent>(new PhotonSerializeSend { value = I(42) }, got, new PhotonSynchCharacter(), stream));
			b.SetLocalVarValue("hp", 3);
			// After two tenths of a second the last stream written holds hp 3 first, then 42 from
			// the send block, then the position and the forward direction.
			Engine.Run(0.2f);
			Assert.Equal(new object[] { 3, 42, new Vector3(1, 0, 0), Vector3.forward }, ((PhotonStream)stream.got.Last()).ToArray());
			// An update from the view's owner on another client.
			var remote = new PhotonStream(false, new object[] { 9, 5, new Vector3(4, 0, 0), Vector3.right });
			var info = new PhotonMessageInfo(PhotonNetwork.player, 0, go.GetComponent<PhotonView>());
			// The components read in the same order they wrote. keep takes 9 into hp, then the
			// handler's receive block gets 5 and its synch block moves the object.
			keep.OnPhotonSerializeView(remote, info);
			go.GetComponent<PhotonSerializationHandler>().OnPhotonSerializeView(remote, info);
			Assert.Equal((9, 5, new Vector3(4, 0, 0)), (b.GetLocalVarValue("hp"), got.value, go.transform.position));
		}

		[Fact]
		public void RoundTimerCountsUpFromTheStartTimeTheMasterSets()
		{
			var tick = new Mark { var = "elapsedFormatted" };
			Blox(Ev<OnRoundTimer>(tick));
			// A second outside any room records no ticks, so the list starts only once the room
			// exists.
			Engine.Run(1f);
			InRoom();
			Engine.Run(2.5f);
			var has = new PhotonHasSetStartTime();
			Fire(has);
			Assert.True(has.value);
			// Two and a half seconds in the room give ticks at 0, 1 and 2 seconds.
			Assert.Equal(new object[] { "00:00", "00:01", "00:02" }, tick.got);
		}

		[Fact]
		public void PhotonCallbacksRunTheirEventsWithTheirTemporaryVariables()
		{
			// Other exists before connecting, so the lobby's room list and the join below both
			// find it.
			OtherRoom(1);
			var master = new Mark();
			var rooms = new Mark { var = "countOfRooms" };
			var failed = new Mark { var = "message" };
			var joined = new Mark();
			var props = new Mark { var = "properties" };
			var bye = new Mark();
			plyBlox b = Blox(Ev<OnConnectedToMasterEvent>(master), Ev<OnReceivedRoomListUpdateEvent>(rooms), Ev<OnPhotonJoinRoomFailedEvent>(failed),
				Ev<OnJoinedRoomEvent>(joined), Ev<OnPhotonCustomRoomPropertiesChangedEvent>(props), Ev<OnDisconnectedFromPhotonEvent>(bye));
			Connect(false);
			// Each call is followed by one step, so its callback runs before the next call.
			PhotonNetwork.JoinLobby();
			Engine.Step();
			PhotonNetwork.JoinRoom("Nowhere");
			Engine.Step();
			PhotonNetwork.JoinRoom("Other");
			Engine.Step();
			PhotonNetwork.room.SetCustomProperties(new Hashtable { { "map", "x" } });
			Engine.Step();
			PhotonNetwork.Disconnect();
			Engine.Step();
			// The failed join of Nowhere gives its message, and the lobby's room list update
			// reports 1 room.
			Assert.Equal((1, 1, "Game does not exist", 1, 1), (master.got.Count, rooms.got.Single(), failed.got.Single(), joined.got.Count, bye.got.Count));
			// The room list event also fills the blox list RoomList.
			Assert.Equal("Other", ((RoomInfo)b.GetList("RoomList").Single()).Name);
			Assert.Equal("x", ((Hashtable)props.got.Single())["map"]);
		}

		[Fact]
		public void ValueBlocksReportCountsPingTimeAndTheCurrentRoom()
		{
			Connect(true);
			// Three players sit in Other; with the local client in the lobby that makes 4 in all.
			OtherRoom(3);
			var rooms = new PhotonCountRooms();
			var inRooms = new PhotonCountPlayersInRooms();
			var players = new PhotonCountPlayers();
			var time = new PhotonNetworkTime();
			var ping = new PhotonGetPing();
			Fire(rooms, inRooms, players, time, ping);
			// Network time equals Time.time, and ping reads 0 for this client.
			Assert.Equal((1, 3, 4, Time.time, 0), (rooms.value, inRooms.value, players.value, time.value, ping.value));
			Go(new PhotonJoinRoom { name = S("Other") });
			var inRoom = new PhotonCountOfPlayersInRoom();
			var room = new PhotonCurrentRoomObject();
			var current = new PhotonRoom_Value();
			var owner = new PhotonViewOwner();
			var view = new PhotonViewObject();
			GameObject go = View();
			Fire(go, inRoom, room, current, owner, view);
			// After joining, Other holds 4 players, and PhotonCurrentRoomObject gives its name.
			Assert.Equal((4, "Other"), (inRoom.value, room.value));
			Assert.Same(PhotonNetwork.room, current.value);
			Assert.Same(PhotonNetwork.player, owner.value);
			Assert.Same(go.GetComponent<PhotonView>(), view.value);
		}

		[Fact]
		public void RoomAndEventBlocksDoNothingWhileNotConnected()
		{
			var asked = new Mark();
			var connected = new Mark();
			Blox(Ev<OnCreatingRoomEvent>(asked), Ev<OnJoiningRoomEvent>(asked), Ev<OnConnectedToPhotonEvent>(connected));
			var after = new Mark();
			Fire(new PhotonCreateRoom { name = S("R") }, new PhotonJoinRoom { name = S("R") }, new PhotonJoinOrCreateRoom { name = S("R") }, new PhotonRaiseEvent { ev = I(1) }, after);
			Engine.Run(0.1f);
			// While not connected, the room and event blocks neither raise their events nor let
			// the chain reach after, and no room exists.
			Assert.Equal((0, 0, null), (asked.got.Count, after.got.Count, PhotonNetwork.room));
			// With no internet reachability, PhotonConnect also stops the chain and does not
			// connect.
			Application.internetReachability = NetworkReachability.NotReachable;
			Fire(new PhotonConnect(), after);
			Assert.Equal((0, false), (after.got.Count, PhotonNetwork.connected));
			// setOff switches to offline mode instead, and the connected event has already run
			// without any engine time.
			Fire(new PhotonConnect { setOff = B(true) });
			Assert.Equal((1, true), (connected.got.Count, PhotonNetwork.offlineMode));
		}

		[Fact]
		public void RoomBlocksDoNothingOutsideARoom()
		{
			// The client is connected and in the lobby, but in no room.
			Connect(true);
			var hit = new Mark();
			OnRPC rpc = Ev<OnRPC>(hit);
			rpc.name = "[RPC]Hit";
			var has = new PhotonRoomHasProperty { prop = S("map") };
			var master = new PhotonIsMasterClient();
			var mine = new PhotonViewIsMine();
			plyBlox b = Blox(View(), rpc, Ev("Go", new PhotonRPCBlox { method = S("Hit") }, new PhotonRPC { method = S("BloxRPC"), param1 = S("Hit") },
				new PhotonRoomOpen { open = B(false) }, has, master, mine));
			b.TriggerEvent("Go");
			Engine.Step();
			// No RPC reaches Hit and the room reports no property, while master client and view
			// ownership read true outside a room.
			Assert.Equal((0, false, true, true), (hit.got.Count, has.value, master.value, mine.value));
		}
	}
}
