/*
 * A plyBlox value block exposing PhotonNetwork.room, read fresh on every call.
 */
using UnityEngine;
using plyBloxKit;
using ExitGames.Client.Photon;

namespace PhotonBlox {
	[plyBlock ("Photon", "Room", "Room", BlockType.Value, ReturnValueType = typeof(PhotonRoom_Value), ShowName = "Current Room", ReturnValueString = "Return SystemObject", Description = "Get the room we're currently in. Null if we aren't in any room.")]
	public class PhotonRoom_Value : plyBloxKit.SystemObject_Value {


		public override void Created ()
		{
			// Marked valid unconditionally, as the block has no inputs to check.
			blockIsValid = true;
		}

		/// <summary>
		/// Returns the room directly, without running Run or updating value.
		/// </summary>
		public override object RunAndGetValue ()
		{
			return PhotonNetwork.room;
		}

		public Room RunAndGetValueRoom ()
		{
			return (PhotonNetwork.room);
		}
			
		public override BlockReturn Run (BlockReturn param)
		{
			value = PhotonNetwork.room;
			return param;
		}



	}
		
}
