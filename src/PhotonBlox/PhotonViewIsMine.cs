/*
 * A plyBlox condition that tells whether the target object is controlled by this client, by asking
 * the PhotonCharacter component on it for IsMine. Outside a networked room every target counts as
 * mine. The target comes from the go block, falling back to the blox's own GameObject.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon View", "Is Mine", BlockType.Condition, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "PhotonView", ReturnValueString = "Return Boolean", Description = "True if the PhotonView is 'mine' and can be controlled by this client. If the target is using the Crowd Manager System this will return true only if the owner is the master client.")]
	public class PhotonViewIsMine : plyBloxKit.Bool_Value {

		[plyBlockField ("Target", ShowName = false, ShowValue = true, ShowAfterField="is mine", EmptyValueName="-this-", Description = "The target from the photonView is get.")]
		public GameObject_Value go;

		/// <summary>
		/// ch, fetchedCharacter and fetchedObj form a one-entry cache keyed by the target object.
		/// </summary>
		PhotonCharacter ch;
		bool fetchedCharacter;
		GameObject fetchedObj;

		public override BlockReturn Run (BlockReturn param)
		{

			// Offline, disconnected or not in a room, the result is true without any component
			// lookup.
			if (PhotonNetwork.offlineMode || PhotonNetwork.connectionState == ConnectionState.Disconnected || !PhotonNetwork.inRoom) {
				value = true;
				return BlockReturn.True;
			}


			var curtObj = go == null ? owningBlox.gameObject : go.RunAndGetGameObject ();

			// A go block that yields no object also falls back to the owning GameObject.
			if (curtObj == null) {

				curtObj = owningBlox.gameObject;

			}

			if (curtObj == null) {

				Debug.LogError ("Could not get PhotonView from this gamObject", owningBlox.gameObject);
				return BlockReturn.Error;
			}

			// The character lookup runs once per target and is cached, even when the result is null, so a
			// component added later is never found.
			if (!fetchedCharacter || fetchedObj != curtObj) {
				ch = curtObj.GetComponent<PhotonCharacter> ();
				fetchedObj = curtObj;

				fetchedCharacter = true;
			}

			if (ch == null) {

				Debug.LogError ("Could not find a PhotonCharacter or PhotonNPC on this gamObject: " + owningBlox.gameObject, owningBlox.gameObject);
				return BlockReturn.Error;
			}

			value = ch.IsMine;

			return BlockReturn.True;
		}
					
	}
		
}
