/*
 * Spawns a prefab over the network by its name, as either a player-owned or a scene-owned object,
 * and can store the created GameObject in a local variable. Run reads the position, Euler
 * rotation, group and a data list. It then removes unsupported entries from that list and copies
 * the rest into the object array passed to Photon as instantiation data.
 */
using System;
using System.Collections.Generic;

using plyBloxKit;
using UnityEngine;

using ExitGames.Client.Photon;

namespace PhotonBlox
{
	[plyBlock ("Photon", "Photon Network", "Instantiate", BlockType.Action, ShowName = "Photon", Order = 50, Description = "Instantiate a prefab or scene-owned prefab over the network. This prefab needs to be located in the root of a 'Resources' folder or cached in to the Photon Cache.")]
	public class PhotonInstantiate : plyBlock
	{
		public enum ObjectType{Player, Scene}
		[plyBlockField ("type", ShowName = false, ShowValue = true, CustomValueStyle="plyBlox_BoldLabel", Description = "Wheter this is a Player or Scene-owned prefab. Scene objects are controlled by the scene and Master Client.")]
		public ObjectType objectType;

		[plyBlockField ("prefab", ShowName = true, ShowValue = true, EmptyValueName = "-null-", SubName="GameObject", Description = "The prefab that its going to be instantiated over the network.")]
		public GameObject_Value gameObject;

		[plyBlockField ("at position", ShowName = true, ShowValue = true, EmptyValueName = "---", SubName="Position", Description = "[Optional] Position Vector3 to apply on instantiation.")]
		public Vector3_Value position;

		[plyBlockField ("with rotation", ShowName = true, ShowValue = true, EmptyValueName = "---", SubName="Rotation", Description = "[Optional] Rotation Quaternion to apply on instantiation.")]
		public Vector3_Value rotation;
		[plyBlockField ("on group", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), EmptyValueName = "0", SubName="Group", Description = "[Optional] The group for this PhotonView.")]
		public Int_Value group;
		[plyBlockField ("with data", ShowName = true, ShowValue = true, EmptyValueName = "---", SubName = "Data", Description = "[Optional] Optional instantiation data. This will be saved to it's PhotonView.instantiationData.")]
		public SystemObject_Value data;

		[plyBlockField ("and set", ShowName = true, ShowValue = true, EmptyValueName = "-nothing-", SubName="Data", Description = "[Optional] Variable to set with a reference to the created object.")]
		public String_Value set;



		public PhotonInstantiate () : base ()
		{
		}

		public override void Created ()
		{

			blockIsValid = gameObject != null;
		}

		public override void Initialise ()
		{
		}

		public override BlockReturn Run (BlockReturn param)
		{
			
			Vector3 tmpPos = position == null ? Vector3.zero : position.RunAndGetVector3 ();
			// The rotation field holds Euler angles in degrees, converted with Quaternion.Euler
			// below; a missing position or rotation field defaults to zero.
			Vector3 tmpRot = rotation == null ? Vector3.zero : rotation.RunAndGetVector3 ();
			int tmpGroup = group == null ? 0 : group.RunAndGetInt ();
			// The explicit cast throws for any non-null value that is not a List<object>.
			List<object> tmpData = data == null ? null : (List<object>)((plyValue_Block)data).RunAndGetValue ();
			if (tmpData != null) {
				for (int i = 0; i < tmpData.Count; i++) {
					object val = tmpData [i];
					// Only entries whose exact runtime type is UnityEngine.Object or System.Object
					// are removed; derived types such as GameObject stay in the list.
					if (val.GetType () == typeof(UnityEngine.Object) || val.GetType () == typeof(System.Object)) {
						Debug.LogWarning ("Data cannot contain " + val.GetType () + ". " + val + " will be skipped");
						tmpData.RemoveAt (i);
						// Stepping i back after RemoveAt keeps the next entry, which has shifted
						// into slot i, from being skipped.
						i--;
					}
				}
			}
			object[] finalData = null;
			if (tmpData != null) {
				// A list emptied by the filter still yields a zero-length array rather than null.
				finalData = new object[tmpData.Count];
				for (int i = 0, c = tmpData.Count; i < c; i++)
					finalData [i] = tmpData [i];
			}
			GameObject tmpObj;
			// Only the prefab's name goes to Photon, and the group is cast to a byte, so group 257
			// becomes 1.
			if (objectType == ObjectType.Scene)
				tmpObj = PhotonNetwork.InstantiateSceneObject (gameObject.RunAndGetGameObject ().name, tmpPos, Quaternion.Euler (tmpRot), (byte)tmpGroup, finalData);
			else
				tmpObj = PhotonNetwork.Instantiate (gameObject.RunAndGetGameObject ().name, tmpPos, Quaternion.Euler (tmpRot), (byte)tmpGroup, finalData);

			// Unity's truth test on tmpObj skips the assignment when instantiation returned no
			// object.
			if (set != null && tmpObj)
				owningBlox.SetLocalVarValue (set.RunAndGetString (), tmpObj);

			return BlockReturn.OK;
		}

	}
}
