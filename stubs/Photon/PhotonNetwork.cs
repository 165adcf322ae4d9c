// Stand-in for Photon PUN 1.8x PhotonNetwork: settings, state, matchmaking, Instantiate/Destroy, RaiseEvent, LoadLevel.
// The work is done by NetworkingPeer (client and local "cloud" in one); see its header for when callbacks arrive.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;
	public delegate void EventCallback(byte eventCode, object content, int senderId);
	public static EventCallback OnEventCall;
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	public static HashSet<GameObject> SendMonoMessageTargets;
	public static bool autoJoinLobby;
	public static bool automaticallySyncScene;
	public static bool isMessageQueueRunning = true;
	public static bool UseRpcMonoBehaviourCache;
	public static bool StartRpcsAsCoroutine = true;
	public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
	static bool isOfflineMode;
	static int sendRateField = 20, sendRateOnSerializeField = 10;

	// Engine.Resetting: a fresh client and cloud with PUN's default settings.
	public static void Reset()
	{
		networkingPeer = new NetworkingPeer();
		NetworkingPeer.UsePrefabCache = true;
		NetworkingPeer.PrefabCache = new Dictionary<string, GameObject>();
		OnEventCall = null;
		SendMonoMessageTargets = null;
		autoJoinLobby = automaticallySyncScene = UseRpcMonoBehaviourCache = isOfflineMode = false;
		isMessageQueueRunning = StartRpcsAsCoroutine = true;
		logLevel = PhotonLogLevel.ErrorsOnly;
		sendRateField = 20;
		sendRateOnSerializeField = 10;
	}

	public static bool UsePrefabCache { get { return NetworkingPeer.UsePrefabCache; } set { NetworkingPeer.UsePrefabCache = value; } }
	public static Dictionary<string, GameObject> PrefabCache { get { return NetworkingPeer.PrefabCache; } set { NetworkingPeer.PrefabCache = value; } }

	public static bool offlineMode
	{
		get { return isOfflineMode; }
		set
		{
			if (value == isOfflineMode) return;
			if (value && connected) { Debug.LogError("Can't start OFFLINE mode while connected!"); return; }
			isOfflineMode = value;
			networkingPeer.LeftRoomCleanup();
			if (value) networkingPeer.Enqueue(() => { if (isOfflineMode) NetworkingPeer.SendMonoMessage(PhotonNetworkingMessage.OnConnectedToMaster); });
		}
	}

	public static ClientState connectionStateDetailed
	{
		get { return isOfflineMode ? (networkingPeer.CurrentRoom != null ? ClientState.Joined : ClientState.ConnectedToMaster) : networkingPeer.State; }
	}
	public static ConnectionState connectionState
	{
		get
		{
			if (isOfflineMode) return ConnectionState.Connected;
			switch (networkingPeer.State)
			{
				case ClientState.PeerCreated: case ClientState.Disconnected: return ConnectionState.Disconnected;
				case ClientState.ConnectingToMasterserver: return ConnectionState.Connecting;
				case ClientState.Disconnecting: return ConnectionState.Disconnecting;
				default: return ConnectionState.Connected;
			}
		}
	}
	public static bool connected { get { return connectionState == ConnectionState.Connected; } }
	public static bool connectedAndReady
	{
		get
		{
			ClientState s = connectionStateDetailed;
			return connected && s != ClientState.Joining && s != ClientState.Leaving;
		}
	}
	public static bool inRoom { get { return connectionStateDetailed == ClientState.Joined; } }
	public static bool insideLobby { get { return !isOfflineMode && networkingPeer.State == ClientState.JoinedLobby; } }
	public static Room room { get { return networkingPeer.CurrentRoom; } }
	public static PhotonPlayer player { get { return networkingPeer.LocalPlayer; } }
	public static PhotonPlayer[] playerList { get { return room != null ? new[] { player } : new PhotonPlayer[0]; } }
	public static PhotonPlayer masterClient { get { return isOfflineMode ? player : room == null ? null : PhotonPlayer.Find(room.masterClientId); } }
	public static bool isMasterClient { get { return isOfflineMode || (room != null && room.masterClientId == player.ID); } }
	public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
	/// <summary>
	/// This is the game's Time.time, not the server clock that PUN reports while connected.
	/// </summary>
	public static double time { get { return isOfflineMode || connected ? Time.time : 0.0; } }

	public static int countOfRooms { get { return networkingPeer.Rooms.Count; } }
	public static int countOfPlayersInRooms
	{
		get
		{
			int n = 0;
			foreach (Room r in networkingPeer.Rooms.Values) n += r.PlayerCount;
			return n;
		}
	}
	public static int countOfPlayers { get { return countOfPlayersInRooms + (!isOfflineMode && connected && room == null ? 1 : 0); } }

	public static int sendRate
	{
		get { return sendRateField; }
		set { sendRateField = value; if (value < sendRateOnSerializeField) sendRateOnSerializeField = value; }
	}
	public static int sendRateOnSerialize
	{
		get { return sendRateOnSerializeField; }
		set
		{
			if (value > sendRateField) { Debug.LogError("sendRateOnSerialize can not exceed sendRate."); value = sendRateField; }
			sendRateOnSerializeField = value;
		}
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (isOfflineMode) { Debug.LogWarning("ConnectUsingSettings() disabled the offline mode."); offlineMode = false; }
		return networkingPeer.Connect(gameVersion);
	}
	public static bool Reconnect()
	{
		if (networkingPeer.AppVersion == null) { Debug.LogWarning("Reconnect() failed: never connected before."); return false; }
		return networkingPeer.Connect(networkingPeer.AppVersion);
	}
	public static void Disconnect()
	{
		bool wasOffline = isOfflineMode;
		isOfflineMode = false;
		networkingPeer.Disconnect(wasOffline);
	}
	public static bool JoinLobby() { return networkingPeer.JoinLobby(); }
	/// <summary>
	/// typedLobby is ignored, since this stub keeps one room list; PUN files the room under that
	/// lobby.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null) { return networkingPeer.CreateRoom(roomName, roomOptions, expectedUsers); }
	public static bool JoinRoom(string roomName) { return networkingPeer.JoinRoom(roomName); }
	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null) { return networkingPeer.JoinOrCreateRoom(roomName, roomOptions, expectedUsers); }
	public static bool JoinRandomRoom() { return networkingPeer.JoinRandomRoom(null, 0, MatchmakingMode.FillRoom); }
	/// <summary>
	/// typedLobby, sqlLobbyFilter and expectedUsers are ignored here; PUN sends them to the server
	/// to filter the match.
	/// </summary>
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
	{
		return networkingPeer.JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers, matchingType);
	}
	/// <summary>
	/// becomeInactive is ignored; PUN passes it on so that the player can stay in the room as
	/// inactive.
	/// </summary>
	public static bool LeaveRoom(bool becomeInactive = true) { return networkingPeer.LeaveRoom(); }
	public static RoomInfo[] GetRoomList() { return networkingPeer.GetRoomList(); }
	/// <summary>
	/// Always 0 here; PUN returns the measured round-trip time to the server in milliseconds.
	/// </summary>
	public static int GetPing() { return 0; }
	/// <summary>
	/// Does nothing here; PUN sends its queued outgoing commands at once.
	/// </summary>
	public static void SendOutgoingCommands() { }

	/// <summary>
	/// group is ignored in these overloads; PUN uses it as the interest group of the new object's
	/// views.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) { return Instantiate(prefabName, position, rotation, group, null); }
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data) { return networkingPeer.DoInstantiate(prefabName, position, rotation, data, false); }
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data) { return networkingPeer.DoInstantiate(prefabName, position, rotation, data, true); }
	public static void Destroy(GameObject targetGo) { networkingPeer.Destroy(targetGo); }
	public static void DestroyAll() { networkingPeer.DestroyAll(); }
	public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
	{
		if (targetPlayer == null) Debug.LogError("DestroyPlayerObjects() failed: player is null.");
		else networkingPeer.DestroyPlayerObjects(targetPlayer.ID);
	}
	// Buffered RPCs are kept by the server only for players who join later; one local client has none to remove.
	public static void RemoveRPCs(PhotonView targetPhotonView)
	{
		if (inRoom && !targetPhotonView.isMine) Debug.LogError("Can't remove RPCs of a view that's not yours: " + targetPhotonView);
	}
	public static int AllocateViewID() { return networkingPeer.AllocateViewID(player.ID); }
	/// <summary>
	/// sendReliable is ignored here; PUN uses it to choose between reliable and unreliable sending.
	/// </summary>
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options) { return networkingPeer.RaiseEvent(eventCode, eventContent, options); }

	public static void LoadLevel(int levelNumber) { PauseForLevel(levelNumber); SceneManager.LoadScene(levelNumber); }
	public static void LoadLevel(string levelName) { PauseForLevel(levelName); SceneManager.LoadScene(levelName); }
	static void PauseForLevel(object level)
	{
		if (automaticallySyncScene && isMasterClient && room != null) room.SetCustomProperties(new Hashtable { { "curScn", level } });
		isMessageQueueRunning = false;
		SceneManager.sceneLoaded += LevelLoaded;
	}
	static void LevelLoaded(Scene scene, LoadSceneMode mode)
	{
		SceneManager.sceneLoaded -= LevelLoaded;
		isMessageQueueRunning = true;
	}
}
