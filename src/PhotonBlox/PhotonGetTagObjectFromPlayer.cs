/*
 * A plyBlox value block that takes a PhotonPlayer from its input block and outputs that player's
 * TagObject as a GameObject. When the input, the player or the TagObject is missing, it logs an
 * error and returns BlockReturn.Error.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Player", "Tag Object", BlockType.Value, ReturnValueType = typeof(GameObject_Value), ShowName = "Tag Object", ReturnValueString = "Return GameObject", Description = "Returns the specified player Tag Object.")]
	public class PhotonGetTagObjectFromPlayer : GameObject_Value {

		[plyBlockField ("from PhotonPlayer", ShowName = true, ShowValue = true, EmptyValueName="-null-", Description = "The target PhotonPlayer.")]
		public SystemObject_Value photonPlayer;

		PhotonView pv;

		public override BlockReturn Run (BlockReturn param)
		{
			if (photonPlayer == null) {
				Debug.LogError ("Need to pass a PhotonPlayer object.");
				return BlockReturn.Error;
			}
			var player = photonPlayer.RunAndGetSystemObject () as PhotonPlayer;

			if (player == null) {
				Debug.LogError ("Could not find PhotonPlayer with");
				return BlockReturn.Error;
			}

			if (player.TagObject == null) {
				Debug.LogError ("TagObject is not defined on this player " + player);
				return BlockReturn.Error;
			}

			// TagObject must hold a GameObject; any other type makes this cast throw.
			value = (GameObject)player.TagObject;

			return param;
		}
					
	}
		
}
