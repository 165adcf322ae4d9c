/*
 * Builds Photon room options from the block's fields and asks Photon to create a room, but only
 * while the client reports connectedAndReady; otherwise Run does nothing and still returns OK.
 * Room properties come from a local variable named by the roomHash field. Lobby properties and
 * expected users come from plyBlox lists named by their fields, with each list item turned into a
 * string. When Photon accepts the request, an OnCreatingRoom message carrying the requested name
 * is sent through PhotonEventHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using plyBloxKit;
using UnityEngine;
using ExitGames.Client.Photon;

namespace PhotonBlox
{
	[plyBlock("Photon","Photon Network", "Create Room", BlockType.Action, ShowName="Photon Create Room", Order=50, Description="Creates a room but fails if this room is existing already. Can only be called on Master Server.")]
	public class PhotonCreateRoom : plyBlock 
	{
		[plyBlockField("with Name", ShowName=true, ShowValue=true, EmptyValueName="-null-", Description="Unique name of the room to create. Pass null or '' to make the server generate a name.")]
		public String_Value name;

		[plyBlockField("Visible", ShowName=false, ShowValue=false, CustomValueStyle="plyBlox_BoldLabel", EmptyValueName="true", Description="Defines if this room is listed in the lobby. If not, it also is not joined randomly.")]
		public bool visible = true;

		[plyBlockField("Open", ShowName=false, ShowValue=false, CustomValueStyle="plyBlox_BoldLabel", EmptyValueName="true", Description="Defines if this room can be joined at all.")]
		public bool open = true;

		[plyBlockField("Max Players", ShowName=true, ShowValue=true, EmptyValueName="0", Description="Max number of players that can be in the room at any time. 0 means 'no limit'.")]
		public Int_Value max;
		[plyBlockField("Player TTL", ShowName=true, ShowValue=true, EmptyValueName="none", Description="Time To Live (TTL) for an 'actor' in a room. If a client disconnects, this actor is inactive first and removed after this timeout. In milliseconds.")]
		public Int_Value ttl;

		[plyBlockField("Publish User Id", ShowName=false, ShowValue=false, EmptyValueName="true", CustomValueStyle="plyBlox_BoldLabel", Description="Defines if the UserIds of players get 'published' in the room. Useful for FindFriends, if players want to play another game together.")]
		public bool publish = false;

		[plyBlockField("Clean Up Cache", ShowName=false, ShowValue=false, CustomValueStyle="plyBlox_BoldLabel", EmptyValueName="true", Description="Removes a user's events and properties from the room when a user leaves.")]
		public bool cleanUp = true;

		[plyBlockField("Room Properties", ShowName=true, ShowValue=true, EmptyValueName="-null-", SubName="Data", Description="The room's custom properties to set. Use string keys!")]
		public String_Value roomHash;

		[plyBlockField("Lobby Properties", ShowName=true, ShowValue=true, EmptyValueName="-null-", SubName="List<string>", Description="Defines the custom room properties that get listed in the lobby. Strings only.")]
		public String_Value lobbyHash;

		[plyBlockField("Expected Users", ShowName=true, ShowValue=true, EmptyValueName="-null-", SubName="List<string>", Description="Optional list of users (by UserId) who are expected to join this game and who you want to block a slot for. Strings only.")]
		public String_Value usersList;

		public PhotonCreateRoom() : base() {}

		public override void Created () {

			// No field is required, because Run falls back to a default for each value field that
			// is null.
			blockIsValid = true;
		}	

		public override void Initialise () {
		}
		
		public override BlockReturn Run (BlockReturn param)
		{	
			if (PhotonNetwork.connectedAndReady == true) 
			{
				// A missing name field gives a null room name, and a missing max field gives 0.
				string tmpName = name == null ? null : name.RunAndGetString ();
				int tmpMax = max == null ? 0 : max.RunAndGetInt ();

				// The field holds the name of a variable, not the table itself. If that variable's
				// value is not an ExitGames Hashtable, the as-cast yields null and no custom room
				// properties are set.
				ExitGames.Client.Photon.Hashtable tmpRoomHash = roomHash == null ? null : owningBlox.GetLocalVarValue (roomHash.RunAndGetString ()) as ExitGames.Client.Photon.Hashtable;
				// The field names a plyBlox list whose items are turned into strings below.
				List<object> tmpLobbyHash = lobbyHash == null ? null : owningBlox.GetList (lobbyHash.RunAndGetString ());
				List<object> tmpUsersList = usersList == null ? null : owningBlox.GetList (usersList.RunAndGetString ());

				RoomOptions options = new RoomOptions ();
				options.CleanupCacheOnLeave = cleanUp;
				options.IsOpen = open;
				options.IsVisible = visible;
				// The cast keeps only the low byte, so a max of 300 becomes 44 and 256 becomes 0.
				options.MaxPlayers = (byte)tmpMax;
				// PlayerTtl keeps its RoomOptions default unless a TTL field is set.
				if (ttl != null)
					options.PlayerTtl = ttl.RunAndGetInt ();
				options.PublishUserId = publish;
				if (tmpRoomHash != null) 
				{
					options.CustomRoomProperties = tmpRoomHash;
				}
				if (tmpLobbyHash != null) 
				{
					// Each list item becomes its ToString text, so a list holding the int 5
					// contributes "5".
					options.CustomRoomPropertiesForLobby = tmpLobbyHash.ConvertAll<string> (delegate(object obj) {
						return obj.ToString ();
					}).ToArray ();
				}
				if (PhotonNetwork.logLevel >= PhotonLogLevel.Informational)
					Debug.Log ("CreateRoom Props " + options.CustomRoomProperties.ToStringFull ());
				bool operationResult = false;	
				// When an expected-users list is named, it is passed as a string array through the
				// overload that takes expected users. Both calls use the default lobby.
				if (tmpUsersList != null)
					operationResult = PhotonNetwork.CreateRoom (tmpName, options, TypedLobby.Default, tmpUsersList.ConvertAll<string> (delegate(object obj) {
						return obj.ToString ();
					}).ToArray ());
				else
					operationResult = PhotonNetwork.CreateRoom (tmpName, options, TypedLobby.Default);

				// The message goes out only when CreateRoom returns true; a false result sends
				// nothing, and Run still returns OK.
				if (operationResult) 
				{
					PhotonEventHandler.SendMonoMessage ("OnCreatingRoom", new object[] { tmpName });
				}
			}
			return BlockReturn.OK;
		}
	}
}
