/*
 * A plyBlox condition reporting whether this client is the master client.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Network", "Is Master Client", BlockType.Condition, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "Is Master Client", ReturnValueString = "Return Boolean", Description = "Are we the master client?")]
	public class PhotonIsMasterClient : plyBloxKit.Bool_Value {


		public override BlockReturn Run (BlockReturn param)
		{

			// Offline, disconnected or outside a room, the client counts as master: value is true
			// and BlockReturn.True is returned in place of param.
			if (PhotonNetwork.offlineMode || PhotonNetwork.connectionState == ConnectionState.Disconnected || !PhotonNetwork.inRoom) {
				value = true;
				return BlockReturn.True;
			}

			value = PhotonNetwork.isMasterClient;

			return param;
		}
					
	}
		
}
