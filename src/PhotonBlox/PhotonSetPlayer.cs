/*
 * Block that takes the GameObject stored as the local PhotonPlayer's TagObject, stores its
 * PlayerBaseController as Player.Instance and marks Player.IsReady.
 */
using plyBloxKit;
using plyCommon;
using plyGame;
using UnityEngine;

namespace PhotonBlox
{
    [plyBlockAttribute("Photon", "plyGame", "Set Player", BlockType.Action,
        ShowName = "Set Player",
        Description = "Sets the local player reference.",
        Order = 50)]
    public class PhotonSetPlayer : plyBlock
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
            // With no local player or no TagObject yet, it returns NoTarget and leaves Player
            // untouched.
            if(PhotonNetwork.player == null
                || PhotonNetwork.player.TagObject == null)
            {
                return BlockReturn.NoTarget;
            }

            // The cast requires TagObject to be a GameObject; any other type throws
            // InvalidCastException.
            GameObject tagObj = ((GameObject)PhotonNetwork.player.TagObject);
            // IsReady is set even when GetComponent finds no controller and Instance becomes null.
            Player.Instance = tagObj.GetComponent<PlayerBaseController>();
            Player.IsReady = true;

            return BlockReturn.OK;
        }
    }
}
