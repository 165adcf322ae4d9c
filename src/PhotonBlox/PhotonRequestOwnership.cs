/*
 * Requests ownership of a PhotonView for this client, unless this client already owns it. The view
 * comes from the chosen game object or from the owning blox.
 */
using UnityEngine;
using plyBloxKit;


namespace PhotonBlox
{
    [plyBlock("Photon", "Photon View", "Request Ownership", Type = BlockType.MainAction, ShowName = "Request PhotonView Ownership", Order = 50, Description="Depending on the PhotonView's ownershipTransfer setting, any client can request to become owner of the PhotonView.")]
    public class PhotonRequestOwnership : plyBlock
    {
        [plyBlockField(ShowName=true, ShowValue=true, Name="from photonView", SubName="Photon View", Description="The target photonView where the RPC is going to be called.", EmptyValueName="-self-")] 
        public GameObject_Value view;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
        }


        public override BlockReturn Run(BlockReturn param)
        {
            // With no target, the view is taken from owningBlox itself. photonView is
            // null-checked before use.
            PhotonView photonView = view == null ? PhotonView.Get(owningBlox) : PhotonView.Get(view.RunAndGetGameObject());

            // A request is made when the view has no owner or another player owns it. A view this
            // client already owns is skipped, so running the block again in that state sends
            // nothing.
            if (photonView != null && (photonView.owner == null || !photonView.owner.IsLocal))
            {
                // This only sends a request, so the block continues without waiting for ownership
                // to change.
                photonView.RequestOwnership();
            }

        return BlockReturn.Continue;
        }
    }
}
