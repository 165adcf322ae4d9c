/*
 * Gives the number of players in the current Photon room as an integer value.
 */
using UnityEngine;
using plyBloxKit;
using ExitGames.Client.Photon;


namespace PhotonBlox
{
	[plyBlock("Photon", "Room", "Player Count", BlockType.Value, ReturnValueType = typeof(Int_Value), ShowName = "Player Count", ReturnValueString = "Return Int", Description = "Count of players in this room.")]
	public class PhotonCountOfPlayersInRoom : Int_Value
	{

		public override BlockReturn Run(BlockReturn param)
		{
		    // Outside a room PhotonNetwork.room is null, so the count falls back to 0.
		    value = PhotonNetwork.room != null ? PhotonNetwork.room.PlayerCount : 0;
			
		    return param;
		}        
	}
}
