/*
 * A plyBlox value block that outputs the owning PhotonPlayer of the PhotonView on the from target,
 * or on the blox's own GameObject when from is empty.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon View", "Owner", BlockType.Value, ReturnValueType = typeof(plyBloxKit.SystemObject_Value), ShowName = "PhotonView Owner", ReturnValueString = "Return PhotonPlayer", Description = "The owner(PhotonPlayer) of a PhotonView is the player who created the GameObject with that view. Objects in the scene don't have an owner.")]
	public class PhotonViewOwner : plyBloxKit.SystemObject_Value {

		[plyBlockField ("from", ShowName = true, ShowValue = true, EmptyValueName="-own-", SubName="Photon View - GameObject", Description = "The target object from where to get the photon view.")]
		public GameObject_Value from;

		public override BlockReturn Run (BlockReturn param)
		{


			// The view is dereferenced directly, so the target must carry a PhotonView; a scene
			// object yields a null owner.
			value = PhotonView.Get (from == null ? owningBlox.gameObject : from.RunAndGetGameObject()).owner;

			return param;
		}
					
	}
		
}
