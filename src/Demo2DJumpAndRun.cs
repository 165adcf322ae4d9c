/*
 * When a room is joined, only the master client spawns six networked "Physics Box" scene objects;
 * other clients return early and get the boxes from the network.
 */
using UnityEngine;


public class Demo2DJumpAndRun : MonoBehaviour
{

	#region private methods

	void OnJoinedRoom()
	{
		if (!PhotonNetwork.isMasterClient) return;

		// Columns at x -4.5 and 4.5, each holding boxes at y 5.5, 4.5 and 3.5.
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 5.5f, 0), Quaternion.identity, 0, null);
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 4.5f, 0), Quaternion.identity, 0, null);
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 3.5f, 0), Quaternion.identity, 0, null);
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 5.5f, 0), Quaternion.identity, 0, null);
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 4.5f, 0), Quaternion.identity, 0, null);
		PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 3.5f, 0), Quaternion.identity, 0, null);
	}
	#endregion
}
