// Stand-in for Photon PUN 1.8x NetworkingPeer plus the Photon cloud it talks to, as one local client in one process.
// Rule for callbacks: whatever needs a server answer (connect, lobby, create/join/leave, disconnect, property-change
// echoes, ViaServer RPCs, RaiseEvent, ownership events) is queued and delivered on the next Engine frame (Engine.Ticking)
// while isMessageQueueRunning; what PUN does locally at once (RPC to All/MasterClient/self, Instantiate with
// OnPhotonInstantiate, Destroy) happens at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class NetworkingPeer
{
	public static bool UsePrefabCache = true;
	public static Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();

	public ClientState State = ClientState.PeerCreated;
	public string AppVersion;
	public PhotonPlayer LocalPlayer = new PhotonPlayer(true, -1, "");
	public Room CurrentRoom;
	public Dictionary<string, Room> Rooms = new Dictionary<string, Room>();
	public Dictionary<int, PhotonView> photonViewList = new Dictionary<int, PhotonView>();
	public List<GameObject> instantiatedObjects = new List<GameObject>();
	readonly List<Action> queue = new List<Action>();
	readonly HashSet<int> allocatedIds = new HashSet<int>();
	readonly Dictionary<int, object[]> instantiationData = new Dictionary<int, object[]>();
	float nextSerialize;
	ClientState beforeJoin;

	static NetworkingPeer()
	{
		Engine.Ticking += () => PhotonNetwork.networkingPeer.Tick();
		Engine.Resetting += PhotonNetwork.Reset;
	}

	public bool OnMaster { get { return State == ClientState.ConnectedToMaster || State == ClientState.JoinedLobby; } }
	/// <summary>
	/// Derived from the game clock (PhotonNetwork.time), so it starts near zero in each run; PUN
	/// takes it from the server's clock, which all clients share.
	/// </summary>
	public int ServerTimestamp { get { return (int)(PhotonNetwork.time * 1000); } }

	public void Enqueue(Action a) { queue.Add(a); }

	void Tick()
	{
		for (int n = queue.Count; n > 0 && queue.Count > 0 && PhotonNetwork.isMessageQueueRunning; n--)
		{
			Action a = queue[0];
			queue.RemoveAt(0);
			try { a(); } catch (Exception e) { Debug.LogException(e); }
		}
		if (PhotonNetwork.isMessageQueueRunning && PhotonNetwork.inRoom && Time.time >= nextSerialize)
		{
			nextSerialize = Time.time + 1f / PhotonNetwork.sendRateOnSerialize;
			RunViewUpdate();
		}
	}

	// PUN's SendMonoMessage: by name to the cached targets, else to every object with an active MonoBehaviour.
	public static void SendMonoMessage(PhotonNetworkingMessage msg, params object[] args)
	{
		var targets = PhotonNetwork.SendMonoMessageTargets;
		if (targets == null)
		{
			targets = new HashSet<GameObject>();
			foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>()) targets.Add(mb.gameObject);
		}
		object arg = args != null && args.Length == 1 ? args[0] : args;
		foreach (GameObject go in new List<GameObject>(targets)) if (go) go.SendMessage(msg.ToString(), arg, SendMessageOptions.DontRequireReceiver);
	}

	// Connection and matchmaking
	public bool Connect(string version)
	{
		if (State != ClientState.PeerCreated && State != ClientState.Disconnected) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected. State: " + State); return false; }
		AppVersion = version;
		State = ClientState.ConnectingToMasterserver;
		Enqueue(() => { SendMonoMessage(PhotonNetworkingMessage.OnConnectedToPhoton); ArrivedOnMaster(); });
		return true;
	}

	void ArrivedOnMaster()
	{
		State = ClientState.ConnectedToMaster;
		if (PhotonNetwork.autoJoinLobby) JoinLobby();
		else SendMonoMessage(PhotonNetworkingMessage.OnConnectedToMaster);
	}

	public bool JoinLobby()
	{
		if (PhotonNetwork.offlineMode || !OnMaster) { Debug.LogWarning("JoinLobby() failed: not on the Master Server."); return false; }
		Enqueue(() =>
		{
			State = ClientState.JoinedLobby;
			SendMonoMessage(PhotonNetworkingMessage.OnJoinedLobby);
			SendMonoMessage(PhotonNetworkingMessage.OnReceivedRoomListUpdate);
		});
		return true;
	}

	// The room is left at once when the connection closes; the callbacks follow on the next frame.
	public void Disconnect(bool wasOffline)
	{
		if (!wasOffline && (State == ClientState.PeerCreated || State == ClientState.Disconnected)) return;
		queue.Clear();
		bool left = LeftRoomCleanup();
		if (!wasOffline) State = ClientState.Disconnecting;
		Enqueue(() =>
		{
			if (left) SendMonoMessage(PhotonNetworkingMessage.OnLeftRoom);
			if (!wasOffline) State = ClientState.Disconnected;
			SendMonoMessage(PhotonNetworkingMessage.OnDisconnectedFromPhoton);
		});
	}

	bool CanMatchmake(string op)
	{
		if (PhotonNetwork.offlineMode)
		{
			if (CurrentRoom == null) return true;
			Debug.LogError(op + " failed: leave the offline room first.");
			return false;
		}
		if (OnMaster) return true;
		Debug.LogError(op + " failed: not on the Master Server.");
		return false;
	}

	// Offline mode has one local room, entered at once; its callbacks follow on the next frame.
	bool Matchmake(string op, Action serverSide, string offlineRoom)
	{
		if (!CanMatchmake(op)) return false;
		if (PhotonNetwork.offlineMode)
		{
			var r = new Room(offlineRoom, null);
			Enter(r);
			// PUN sends OnCreatedRoom and OnJoinedRoom at once when it enters the offline room;
			// here they wait for the next frame and are skipped if that room was left first.
			Enqueue(() => { if (CurrentRoom != r) return; SendMonoMessage(PhotonNetworkingMessage.OnCreatedRoom); SendMonoMessage(PhotonNetworkingMessage.OnJoinedRoom); });
			return true;
		}
		beforeJoin = State;
		State = ClientState.Joining;
		Enqueue(serverSide);
		return true;
	}

	public bool CreateRoom(string roomName, RoomOptions options, string[] expectedUsers)
	{
		string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
		return Matchmake("CreateRoom", () =>
		{
			if (Rooms.ContainsKey(name)) Fail(PhotonNetworkingMessage.OnPhotonCreateRoomFailed, 32766, "A game with the specified id already exist.");
			else Create(name, options, expectedUsers);
		}, name);
	}

	public bool JoinRoom(string roomName)
	{
		if (string.IsNullOrEmpty(roomName)) { Debug.LogError("JoinRoom failed: no room name."); return false; }
		return Matchmake("JoinRoom", () => Join(roomName), roomName);
	}

	public bool JoinOrCreateRoom(string roomName, RoomOptions options, string[] expectedUsers)
	{
		if (string.IsNullOrEmpty(roomName)) { Debug.LogError("JoinOrCreateRoom failed: no room name."); return false; }
		return Matchmake("JoinOrCreateRoom", () =>
		{
			if (Rooms.ContainsKey(roomName)) Join(roomName);
			else Create(roomName, options, expectedUsers);
		}, roomName);
	}

	public bool JoinRandomRoom(Hashtable expectedProperties, byte expectedMaxPlayers, MatchmakingMode mode)
	{
		return Matchmake("JoinRandomRoom", () =>
		{
			var found = new List<Room>();
			foreach (Room r in Rooms.Values)
				if (r.IsOpen && r.IsVisible && !Full(r) && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers) && Room.Matches(r.ToLobbyInfo().CustomProperties, expectedProperties)) found.Add(r);
			if (found.Count == 0) Fail(PhotonNetworkingMessage.OnPhotonRandomJoinFailed, 32760, "No match found");
			else Arrive(found[mode == MatchmakingMode.RandomMatching ? UnityEngine.Random.Range(0, found.Count) : 0], false);
		}, "offline room");
	}

	static bool Full(Room r) { return r.MaxPlayers > 0 && r.PlayerCount >= r.MaxPlayers; }

	void Fail(PhotonNetworkingMessage msg, short code, string text)
	{
		State = beforeJoin;
		SendMonoMessage(msg, code, text);
	}

	void Create(string name, RoomOptions options, string[] expectedUsers)
	{
		var r = new Room(name, options) { ExpectedUsers = expectedUsers };
		Rooms[name] = r;
		Arrive(r, true);
	}

	void Join(string name)
	{
		Room r;
		if (!Rooms.TryGetValue(name, out r)) Fail(PhotonNetworkingMessage.OnPhotonJoinRoomFailed, 32758, "Game does not exist");
		else if (!r.IsOpen) Fail(PhotonNetworkingMessage.OnPhotonJoinRoomFailed, 32764, "Game closed");
		else if (Full(r)) Fail(PhotonNetworkingMessage.OnPhotonJoinRoomFailed, 32765, "Game full");
		else Arrive(r, false);
	}

	void Enter(Room r)
	{
		CurrentRoom = r;
		r.PlayerCount++;
		LocalPlayer.ChangeLocalID(++r.actorCounter);
		r.masterClientId = LocalPlayer.ID;
		if (!PhotonNetwork.offlineMode) State = ClientState.Joined;
	}

	void Arrive(Room r, bool created)
	{
		Enter(r);
		if (created) SendMonoMessage(PhotonNetworkingMessage.OnCreatedRoom);
		SendMonoMessage(PhotonNetworkingMessage.OnJoinedRoom);
	}

	public bool LeaveRoom()
	{
		if (CurrentRoom == null || State == ClientState.Leaving) { Debug.LogWarning("LeaveRoom() failed: not in a room."); return false; }
		if (PhotonNetwork.offlineMode)
		{
			LeftRoomCleanup();
			Enqueue(() => SendMonoMessage(PhotonNetworkingMessage.OnLeftRoom));
			return true;
		}
		State = ClientState.Leaving;
		Enqueue(() =>
		{
			LeftRoomCleanup();
			SendMonoMessage(PhotonNetworkingMessage.OnLeftRoom);
			Enqueue(ArrivedOnMaster);
		});
		return true;
	}

	// Leaves the room on both sides: the server drops an empty room; the client destroys what was instantiated.
	public bool LeftRoomCleanup()
	{
		Room r = CurrentRoom;
		if (r == null) return false;
		CurrentRoom = null;
		if (--r.PlayerCount <= 0 && Rooms.ContainsKey(r.Name) && Rooms[r.Name] == r) Rooms.Remove(r.Name);
		LocalPlayer.ChangeLocalID(-1);
		foreach (GameObject go in instantiatedObjects.ToArray()) DestroyLocal(go);
		allocatedIds.Clear();
		return true;
	}

	public RoomInfo[] GetRoomList()
	{
		var list = new List<RoomInfo>();
		if (State == ClientState.JoinedLobby) foreach (Room r in Rooms.Values) if (r.IsVisible) list.Add(r.ToLobbyInfo());
		return list.ToArray();
	}

	public void PlayerPropertiesChanged(PhotonPlayer player, Hashtable props)
	{
		Enqueue(() => SendMonoMessage(PhotonNetworkingMessage.OnPhotonPlayerPropertiesChanged, new object[] { player, props }));
	}

	// Views and instantiation
	public void RegisterPhotonView(PhotonView view) { photonViewList[view.viewID] = view; }

	public void RemovePhotonView(PhotonView view)
	{
		PhotonView v;
		if (!photonViewList.TryGetValue(view.viewID, out v) || !ReferenceEquals(v, view)) return;
		// The id is free again once no live view holds it.
		photonViewList.Remove(view.viewID);
		allocatedIds.Remove(view.viewID);
	}

	public PhotonView GetPhotonView(int viewID)
	{
		PhotonView v;
		return photonViewList.TryGetValue(viewID, out v) && v ? v : null;
	}

	public object[] FetchInstantiationData(int instantiationId)
	{
		object[] d;
		instantiationData.TryGetValue(instantiationId, out d);
		return d;
	}

	public int AllocateViewID(int ownerId)
	{
		for (int sub = 1; sub < PhotonNetwork.MAX_VIEW_IDS; sub++)
		{
			int id = ownerId * PhotonNetwork.MAX_VIEW_IDS + sub;
			if (!photonViewList.ContainsKey(id) && allocatedIds.Add(id)) return id;
		}
		throw new Exception("AllocateViewID() failed: player " + ownerId + " has no free view ids.");
	}

	public GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, bool sceneObject)
	{
		string op = sceneObject ? "InstantiateSceneObject" : "Instantiate";
		if (!PhotonNetwork.connected || CurrentRoom == null) { Debug.LogError("Failed to " + op + " prefab: " + prefabName + ". Client should be in a room."); return null; }
		if (sceneObject && !PhotonNetwork.isMasterClient) { Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient."); return null; }
		GameObject prefab;
		if (!UsePrefabCache || !PrefabCache.TryGetValue(prefabName, out prefab) || !prefab)
		{
			prefab = (GameObject)Resources.Load(prefabName, typeof(GameObject));
			if (UsePrefabCache && prefab) PrefabCache[prefabName] = prefab;
		}
		if (!prefab) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Not found in Resources."); return null; }
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It has no PhotonView."); return null; }
		var ids = new int[views.Length];
		for (int i = 0; i < ids.Length; i++) ids[i] = AllocateViewID(sceneObject ? 0 : LocalPlayer.ID);
		instantiationData[ids[0]] = data;
		// The copies awake with their ids already set, as in PUN.
		for (int i = 0; i < views.Length; i++) { views[i].viewID = ids[i]; views[i].instantiationId = ids[0]; }
		GameObject go;
		try { go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally { foreach (PhotonView v in views) { v.viewID = 0; v.instantiationId = 0; } }
		PhotonView[] copies = go.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < copies.Length && i < ids.Length; i++) { copies[i].viewID = ids[i]; copies[i].instantiationId = ids[0]; copies[i].instantiationData = data; }
		instantiatedObjects.Add(go);
		go.SendMessage(PhotonNetworkingMessage.OnPhotonInstantiate.ToString(), new PhotonMessageInfo(LocalPlayer, ServerTimestamp, null), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	public void Destroy(GameObject go)
	{
		if (go == null) { Debug.LogError("Failed to 'network-remove' null."); return; }
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0) { Debug.LogError("Failed to 'network-remove' " + go + ": no PhotonView."); return; }
		if (PhotonNetwork.inRoom)
		{
			if (!views[0].isMine) { Debug.LogError("Failed to 'network-remove' GameObject: not owner nor master of " + views[0]); return; }
			if (views[0].instantiationId < 1) { Debug.LogError("Failed to 'network-remove' GameObject: no valid InstantiationId on " + views[0]); return; }
		}
		DestroyLocal(go);
	}

	void DestroyLocal(GameObject go)
	{
		instantiatedObjects.Remove(go);
		if (!go) return;
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
		{
			RemovePhotonView(v);
			allocatedIds.Remove(v.viewID);
			instantiationData.Remove(v.instantiationId);
		}
		UnityEngine.Object.Destroy(go);
	}

	public void DestroyAll()
	{
		if (!PhotonNetwork.isMasterClient) { Debug.LogError("DestroyAll() failed: not the master client."); return; }
		foreach (GameObject go in instantiatedObjects.ToArray()) DestroyLocal(go);
	}

	public void DestroyPlayerObjects(int playerId)
	{
		if (!PhotonNetwork.isMasterClient && playerId != LocalPlayer.ID) { Debug.LogError("DestroyPlayerObjects() failed: only the Master Client can destroy others' objects."); return; }
		foreach (GameObject go in instantiatedObjects.ToArray())
		{
			PhotonView v = go ? go.GetComponentInChildren<PhotonView>(true) : null;
			if (v == null || v.ownerId == playerId) DestroyLocal(go);
		}
	}

	// RPCs, events, ownership, serialization
	public void RPC(PhotonView view, string methodName, PhotonTargets target, PhotonPlayer player, object[] parameters)
	{
		if (!PhotonNetwork.connected) { Debug.LogError("Cannot send RPC " + methodName + " when not connected."); return; }
		if (CurrentRoom == null) { Debug.LogWarning("RPCs can only be sent in rooms: " + methodName); return; }
		if (view.viewID < 1) { Debug.LogError("Illegal view ID 0 for RPC " + methodName); return; }
		parameters = parameters ?? new object[0];
		if (player != null) { if (player.IsLocal) ExecuteRpc(view, methodName, parameters); return; }
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient))
			ExecuteRpc(view, methodName, parameters);
		else if (target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer)
		{
			int id = view.viewID;
			object[] sent = (object[])Copy(parameters);
			Enqueue(() =>
			{
				PhotonView v = GetPhotonView(id);
				if (v == null) Debug.LogWarning("Received RPC " + methodName + " for missing viewID " + id);
				else ExecuteRpc(v, methodName, sent);
			});
		}
	}

	public void ExecuteRpc(PhotonView view, string methodName, object[] args)
	{
		var info = new PhotonMessageInfo(LocalPlayer, ServerTimestamp, view);
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in view.RpcMonoBehaviours)
		{
			if (!mb) continue;
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
				object[] call = RpcArguments(m.GetParameters(), args, info);
				if (call == null) continue;
				found = true;
				object r;
				try { r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, call, null); }
				catch (Exception e) { Debug.LogException(e, mb); continue; }
				if (PhotonNetwork.StartRpcsAsCoroutine && r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
			}
		}
		if (!found)
		{
			var types = new List<string>();
			foreach (object a in args) types.Add(a == null ? "null" : a.GetType().Name);
			Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" that takes " + args.Length + " argument(s): " + string.Join(", ", types));
		}
	}

	// PUN's matching: the arguments (an enum takes its underlying type), the arguments plus PhotonMessageInfo, or one object[] taking them all.
	static object[] RpcArguments(ParameterInfo[] ps, object[] args, PhotonMessageInfo info)
	{
		if (ps.Length == args.Length && Fits(ps, args)) return args;
		if (ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo) && Fits(ps, args))
		{
			var a = new object[ps.Length];
			args.CopyTo(a, 0);
			a[args.Length] = info;
			return a;
		}
		if (ps.Length == 1 && ps[0].ParameterType == typeof(object[])) return new object[] { args };
		return null;
	}

	static bool Fits(ParameterInfo[] ps, object[] args)
	{
		for (int i = 0; i < args.Length; i++)
		{
			Type t = ps[i].ParameterType;
			if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i]) && !(t.IsEnum && Enum.GetUnderlyingType(t) == args[i].GetType())) return false;
		}
		return true;
	}

	// What crosses the server arrives as a copy (Hashtables and arrays), as Photon's serialization would deliver it.
	static object Copy(object o)
	{
		var h = o as Hashtable;
		if (h != null) { var c = new Hashtable(); foreach (object k in h.Keys) c[k] = Copy(h[k]); return c; }
		var a = o as Array;
		if (a != null) { var c = (Array)a.Clone(); for (int i = 0; i < c.Length; i++) c.SetValue(Copy(c.GetValue(i)), i); return c; }
		return o;
	}

	public bool RaiseEvent(byte eventCode, object content, RaiseEventOptions options)
	{
		if (!PhotonNetwork.inRoom || eventCode >= 200) { Debug.LogWarning("RaiseEvent() failed: not in a room or eventCode " + eventCode + " is not below 200."); return false; }
		options = options ?? RaiseEventOptions.Default;
		if (options.CachingOption == EventCaching.RemoveFromRoomCache || options.CachingOption == EventCaching.RemoveFromRoomCacheForActorsLeft) return true;
		bool toMe = options.TargetActors != null ? Array.IndexOf(options.TargetActors, LocalPlayer.ID) >= 0
			: options.Receivers == ReceiverGroup.All || (options.Receivers == ReceiverGroup.MasterClient && PhotonNetwork.isMasterClient);
		if (toMe)
		{
			object sent = Copy(content);
			int sender = LocalPlayer.ID;
			Enqueue(() => { if (PhotonNetwork.OnEventCall != null) PhotonNetwork.OnEventCall(eventCode, sent, sender); });
		}
		return true;
	}

	public void TransferOwnership(PhotonView view, int newOwnerId)
	{
		int old = view.ownerId;
		view.ownerId = newOwnerId;
		if (PhotonNetwork.inRoom) Enqueue(() => SendMonoMessage(PhotonNetworkingMessage.OnOwnershipTransfered, new object[] { view, PhotonPlayer.Find(newOwnerId), PhotonPlayer.Find(old) }));
	}

	public void RequestOwnership(PhotonView view, PhotonPlayer requester)
	{
		if (!PhotonNetwork.inRoom) return;
		Enqueue(() =>
		{
			if (!view) return;
			if (view.ownershipTransfer == OwnershipOption.Takeover) TransferOwnership(view, requester.ID);
			else if (view.ownershipTransfer == OwnershipOption.Request) SendMonoMessage(PhotonNetworkingMessage.OnOwnershipRequest, new object[] { view, requester });
		});
	}

	// Each send tick the views this client controls write their observed components' state (no one else reads it).
	void RunViewUpdate()
	{
		foreach (PhotonView view in new List<PhotonView>(photonViewList.Values))
		{
			if (!view || view.synchronization == ViewSynchronization.Off || !view.isMine || !view.gameObject.activeInHierarchy) continue;
			var stream = new PhotonStream(true, null);
			var info = new PhotonMessageInfo(LocalPlayer, ServerTimestamp, view);
			foreach (Component c in view.ObservedComponents.ToArray())
			{
				if (!(c is UnityEngine.MonoBehaviour) || !c) continue;
				try
				{
					if (c is IPunObservable) ((IPunObservable)c).OnPhotonSerializeView(stream, info);
					else
					{
						MethodInfo m = c.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(PhotonStream), typeof(PhotonMessageInfo) }, null);
						if (m != null) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, new object[] { stream, info }, null);
					}
				}
				catch (Exception e) { Debug.LogException(e, c); }
			}
		}
	}
}
