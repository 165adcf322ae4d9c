/*
 * A plyBlox value block that checks whether the current room's custom properties contain a key
 * taken from a String block.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {

	[plyBlock ("Photon", "Room", "Has Property", BlockType.Value, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "Room has", ReturnValueString = "Return Bool", Description = "Returns true if the room contains this property.")]
	public class PhotonRoomHasProperty : plyBloxKit.Bool_Value {

		[plyBlockField ("property", ShowName = true, ShowValue = true,CustomValueStyle = "plyBlox_BoldLabel", DefaultObject = typeof(String_Value), EmptyValueName="-null-", Description = "The property name to get.")]
		public String_Value prop;

		public override BlockReturn Run (BlockReturn param)
		{

			// A missing property block gives an empty key, which is rejected below.
			string key = prop == null ? string.Empty : prop.RunAndGetString();


			// Outside a room the block returns without setting value, so value keeps its result
			// from the previous run and no key check happens.
			if (!PhotonNetwork.inRoom) {
				return param;
			}
			

			if (string.IsNullOrEmpty (key)) {
				Debug.LogError ("The property is null or empty");
				return BlockReturn.Error;
			}
				
			// No room or a null property table counts as false.
			value = PhotonNetwork.room == null || PhotonNetwork.room.CustomProperties == null ? false : PhotonNetwork.room.CustomProperties.ContainsKey (key);

			return param;
		}
					
	}
		
}
