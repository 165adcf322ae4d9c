/*
 * Wraps PhotonNetwork.Disconnect as a plyBlox action with no fields; Run starts the disconnect and
 * returns OK without waiting for it to finish.
 */
using plyBloxKit;

using UnityEngine;

namespace PhotonBlox
{
	[plyBlock ("Photon", "Photon Network", "Disconnect", BlockType.Action, ShowName = "Disconnect from Photon", Order = 50, Description = "Makes this client disconnect from the photon server, a process that leaves any room and calls OnDisconnectedFromPhoton on completion.")]
	public class PhotonDisconnect : plyBlock
	{
		public PhotonDisconnect () : base ()
		{
		}

		public override void Created ()
		{
			blockIsValid = true;
		}

		public override BlockReturn Run (BlockReturn param)
		{

			PhotonNetwork.Disconnect ();

			return BlockReturn.OK;
		}
	}	
}
