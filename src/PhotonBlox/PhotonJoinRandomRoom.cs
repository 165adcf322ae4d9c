/*
 * Requests that Photon join a random room of the current lobby. OnJoiningRandomRoom is sent
 * through PhotonEventHandler before the request and is sent whatever the outcome, because the
 * result of JoinRandomRoom is not checked.
 */
using plyBloxKit;
using UnityEngine;

namespace PhotonBlox
{
	[plyBlock ("Photon", "Photon Network", "Join Random Room", BlockType.Action, ShowName = "Photon Join Random Room", Order = 0, Description = "Joins any available room of the currently used lobby and fails if none is available.")]
	public class PhotonJoinRandomRoom : plyBlock
	{


		public PhotonJoinRandomRoom () : base ()
		{
		}

		public override void Created ()
		{

			blockIsValid = true;

		}

		public override void Initialise ()
		{
		}

		public override BlockReturn Run (BlockReturn param)
		{

			PhotonEventHandler.SendMonoMessage ("OnJoiningRandomRoom", null);
			PhotonNetwork.JoinRandomRoom ();

			return BlockReturn.OK;
		}
	}
}
