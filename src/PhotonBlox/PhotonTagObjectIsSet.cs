/*
 * A plyBlox condition that is true when the local PhotonNetwork.player has a non-null TagObject;
 * it always returns BlockReturn.Success rather than the incoming param.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Network", "Is Tag Object Defined", BlockType.Condition, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "Is Tag Object Defined", ReturnValueString = "Return Boolean", Description = "Returns true if the Tag Object from Player is defined.")]
	public class PhotonTagObjectIsSet : plyBloxKit.Bool_Value {


		public override BlockReturn Run (BlockReturn param)
		{

			value = PhotonNetwork.player.TagObject == null ? false : true;

			return BlockReturn.Success;
		}
					
	}
		
}
