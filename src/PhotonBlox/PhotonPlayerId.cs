/*
 * A plyBlox value block that outputs the local player's ID; when PhotonNetwork.player is still
 * null, it logs a warning and returns BlockReturn.Error instead.
 */
using UnityEngine;
using plyBloxKit;
using ExitGames.Client.Photon;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Player", "Player Id", BlockType.Value, ReturnValueType = typeof(plyBloxKit.Int_Value), ShowName = "Player Id", ReturnValueString = "Return Int", Description = "Returns the local player ID.")]
	public class PhotonPlayerId : plyBloxKit.Int_Value {


		public override BlockReturn Run (BlockReturn param)
		{

			if (PhotonNetwork.player == null) {
				Debug.LogWarning ("PhotonNetwork.player is not yet defined");
				return BlockReturn.Error;
			}

			value = PhotonNetwork.player.ID;

			return param;
		}
					
	}
		
}
