/*
 * A plyBlox condition that reads PhotonNetwork.connectedAndReady each time it runs, a stricter
 * test than plain connected, and hands back the param it was given.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Network", "Is Connected And Ready", BlockType.Condition, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "Photon Is Connected And Ready", ReturnValueString = "Return Boolean", Description = "A refined version of connected which is true only if your connection to the server is ready to accept operations like join, leave, etc.")]
	public class PhotonIsConnectedAndReady : plyBloxKit.Bool_Value {
		

		public override BlockReturn Run (BlockReturn param)
		{


			value = PhotonNetwork.connectedAndReady;

			return param;
		}
					
	}
		
}
