/*
 * Yields the name of the current Photon room as a string value.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Room", "Room Name", BlockType.Value, ReturnValueType = typeof(String_Value), ShowName = "Room Name", ReturnValueString = "Return SystemObject", Description = "Get the room we're currently in. Null if we aren't in any room.")]
	public class PhotonCurrentRoomObject : String_Value
	{

		public override BlockReturn Run(BlockReturn param)
		{
			// When not in a room, value becomes null rather than an empty string, so callers
			// should test for null.
			value = PhotonNetwork.room == null ? null : PhotonNetwork.room.Name;
			
			return param;
		}        
	}
}
