/*
 * A plyBlox value block giving PhotonNetwork.time as a float; the double is narrowed to float,
 * which keeps about seven significant digits.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Network", "Network Time", BlockType.Value, ReturnValueType = typeof(plyBloxKit.Float_Value), ShowName = "Network Time", ReturnValueString = "Return Float", Description = "Photon network time, synched with the server.")]
	public class PhotonNetworkTime : plyBloxKit.Float_Value {
	

		public override BlockReturn Run (BlockReturn param)
		{


			value = (float)PhotonNetwork.time;

			return param;
		}
					
	}
		
}
