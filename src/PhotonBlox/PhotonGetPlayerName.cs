/*
 * Returns a Photon player's NickName as a string value, taking the player from an optional value
 * block.
 */
using UnityEngine;
using System;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Player", "Name", BlockType.Value, ReturnValueType = typeof(String_Value), ShowName = "Get name", ReturnValueString = "Return Object", Description = "Returns the nickname of this player.")]
	public class PhotonGetPlayerName : String_Value 
	{
		[plyBlockField("from", ShowName = true, ShowValue = true, EmptyValueName = "-Local-", Description = "The target PhotonPlayer.")]
		public plyValue_Block p;

		PhotonView pv;

		#region Run
		public override BlockReturn Run(BlockReturn param)
		{
			PhotonPlayer pl = null;

			// With no source block, the local player is used.
			if (p == null)
			{
				pl = PhotonNetwork.player;
			}
			else
			{
				// The source may yield a PhotonPlayer, a GameObject or a PhotonView; a GameObject
				// or a PhotonView resolves to the owner of the PhotonView.
				object obj = p.RunAndGetValue();
			
				if (obj is PhotonPlayer)
				{
					pl = obj as PhotonPlayer;
				}
				else if (obj is GameObject)
				{
					pl = (obj as GameObject).GetPhotonView().owner;
				}
				else if (obj is PhotonView)
				{
					pl = (obj as PhotonView).owner;
				}
			}

			// Any other result leaves pl null, and value then keeps whatever it held from the last
			// run.
			if (pl != null)
			{
				value = pl.NickName;
			}

			return param;
		}
		#endregion
	}
}
