// Stand-in for Photon PUN 1.8x data types: players, rooms, options, enums, PhotonStream, PhotonMessageInfo, PunRPC.
using System;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum PhotonLogLevel { ErrorsOnly, Informational, Full }
public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }
public enum ClientState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected }
public enum ReceiverGroup : byte { Others = 0, All = 1, MasterClient = 2 }
public enum EventCaching : byte { DoNotCache = 0, AddToRoomCache = 4, AddToRoomCacheGlobal = 5, RemoveFromRoomCache = 6, RemoveFromRoomCacheForActorsLeft = 7 }
public enum MatchmakingMode : byte { FillRoom = 0, SerialMatching = 1, RandomMatching = 2 }
public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }
public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }
public enum OwnershipOption { Fixed, Takeover, Request }
public enum PhotonNetworkingMessage
{
	OnConnectedToPhoton, OnLeftRoom, OnPhotonCreateRoomFailed, OnPhotonJoinRoomFailed, OnCreatedRoom, OnJoinedLobby,
	OnDisconnectedFromPhoton, OnReceivedRoomListUpdate, OnJoinedRoom, OnPhotonRandomJoinFailed, OnConnectedToMaster,
	OnPhotonSerializeView, OnPhotonInstantiate, OnPhotonCustomRoomPropertiesChanged, OnPhotonPlayerPropertiesChanged,
	OnOwnershipRequest, OnOwnershipTransfered
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public interface IPunObservable { void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info); }

public struct PhotonMessageInfo
{
	readonly int timeInt;
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;
	public PhotonMessageInfo(PhotonPlayer player, int timestamp, PhotonView view) { sender = player; timeInt = timestamp; photonView = view; }
	public double timestamp { get { return (uint)timeInt / 1000.0; } }
	public override string ToString() { return string.Format("[PhotonMessageInfo: Sender='{1}' Senttime={0}]", timestamp, sender); }
}

public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	int pos;
	public PhotonStream(bool write, object[] incomingData) { this.write = write; data = incomingData == null ? new List<object>() : new List<object>(incomingData); }
	public bool isWriting { get { return write; } }
	public bool isReading { get { return !write; } }
	public int Count { get { return data.Count; } }
	public void SendNext(object obj) { if (!write) Debug.LogError("Cannot write to a reading stream."); else data.Add(obj); }
	public object ReceiveNext()
	{
		if (write) { Debug.LogError("Cannot read a writing stream."); return null; }
		return data[pos++];
	}
	public object[] ToArray() { return data.ToArray(); }
}

public class PhotonPlayer
{
	int actorID;
	string nameField = "";
	public readonly bool IsLocal;
	public object TagObject;
	public Hashtable CustomProperties { get; private set; }
	public PhotonPlayer(bool isLocal, int actorID, string name) { IsLocal = isLocal; this.actorID = actorID; nameField = name; CustomProperties = new Hashtable(); }
	public int ID { get { return actorID; } }
	public void ChangeLocalID(int id) { actorID = id; }
	public string NickName
	{
		get { return nameField; }
		set
		{
			if (!IsLocal) { Debug.LogError("Cannot change the name of a remote player."); return; }
			// An empty name passes this check and is stored, whereas PUN ignores an empty name
			// just as it does null.
			if (value == null || value == nameField) return;
			nameField = value;
			if (PhotonNetwork.inRoom) PhotonNetwork.networkingPeer.PlayerPropertiesChanged(this, new Hashtable { { (byte)255, value } });
		}
	}
	public bool IsMasterClient { get { return PhotonNetwork.masterClient == this; } }
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet == null) return;
		if (!Room.Matches(CustomProperties, expectedValues)) return;
		Hashtable set = Room.Merge(CustomProperties, propertiesToSet);
		if (PhotonNetwork.inRoom) PhotonNetwork.networkingPeer.PlayerPropertiesChanged(this, set);
	}
	public static PhotonPlayer Find(int ID)
	{
		foreach (PhotonPlayer p in PhotonNetwork.playerList) if (p.ID == ID) return p;
		return null;
	}
	public override string ToString() { return string.Format("#{0:00} '{1}'", ID, NickName); }
}

public class RoomInfo
{
	public string Name { get; protected set; }
	public int PlayerCount { get; set; }
	public int MaxPlayers { get; set; }
	public bool IsOpen { get; set; }
	public bool IsVisible { get; set; }
	public Hashtable CustomProperties { get; protected set; }
	public RoomInfo(string name, Hashtable properties) { Name = name; CustomProperties = properties ?? new Hashtable(); IsOpen = IsVisible = true; }
	public override string ToString() { return string.Format("Room: '{0}' {1},{2} {4}/{3} players.", Name, IsVisible ? "visible" : "hidden", IsOpen ? "open" : "closed", MaxPlayers, PlayerCount); }
}

// One object serves as the server's room and the client's PhotonNetwork.room (one process, one client).
public class Room : RoomInfo
{
	public string[] PropertiesListedInLobby = new string[0];
	public string[] ExpectedUsers;
	public int PlayerTtl;
	public int masterClientId;
	public int actorCounter;
	public Room(string roomName, RoomOptions options) : base(roomName, null)
	{
		options = options ?? new RoomOptions();
		IsOpen = options.IsOpen;
		IsVisible = options.IsVisible;
		MaxPlayers = options.MaxPlayers;
		PlayerTtl = options.PlayerTtl;
		if (options.CustomRoomPropertiesForLobby != null) PropertiesListedInLobby = options.CustomRoomPropertiesForLobby;
		Merge(CustomProperties, options.CustomRoomProperties);
	}
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet == null) return;
		if (!Matches(CustomProperties, expectedValues)) { Debug.LogWarning("SetCustomProperties: expected values do not match."); return; }
		Hashtable set = Merge(CustomProperties, propertiesToSet);
		if (PhotonNetwork.room == this) PhotonNetwork.networkingPeer.Enqueue(() => NetworkingPeer.SendMonoMessage(PhotonNetworkingMessage.OnPhotonCustomRoomPropertiesChanged, set));
	}
	// The lobby's view of the room: counts, flags and only the properties listed in the lobby.
	public RoomInfo ToLobbyInfo()
	{
		var props = new Hashtable();
		foreach (string key in PropertiesListedInLobby) if (CustomProperties.ContainsKey(key)) props[key] = CustomProperties[key];
		return new RoomInfo(Name, props) { PlayerCount = PlayerCount, MaxPlayers = MaxPlayers, IsOpen = IsOpen, IsVisible = IsVisible };
	}
	// Copies the string-keyed entries into target (a null value removes the key); returns the copy that was applied.
	public static Hashtable Merge(Hashtable target, Hashtable source)
	{
		var set = new Hashtable();
		if (source == null) return set;
		foreach (object key in new List<object>(source.Keys))
		{
			if (!(key is string)) continue;
			object v = source[key];
			set[key] = v;
			if (v == null) target.Remove(key); else target[key] = v;
		}
		return set;
	}
	public static bool Matches(Hashtable props, Hashtable expected)
	{
		if (expected != null) foreach (object key in expected.Keys) if (!Equals(props[key], expected[key])) return false;
		return true;
	}
}

public class RoomOptions
{
	public bool IsVisible = true;
	public bool IsOpen = true;
	public byte MaxPlayers;
	public int PlayerTtl;
	public bool CleanupCacheOnLeave = true;
	public bool PublishUserId;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class TypedLobby
{
	public string Name;
	public LobbyType Type;
	public static readonly TypedLobby Default = new TypedLobby();
	public TypedLobby() { Name = string.Empty; }
	public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }
}

public class RaiseEventOptions
{
	public static readonly RaiseEventOptions Default = new RaiseEventOptions();
	public EventCaching CachingOption;
	public int[] TargetActors;
	public ReceiverGroup Receivers;
	public bool ForwardToWebhook;
}

// Stand-in for PUN's PickupItem utility: picking up via RPC, then OnPickedUp(item) on this object.
public class PickupItem : Photon.MonoBehaviour
{
	public bool PickupOnTrigger = true;
	public bool PickupIsMine;
	public bool SentPickup;
	public void OnTriggerEnter(Collider other)
	{
		PhotonView pv = other.GetComponent<PhotonView>();
		if (PickupOnTrigger && pv != null && pv.isMine) Pickup();
	}
	public void Pickup()
	{
		if (SentPickup) return;
		SentPickup = true;
		photonView.RPC("PunPickup", PhotonTargets.AllViaServer);
	}
	[PunRPC]
	public void PunPickup(PhotonMessageInfo msgInfo)
	{
		if (msgInfo.sender.IsLocal) SentPickup = false;
		if (!gameObject.activeInHierarchy) return;
		PickupIsMine = msgInfo.sender.IsLocal;
		// PUN's PickupItem sends OnPickedUp to its OnPickedUpCall object and can respawn the item
		// after SecondsBeforeRespawn; this stub tells only its own object and leaves it inactive.
		gameObject.SendMessage("OnPickedUp", this, SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive(false);
	}
}
