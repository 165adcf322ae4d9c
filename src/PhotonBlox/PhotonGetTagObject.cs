/*
 * Returns the local player's TagObject as a GameObject value, falling back to the GameObject of
 * Player.Instance when needed.
 */
using UnityEngine;
using System;
using plyBloxKit;
using plyGame;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Network", "Player Tag Object", BlockType.Value, ReturnValueType = typeof(GameObject_Value), ShowName = "Player Tag Object", ReturnValueString = "Return GameObject", Description = "Returns the Tag Object from Player.")]
	public class PhotonGetTagObject : GameObject_Value 
	{
		#region Run
		public override BlockReturn Run(BlockReturn param)
		{
			// An unset TagObject logs an error but returns Stop, not Error.
			if (PhotonNetwork.player.TagObject == null)
			{
				Debug.LogError("PhotonNetwork.player does not have TagObject defined.", owningBlox.gameObject);
				return BlockReturn.Stop;
			}

			value = (GameObject)PhotonNetwork.player.TagObject;

			// TagObject was non-null here, so this only triggers when Unity's overloaded equality
			// reports the cast GameObject as destroyed.
			if (value == null && Player.Instance)
			    value = Player.Instance.gameObject;

			return param;
		}
		#endregion
	}
}
