/*
 * Copies Photon's currently known rooms into the blox list named RoomList, one RoomInfo per entry
 * in GetRoomList order. It then sends OnReceivedRoomListUpdate to the owning GameObject, with no
 * receiver required. Run returns the incoming param rather than OK.
 */
using System;
using plyBloxKit;
using UnityEngine;
using ExitGames.Client.Photon;

namespace PhotonBlox
{
	[plyBlock("Photon","Photon Network", "Get Room List", BlockType.Action, ShowName="Get Room List", Description="Gets currently known rooms as RoomInfo array. This is available and updated while in a lobby (check insideLobby).")]
	public class PhotonGetRooms : plyBlock 
	{

		public PhotonGetRooms() : base() {}
		
		
		public override BlockReturn Run(BlockReturn param)
		{
			owningBlox.CreateList ("RoomList");
			RoomInfo[] infoList = PhotonNetwork.GetRoomList ();

			for (int i = 0, c = infoList.Length; i < c; i++)
				owningBlox.AddToList ("RoomList", infoList [i]);

			owningBlox.gameObject.SendMessage ("OnReceivedRoomListUpdate", SendMessageOptions.DontRequireReceiver);
			
			return param;
		}
	}
}
