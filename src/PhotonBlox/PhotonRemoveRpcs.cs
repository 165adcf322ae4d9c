/*
 * Asks Photon to remove the buffered RPCs of one PhotonView. The view is taken from the chosen
 * game object or, when none is set, from the owning blox's own game object.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon View", "Remove Rpcs", Type = BlockType.MainAction, ShowName = "Remove Rpcs", Order = 50, Description="Remove all buffered RPCs from server that were sent via targetPhotonView. The Master Client and the owner of the targetPhotonView may call this.")]
    public class PhotonRemoveRpcs : plyBlock
    {

        [plyBlockField(ShowName = true, ShowValue = true, Name = "from view", SubName = "Photon View - GameObject", Description = "The PhotonView must be under this client's control.", EmptyValueName = "-self-")]
        public GameObject_Value gameObject;




        public override void Created()
        {
            // The block is marked valid only when a view object is set.
            blockIsValid = gameObject != null;
        }


        public override BlockReturn Run(BlockReturn param)
        {
            // No null check follows, so whatever view this lookup returns goes to RemoveRPCs as
            // is.
            PhotonView photonView = gameObject == null ? PhotonView.Get(owningBlox.gameObject) : PhotonView.Get(gameObject.RunAndGetGameObject());

            PhotonNetwork.RemoveRPCs(photonView);

            // Continue is returned right after the call.
            return BlockReturn.Continue;
        }
    }
}
