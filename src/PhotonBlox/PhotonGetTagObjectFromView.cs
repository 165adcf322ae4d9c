using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	/// <summary>
	/// Resolves the PhotonView on the target object and returns its owner's Tag Object.
	/// </summary>
	[plyBlock ("Photon", "Photon View", "Get Tag Object", BlockType.Value, ReturnValueType = typeof(GameObject_Value), ShowName = "Tag Object", ReturnValueString = "Return GameObject", Description = "Returns the specified player Tag Object.")]
	public class PhotonGetTagObjectFromView : GameObject_Value {

		[plyBlockField ("from", ShowName = true, ShowValue = true, DefaultObject = typeof(GameObject_Value), EmptyValueName="-self-", Description = "The target from the photonView is get.")]
		public GameObject_Value go;

		PhotonView pv;

		public override BlockReturn Run (BlockReturn param)
		{
			// A target that evaluates to null falls back to the object running this blox.
			var curtObj = go == null ? owningBlox.gameObject : go.RunAndGetGameObject ();

			if (curtObj == null) {
			
				curtObj = owningBlox.gameObject;

			}

			if (curtObj == null) {

				Debug.LogError ("Could not get PhotonView from this gamObject");
				return BlockReturn.Error;
			}

			// The view is resolved on every run, so a later change of target is honoured.
			pv = PhotonView.Get (curtObj);

			if (pv == null || pv.owner == null) {
				Debug.LogError ("Could not get an owned PhotonView from this gamObject");
				return BlockReturn.Error;
			}

			if (pv.owner.TagObject == null) {
				Debug.LogError ("TagObject is not defined on this player " + pv.owner);
				return BlockReturn.Error;
			}

			// Scene objects have no owner, so they are rejected above and the view belongs to a
			// player here.
			value = (GameObject)pv.owner.TagObject;

			return param;
		}
					
	}
		
}
