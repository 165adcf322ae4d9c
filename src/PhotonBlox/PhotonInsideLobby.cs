/*
 * A plyBlox condition whose result is PhotonNetwork.insideLobby; it takes no inputs, keeps no
 * state and returns the incoming param unchanged.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Network", "Inside Lobby", BlockType.Condition, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "Photon is inside Lobby", ReturnValueString = "Return Boolean", Description = "True while this client is in the lobby.")]
	public class PhotonInsideLobby : plyBloxKit.Bool_Value {


		public override BlockReturn Run (BlockReturn param)
		{


			value = PhotonNetwork.insideLobby;

			return param;
		}
					
	}
		
}
