/*
 * Exposes PhotonNetwork.countOfPlayersInRooms, a count across all rooms, as an integer value.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Network", "Count of Players in Rooms", BlockType.Value, ReturnValueType = typeof(Int_Value), ShowName = "Players in Rooms", ReturnValueString = "Return Int", Description = "Count of users currently playing your app in some room (sent every 5sec by Master Server). Use playerList.Count to get the count of players in the room you're in!")]
	public class PhotonCountPlayersInRooms : Int_Value
	{

		public override BlockReturn Run(BlockReturn param)
		{
			// For the room this client is in, PhotonCountOfPlayersInRoom reads room.PlayerCount
			// instead.
			value = PhotonNetwork.countOfPlayersInRooms;
			
			return param;
		}        
	}
}
