/*
 * Reads a custom property of the current Photon room by name, falling back to an optional default
 * block when the room has no such property.
 */
using UnityEngine;
using System;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Room", "Get Property", BlockType.Value, ReturnValueType = typeof(SystemObject_Value), ShowName = "Get room", ReturnValueString = "Return Object", Description = "Returns the specified property from Room Custom Properties.")]
	public class PhotonGetRoomProperty : SystemObject_Value 
	{
		[plyBlockField("property", ShowName = true, ShowValue = true, CustomValueStyle="plyBlox_BoldLabel", DefaultObject = typeof(String_Value), ShowAfterField="from room", EmptyValueName = "-null-", Description = "The property name to get.")]
		public String_Value key;

		[plyBlockField("default", ShowName = true, ShowValue = true, EmptyValueName = "-null-", Description = "The fallback/default property value.")]
		public plyValue_Block propValue;

		PhotonView pv;

		#region Run
		public override BlockReturn Run(BlockReturn param)
		{
			if (key == null)
			{
				Debug.LogError("A room property must be defined.");
				return BlockReturn.Error;
			}

			// pass to unparse data.
			string _key = key.RunAndGetString();

			if (string.IsNullOrEmpty(_key))
			{
				Debug.LogError("The property is null or empty");
				return BlockReturn.Error;
			}

			// TryGetValue writes straight into the block's value field, so a hit needs no further
			// assignment.
			if (PhotonNetwork.room.CustomProperties.TryGetValue(_key, out value))
			{
				return BlockReturn.OK;
			}
			else if (propValue != null)
			{
				// The default block is evaluated again on every miss, not cached. With no default
				// set, the block returns Stop rather than Error.
				value = propValue.RunAndGetValue();
				return BlockReturn.OK;
			}

			// property has no value and no default defined

			return BlockReturn.Stop;
		}
		#endregion
	}
}
