/*
 * A plyBlox condition that copies PhotonNetwork.connected into its boolean value on each run and
 * returns the incoming param, so it adds no checks of its own.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Network", "Is Connected", BlockType.Condition, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "Photon Is Connected", ReturnValueString = "Return Boolean", Description = "False until you connected to Photon initially. True in offline mode, while connected to any server and even while switching servers.")]
	public class PhotonIsConnected : plyBloxKit.Bool_Value {


		public override BlockReturn Run (BlockReturn param)
		{


			value = PhotonNetwork.connected;

			return param;
		}
					
	}
		
}
