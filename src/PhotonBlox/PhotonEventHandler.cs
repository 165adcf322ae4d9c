/*
 * Bridges Photon messages to plyBlox events. AddEvent groups the registered events by unique
 * ident, StateChanged empties the groups and CheckEvents enables the component only while some
 * exist. Each message method, reached by Unity's SendMessage from PUN or from SendMonoMessage,
 * looks up its ident and runs that group with named arguments. The room list and instantiate
 * callbacks also gather data first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	/// <summary>
	/// Handler of the Photon callback events (Events.cs, PhotonEvents.cs). PUN sends its callbacks
	/// as MonoBehaviour messages; each one runs the events of the matching ident with the
	/// temporary variables their descriptions name.
	/// </summary>
	[AddComponentMenu("")]
	public class PhotonEventHandler : plyEventHandler
	{
		/// <summary>
		/// Keyed by uniqueIdent; a message method's string must equal that ident exactly, and
		/// several events with one ident all run in the same call.
		/// </summary>
		private Dictionary<string, List<plyEvent>> events = new Dictionary<string, List<plyEvent>>();

		/// <summary>
		/// Sends a message as PUN does: to the SendMonoMessageTargets when set, otherwise to every
		/// object with an active MonoBehaviour. A single argument is passed on by itself.
		/// </summary>
		public static void SendMonoMessage(string method, object[] args)
		{
			// The configured target list comes first; without one, every object with any
			// MonoBehaviour gets the message once, because Distinct removes objects that hold
			// several behaviours.
			IEnumerable<GameObject> targets = PhotonNetwork.SendMonoMessageTargets;
			if (targets == null) targets = FindObjectsOfType<MonoBehaviour>().Select(m => m.gameObject).Distinct();
			// Example: args holding one room name pass that string alone, matching a method with
			// one string parameter; null stays null, and two or more args go as the whole array.
			object arg = args != null && args.Length == 1 ? args[0] : args;
			// ToArray takes a snapshot, so receivers that create or destroy objects don't disturb
			// the loop; the null check skips objects destroyed meanwhile.
			foreach (GameObject go in targets.ToArray())
				if (go != null) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		}

		public override void StateChanged()
		{
			events.Clear();
		}

		public override void AddEvent(plyEvent e)
		{
			if (!events.ContainsKey(e.uniqueIdent)) events.Add(e.uniqueIdent, new List<plyEvent>());
			events[e.uniqueIdent].Add(e);
		}

		public override void CheckEvents()
		{
			enabled = events.Count > 0;
		}

		private void Run(string ident, params plyEventArg[] args)
		{
			List<plyEvent> list;
			// An ident with no registered events is skipped quietly, so callbacks no blox uses
			// cost only a lookup.
			if (events.TryGetValue(ident, out list)) RunEvents(list, args);
		}

		private void RunFailed(string ident, object[] codeAndMsg)
		{
			// Expects the code at index 0 and the message at index 1; an array shorter than two
			// throws.
			Run(ident, new plyEventArg("code", codeAndMsg[0]), new plyEventArg("message", codeAndMsg[1]));
		}

		// Messages sent by the Photon blocks through SendMonoMessage.
		void OnJoiningRandomRoom() { Run("On Joining Random Room"); }
		void OnCreatingRoom(string roomName) { Run("On Creating Room", new plyEventArg("roomName", roomName)); }
		void OnJoiningRoom(string roomName) { Run("On Joining Room", new plyEventArg("roomName", roomName)); }
		void OnConnectingToPhoton() { Run("On Connecting To Photon"); }
		void OnConnectedToPhoton() { Run("On Connected To Photon"); }

		// PUN callbacks.
		void OnLeftRoom() { Run("On Left Room"); }
		void OnMasterClientSwitched(PhotonPlayer newMasterClient) { Run("On Master Client Switched"); }
		void OnPhotonCreateRoomFailed(object[] codeAndMsg) { RunFailed("On Photon Create Room Failed", codeAndMsg); }
		void OnPhotonJoinRoomFailed(object[] codeAndMsg) { RunFailed("On Photon Join Room Failed", codeAndMsg); }
		void OnPhotonRandomJoinFailed(object[] codeAndMsg) { RunFailed("On Photon Random Join Failed", codeAndMsg); }
		void OnCreatedRoom() { Run("On Created Room"); }
		void OnJoinedLobby() { Run("On Joined Lobby"); }
		void OnLeftLobby() { Run("On Left Lobby"); }
		void OnFailedToConnectToPhoton(object cause) { Run("On Failed To Connect To Photon", new plyEventArg("cause", cause)); }
		void OnConnectionFail(object cause) { Run("On Connection Fail", new plyEventArg("cause", cause)); }
		void OnDisconnectedFromPhoton() { Run("On Disconnected From Photon"); }
		void OnJoinedRoom() { Run("On Joined Room"); }
		void OnPhotonPlayerConnected(PhotonPlayer player) { Run("On Photon Player Connected", new plyEventArg("player", player)); }
		void OnPhotonPlayerDisconnected(PhotonPlayer player) { Run("On Photon Player Disconnected", new plyEventArg("player", player)); }
		void OnConnectedToMaster() { Run("On Connected To Master"); }
		void OnPhotonMaxCccuReached() { Run("On Photon Max Ccu Reached"); }
		void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable properties) { Run("On Photon Custom Room Properties Changed", new plyEventArg("properties", properties)); }
		void OnPhotonPlayerPropertiesChanged(object[] playerAndProps) { Run("On Photon Player Properties Changed", new plyEventArg("player", playerAndProps[0]), new plyEventArg("props", playerAndProps[1])); }
		void OnUpdatedFriendList() { Run("On Updated Friend List"); }
		void OnCustomAuthenticationFailed(string debugMessage) { Run("On Custom Authentication Failed", new plyEventArg("debugMessage", debugMessage)); }
		void OnCustomAuthenticationResponse(Dictionary<string, object> data) { Run("On Custom Authentication Response", new plyEventArg("data", data)); }
		void OnWebRpcResponse(object response) { Run("On Web Rpc Response"); }
		void OnOwnershipRequest(object[] viewAndPlayer) { Run("On Ownership Request", new plyEventArg("view", viewAndPlayer[0]), new plyEventArg("requestingPlayer", viewAndPlayer[1])); }
		void OnLobbyStatisticsUpdate() { Run("On Lobby Statistics Update"); }
		void OnPhotonPlayerActivityChanged(PhotonPlayer player) { Run("On Photon Player Activity Changed", new plyEventArg("player", player)); }
		/// <summary>
		/// Index 0, the view, is not passed on; only the new owner at 1 and the old owner at 2
		/// become variables.
		/// </summary>
		void OnOwnershipTransfered(object[] viewAndPlayers) { Run("On Ownership Transfered", new plyEventArg("newOwner", viewAndPlayers[1]), new plyEventArg("oldOwner", viewAndPlayers[2])); }

		/// <summary>
		/// Refills the blox list "RoomList" with the current rooms and passes their count.
		/// </summary>
		void OnReceivedRoomListUpdate()
		{
			RoomInfo[] rooms = PhotonNetwork.GetRoomList();
			// RoomList is filled before the event runs, so blox can read it at once; no rooms
			// still runs the event, with countOfRooms 0.
			bloxObject.CreateList("RoomList");
			foreach (RoomInfo room in rooms) bloxObject.AddToList("RoomList", room);
			Run("On Received Room List Update", new plyEventArg("countOfRooms", rooms.Length));
		}

		/// <summary>
		/// Passes this object's view (PUN leaves info.photonView null here), the sender, time and
		/// each instantiation datum as data1, data2, ...
		/// </summary>
		void OnPhotonInstantiate(PhotonMessageInfo info)
		{
			// The view comes from this object; when it has none, data stays null and only view,
			// sender and timeStamp are set.
			PhotonView view = PhotonView.Get(this);
			List<plyEventArg> args = new List<plyEventArg> { new plyEventArg("view", view), new plyEventArg("sender", info.sender), new plyEventArg("timeStamp", info.timestamp) };
			object[] data = view != null ? view.instantiationData : null;
			// Example: instantiation data {5, "red"} adds data1 = 5 and data2 = "red"; the
			// numbering starts at 1.
			for (int i = 0; data != null && i < data.Length; i++) args.Add(new plyEventArg("data" + (i + 1), data[i]));
			Run("On Photon Instantiate", args.ToArray());
		}
	}
}
