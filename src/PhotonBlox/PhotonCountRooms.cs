/*
 * Exposes PhotonNetwork.countOfRooms as an integer value and passes param back unchanged.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Network", "Count of Rooms", BlockType.Value, ReturnValueType = typeof(Int_Value), ShowName = "Count of Rooms", ReturnValueString = "Return Int", Description = "The count of rooms currently in use (available on MasterServer in 5sec intervals).")]
	public class PhotonCountRooms : Int_Value
	{

		public override BlockReturn Run(BlockReturn param)
		{
			// No connection check is made; the value PhotonNetwork currently holds is returned.
			value = PhotonNetwork.countOfRooms;
			
			return param;
		}        
	}
}
