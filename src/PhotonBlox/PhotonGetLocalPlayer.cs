/*
 * Returns PhotonNetwork.player, the local player, through three paths: RunAndGetValue, the typed
 * RunAndGetValuePlayer, and Run, which also stores it in value.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Network", "Photon Player", BlockType.Value, ReturnValueType = typeof(SystemObject_Value), ShowName = "Local Player", ReturnValueString = "Return PhotonPlayer", Description = "Returns the local player.")]
	public class PhotonGetLocalPlayer : SystemObject_Value 
	{
		/// <summary>
		/// There are no fields to set, so the block is valid as soon as it is created.
		/// </summary>
		public override void Created()
		{
			blockIsValid = true;
		}

		public override object RunAndGetValue()
		{
			return PhotonNetwork.player;
		}

        public PhotonPlayer RunAndGetValuePlayer()
        {
            return PhotonNetwork.player;
        }

        public override BlockReturn Run(BlockReturn param)
		{
			value = PhotonNetwork.player;

			return param;
		}
	}
}
