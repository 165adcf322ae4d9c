/*
 * Leaves the current Photon room when run and moves on to the next block at once.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon Network", "Leave Room", Type = BlockType.MainAction, ShowName = "Photon Leave Room", Order = 50, Description="Leave the current room and return to the Master Server where you can join or create rooms (see remarks).\n\nThis will clean up all (network) GameObjects with a PhotonView, unless you changed autoCleanUp to false.\nReturns to the Master Server.\n\nIn OfflineMode, the local \"fake\" room gets cleaned up and OnLeftRoom gets called immediately.")]
    public class PhotonLeaveRoom : plyBlock
    {

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
        }


        public override BlockReturn Run(BlockReturn param)
        {
            // No connection or room state is checked before this call. The block continues
            // whatever state the client is in.
            PhotonNetwork.LeaveRoom(true);

            return BlockReturn.Continue;
        }
    }
}
