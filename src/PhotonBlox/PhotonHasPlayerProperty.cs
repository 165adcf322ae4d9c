/*
 * A plyBlox condition that first resolves a PhotonPlayer, either the local one or one taken from a
 * player, GameObject or PhotonView input, and then reports whether PhotonPlayerProps says that
 * player has the named custom property.
 */
using UnityEngine;
using plyBloxKit;
using DiaQ;

namespace PhotonBlox {

	[plyBlock ("Photon", "Photon Player", "Has Property", BlockType.Condition, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "Has", ReturnValueString = "Return Object", Description = "Returns True if the specified property from Player's Custom Properties exist, else false.")]
	public class PhotonHasPlayerProperty : plyBloxKit.Bool_Value {

		[plyBlockField ("property", ShowName = true, ShowValue = true,CustomValueStyle = "plyBlox_BoldLabel", EmptyValueName="-null-", Description = "The property name to get.")]
		public string key;

		[plyBlockField ("from Player", ShowName = true, ShowValue = true, EmptyValueName="-Local-", Description = "The target PhotonPlayer.")]
		public plyValue_Block p;

		PhotonView pv;

		public override BlockReturn Run (BlockReturn param)
		{

			PhotonPlayer player = null;

			if (p == null) {

				player = PhotonNetwork.player;

			} else {
			
				var tp = p.RunAndGetValue ();

				// Any other result type leaves player null, which later yields false rather than
				// an error.
				if (tp is PhotonPlayer) {
					player = tp as PhotonPlayer;

				} else if (tp is GameObject) {
					player = (tp as GameObject).GetPhotonView ().owner;

				} else if (tp is PhotonView) {
					player = (tp as PhotonView).owner;

				}

			}

			// The key is checked only after the input block has run, so that block is evaluated
			// even when the call then fails.
			if (string.IsNullOrEmpty (key)) {
				Debug.LogError ("The property is null or empty");
				return BlockReturn.Error;
			}

			value = player != null ? PhotonPlayerProps.HasProperty (player,key) : false;
				
			return BlockReturn.Success;
		}
					
	}
		
}
