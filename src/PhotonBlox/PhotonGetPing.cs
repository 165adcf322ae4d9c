/*
 * Reports the round-trip time to the Photon server, taken from PhotonNetwork.GetPing, as an
 * integer value.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Network", "Ping", BlockType.Value, ReturnValueType = typeof(Int_Value), ShowName = "Photon Network Ping", ReturnValueString = "Return Int", Description = "Returns the current roundtrip time to the photon server.")]
	public class PhotonGetPing : Int_Value 
	{
		public override BlockReturn Run(BlockReturn param)
		{
			
			// Until PhotonNetwork.player exists, this logs a warning and returns Error instead of
			// a ping.
			if (PhotonNetwork.player == null)
			{
				Debug.LogWarning("PhotonNetwork.player is not yet defined");
				return BlockReturn.Error;
			}

			value = PhotonNetwork.GetPing();

			return param;
		}
	}
}
