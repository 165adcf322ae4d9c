/*
 * Wraps PhotonNetwork.JoinLobby as a plyBlox action with no fields; it requests the default lobby
 * and returns OK without waiting for the join to finish.
 */
using plyBloxKit;
using UnityEngine;

namespace PhotonBlox
{
    [plyBlock ("Photon", "Photon Network", "Join Lobby", BlockType.Action, ShowName = "Photon Join Lobby", Order = 50, Description = "On MasterServer this joins the default lobby which list rooms currently in use.")]
    public class PhotonJoinLobby : plyBlock
    {
        public PhotonJoinLobby() : base()
        {

        }

        public override void Created()
        {
            blockIsValid = true;
        }

        public override BlockReturn Run(BlockReturn param)
        {
            PhotonNetwork.JoinLobby();

            return BlockReturn.OK;
        }
    }
}
