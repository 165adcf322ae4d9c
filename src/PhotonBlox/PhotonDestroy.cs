/*
 * Provides plyBlox action blocks that remove networked objects through PhotonNetwork: a single
 * object, everything in the room, every object of one player, and a single object that first sinks
 * downward before it is destroyed. The first three act at once inside Run. The sink block instead
 * stores its target, destination and delay in fields during Run, and Update then does the movement
 * and the destroy. Run therefore returns before the object is gone.
 */
using System;
using plyBloxKit;
using UnityEngine;

using ExitGames.Client.Photon;

namespace PhotonBlox
{
	[plyBlock ("Photon", "Photon Network", "Destroy", BlockType.Action, ShowName = "Photon Destroy", Order = 50, Description = "Network-Destroy the GameObject, unless it is static or not under this client's control.")]
	public class PhotonDestroy : plyBlock
	{
		[plyBlockField ("object", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName="GameObject", Description = "The GameObject must be under this client's control.")]
		public GameObject_Value gameObject;

		public PhotonDestroy () : base ()
		{
		}

		public override void Created ()
		{
			blockIsValid = gameObject != null;
		}

		public override BlockReturn Run (BlockReturn param)
		{

			// With no object field, the owning blox's own GameObject is destroyed.
			PhotonNetwork.Destroy (gameObject == null ? owningBlox.gameObject : gameObject.RunAndGetGameObject ());

			return BlockReturn.OK;
		}
	}

	[plyBlock ("Photon", "Photon Network", "Destroy All", BlockType.Action, ShowName = "Photon Destroy All", Order = 50, Description = "Network-Destroy all GameObjects, PhotonViews and their RPCs in the room. Removes anything buffered from the server. Can only be called by Master Client (for anyone).")]
	public class PhotonDestroyAll : plyBlock
	{
		public PhotonDestroyAll () : base ()
		{
		}

		public override void Created ()
		{
			blockIsValid = true;
		}

		public override BlockReturn Run (BlockReturn param)
		{

			PhotonNetwork.DestroyAll ();

			return BlockReturn.OK;
		}
	}





	[plyBlock ("Photon", "Photon Network", "Sink and Destroy", BlockType.Action, ShowName = "Photon Sink and Destroy", Order = 50, Description = "Network-Destroy the GameObject, unless it is static or not under this client's control.")]
	public class PhotonDestroyAndSink : plyBlock
	{
		[plyBlockField ("object", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName="GameObject", Description = "The GameObject must be under this client's control.")]
		public GameObject_Value gameObject;
		[plyBlockField ("distance", ShowName = true, ShowValue = true, EmptyValueName = "-1-", SubName="Float", Description = "How far to sink (meters, must be positive number).")]
		public Float_Value dist;
		[plyBlockField ("speed", ShowName = true, ShowValue = true, EmptyValueName = "-1-", SubName="Float", Description = "At what speed it will sink.")]
		public Float_Value speed;
		[plyBlockField ("after(seconds)", ShowName = true, ShowValue = true, EmptyValueName = "-10-", SubName="Float", Description = "After what timeout (seconds) will sinking start.")]
		public Float_Value after;

		/// <summary>
		/// Transform that Update moves; it is set again on each Run.
		/// </summary>
		private Transform target;
		/// <summary>
		/// Destination: the starting position lowered by the sink distance.
		/// </summary>
		private Vector3 pos;
		/// <summary>
		/// Seconds left before sinking starts; Update counts it down.
		/// </summary>
		private float timer;
		/// <summary>
		/// Starts true so that Update does nothing until Run has filled in the other fields.
		/// </summary>
		private bool done = true;

		public PhotonDestroyAndSink () : base ()
		{
		}

		public override void Created ()
		{
			blockIsValid = gameObject != null && dist != null && speed != null && after != null;
		}

		public override BlockReturn Run (BlockReturn param)
		{

			target = gameObject == null ? owningBlox.transform : gameObject.RunAndGetGameObject ().transform;

			done = false;
			pos = target.position;
			// Abs makes the sink go downward whatever the sign, so starting at y 3, a distance of
			// 2 or of -2 both give a destination y of 1.
			pos.y -= Mathf.Abs (dist.RunAndGetFloat ());
			// Calling Run again mid-sink restarts from the current position with a fresh delay.
			timer = after.RunAndGetFloat ();

			return BlockReturn.OK;
		}

		private void Update ()
		{
			if (done == true)
				return;

			if (timer > 0)
				timer -= Time.deltaTime;
			else 
			{
				// Speed is read every frame, so at speed 1 and 60 frames per second the object
				// moves about 0.017 units per frame.
				target.position = Vector3.MoveTowards (target.position, pos, Time.deltaTime * speed.RunAndGetFloat ());
				// Only the vertical gap is checked, and a gap under 0.01 units counts as arrived.
				if (Mathf.Abs (target.position.y - pos.y) < 0.01f) 
				{
					done = true;
					// Only the client whose PhotonView is marked isMine issues the network
					// destroy; elsewhere the object simply stops at the destination.
					if (target.gameObject.GetPhotonView ().isMine)
						PhotonNetwork.Destroy (target.gameObject);
				}
			}
		}
	}

	[plyBlock ("Photon", "Photon Network", "Destroy Player Objects", BlockType.Action, ShowName = "Photon Destroy Player Objects", Order = 50, Description = "Network-Destroy all GameObjects, PhotonViews and their RPCs of targetPlayer. Can only be called on local player (for 'self') or Master Client (for anyone).")]
	public class PhotonDestroyPlayerObjects : plyBlock
	{
		[plyBlockField ("from Player", ShowName = false, ShowValue = true, EmptyValueName = "-Local-", Description = "The target PhotonPlayer.")]
		public plyValue_Block p;

		public PhotonDestroyPlayerObjects () : base ()
		{
		}

		public override void Created ()
		{
			blockIsValid = true;
		}

		public override BlockReturn Run (BlockReturn param)
		{

			// The value may be a PhotonPlayer, a GameObject or a PhotonView. The last two resolve
			// to the owner of the PhotonView. A null value or any other type leaves the local
			// player as the target.
			object tmpPlayer = (p == null ? null : p.RunAndGetValue ());
			PhotonPlayer player = PhotonNetwork.player; 

			if (tmpPlayer != null) {
				if (tmpPlayer is PhotonPlayer) {
					player = tmpPlayer as PhotonPlayer; 
				} else if (tmpPlayer is GameObject) {
					player = (tmpPlayer as GameObject).GetPhotonView ().owner;
				} else if (tmpPlayer is PhotonView) {
					player = (tmpPlayer as PhotonView).owner;
				}
			}

			Debug.Log ("DestroyPlayerObjects from Player " + player);
			PhotonNetwork.DestroyPlayerObjects (player);

			return BlockReturn.OK;
		}
	}
}
