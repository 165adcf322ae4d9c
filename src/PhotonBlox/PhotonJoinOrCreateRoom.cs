/*
 * Joins the named room, or has Photon create it with options built from the block's fields, but
 * only while the client reports connectedAndReady; otherwise Run just returns OK. Custom room
 * properties are read from the local variable that roomHash names. Lobby property keys and
 * expected user ids are read from plyBlox lists and converted item by item to strings. An
 * OnJoiningRoom message with the requested name is sent through PhotonEventHandler only when
 * Photon accepts the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using plyBloxKit;
using UnityEngine;
using ExitGames.Client.Photon;

namespace PhotonBlox
{
	[plyBlock("Photon","Photon Network", "Join or Create Room", BlockType.Action, ShowName="Photon Join or Create Room", Order=50, Description="Lets you either join a named room or create it on the fly - you don't have to know if someone created the room already.")]
	public class PhotonJoinOrCreateRoom : plyBlock 
	{
		[plyBlockField("with Name", ShowName=true, ShowValue=true, DefaultObject=typeof(String_Value), EmptyValueName="-null-", Description="Unique name of the room to create. Pass null or '' to make the server generate a name.")]
		public String_Value name;

		[plyBlockField("Visible", ShowName=false, ShowValue=false, EmptyValueName="true", CustomValueStyle="plyBlox_BoldLabel", Description="Defines if this room is listed in the lobby. If not, it also is not joined randomly.")]
		public bool visible = true;

		[plyBlockField("Open", ShowName=false, ShowValue=false, EmptyValueName="true", CustomValueStyle="plyBlox_BoldLabel", Description="Defines if this room can be joined at all.")]
		public bool open = true;

		[plyBlockField("Max Players", ShowName=true, ShowValue=true, EmptyValueName="0", Description="Max number of players that can be in the room at any time. 0 means 'no limit'.")]
		public Int_Value max;
		[plyBlockField("Player TTL", ShowName=true, ShowValue=true, EmptyValueName="none", Description="Time To Live (TTL) for an 'actor' in a room. If a client disconnects, this actor is inactive first and removed after this timeout. In milliseconds.")]
		public Int_Value ttl;

		[plyBlockField("Publish User Id", ShowName=false, ShowValue=false, EmptyValueName="true", CustomValueStyle="plyBlox_BoldLabel", Description="Defines if the UserIds of players get 'published' in the room. Useful for FindFriends, if players want to play another game together.")]
		public bool publish;

		[plyBlockField("Clean Up Cache", ShowName=false, ShowValue=false, EmptyValueName="true", CustomValueStyle="plyBlox_BoldLabel", Description="Removes a user's events and properties from the room when a user leaves.")]
		public bool cleanUp = true;

		[plyBlockField("Room Properties", ShowName=true, ShowValue=true, EmptyValueName="-null-", SubName="Hashtable", Description="The room's custom properties to set. Use string keys!")]
		public String_Value roomHash;

		[plyBlockField("Lobby Properties", ShowName=true, ShowValue=true, EmptyValueName="-null-", SubName="List<string>", Description="Defines the custom room properties that get listed in the lobby. Strings only.")]
		public String_Value lobbyHash;

		[plyBlockField("Expected Users", ShowName=true, ShowValue=true, EmptyValueName="-null-", SubName="List<string>", Description="Optional list of users (by UserId) who are expected to join this game and who you want to block a slot for. Strings only.")]
		public String_Value usersList;

		public PhotonJoinOrCreateRoom() : base() {}
		
		public override void Created () 
		{
			// Every value field is null-checked in Run, so the block is valid with none set.
			blockIsValid = true;
		}

		public override BlockReturn Run (BlockReturn param)
		{
			if (PhotonNetwork.connectedAndReady == true) 
			{
				// No name field means a null name, and no max field means 0.
				string tmpName = name == null ? null : name.RunAndGetString ();
				int tmpMax = max == null ? 0 : max.RunAndGetInt ();

				// roomHash names a variable; any value that is not an ExitGames Hashtable becomes
				// null through the as-cast, and no custom properties are set.
				ExitGames.Client.Photon.Hashtable tmpRoomHash = roomHash == null ? null : owningBlox.GetLocalVarValue (roomHash.RunAndGetString ()) as ExitGames.Client.Photon.Hashtable;
				List<object> tmpLobbyHash = lobbyHash == null ? null : owningBlox.GetList (lobbyHash.RunAndGetString ());
				List<object> tmpUsersList = usersList == null ? null : owningBlox.GetList (usersList.RunAndGetString ());

				RoomOptions options = new RoomOptions ();
				options.CleanupCacheOnLeave = cleanUp;
				options.IsOpen = open;
				options.IsVisible = visible;
				// Without a TTL field, PlayerTtl keeps the RoomOptions default.
				if (ttl != null)
					options.PlayerTtl = ttl.RunAndGetInt ();
				options.PublishUserId = publish;
				// Only the low byte survives the cast, so 300 becomes 44.
				options.MaxPlayers = (byte)tmpMax;
				if (tmpRoomHash != null) 
				{
					options.CustomRoomProperties = tmpRoomHash;
				}
				if (tmpLobbyHash != null) 
				{
					// ToString turns each item into a key, so the int 7 becomes "7".
					options.CustomRoomPropertiesForLobby = tmpLobbyHash.ConvertAll<string> (delegate(object obj) {
						return obj.ToString ();
					}).ToArray ();
				}
				if (PhotonNetwork.logLevel >= PhotonLogLevel.Informational)
					Debug.Log ("JoinOrCreateRoom Props " + options.CustomRoomProperties.ToStringFull ());
				bool operationResult = false;	
				// Expected user ids, when a list is named, go through the overload that takes them
				// as a string array; otherwise the shorter overload is used. Both use the default
				// lobby.
				if (tmpUsersList != null)
					operationResult = PhotonNetwork.JoinOrCreateRoom (tmpName, options, TypedLobby.Default, tmpUsersList.ConvertAll<string> (delegate(object obj) {
						return obj.ToString ();
					}).ToArray ());
				else
					operationResult = PhotonNetwork.JoinOrCreateRoom (tmpName, options, TypedLobby.Default);

				// A false return sends no message, and Run still returns OK.
				if (operationResult) 
				{
					PhotonEventHandler.SendMonoMessage ("OnJoiningRoom", new object[] { tmpName });
				}
			}
			return BlockReturn.OK;
		}
	}
}
