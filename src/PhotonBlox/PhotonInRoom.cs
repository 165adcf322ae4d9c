/*
 * A plyBlox condition that outputs PhotonNetwork.inRoom, which is true while this client is inside
 * a room, and passes the incoming param through without touching any state.
 */
using UnityEngine;
using plyBloxKit;
using ExitGames.Client.Photon;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Network", "In Room", BlockType.Condition, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "In Room", ReturnValueString = "Return Boolean", Description = "Is true while being in a room (connectionStateDetailed == PeerState.Joined).")]
	public class PhotonInRoom : plyBloxKit.Bool_Value {


		public override BlockReturn Run (BlockReturn param)
		{


			value = PhotonNetwork.inRoom;

			return param;
		}
					
	}
		
}
