/*
 * A plyBlox value block that outputs the PhotonView found by PhotonView.Get on a target object,
 * using the owning blox's GameObject when no from block is attached.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon View", "PhotonView", BlockType.Value, ReturnValueType = typeof(plyBloxKit.SystemObject_Value), ShowName = "PhotonView", ReturnValueString = "Return System Object", Description = "PUN's NetworkView replacement class for networking. Use it like a NetworkView.")]
	public class PhotonViewObject : plyBloxKit.SystemObject_Value {

		[plyBlockField ("from", ShowName = true, ShowValue = true, EmptyValueName="-own-", SubName="Photon View - GameObject", Description = "The target object from where to get the photon view.")]
		public GameObject_Value from;

		public override BlockReturn Run (BlockReturn param)
		{


			// The view is looked up anew on every run; nothing is cached between runs.
			value = PhotonView.Get (from == null ? owningBlox.gameObject : from.RunAndGetGameObject());

			return param;
		}
					
	}
		
}
