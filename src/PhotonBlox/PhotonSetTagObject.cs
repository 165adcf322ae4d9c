using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    /// <summary>
    /// Sets the TagObject of the owner of a PhotonView.
    /// </summary>
    [plyBlockAttribute("Photon", "Photon Player", "Set Tag Object", BlockType.Action, ShowName = "Set Tag Object",
        Description = "Can be used to store a reference that's useful to know 'by player'.",
        Order = 50)]
    public class PhotonSetTagObject : plyBlock
    {
        [plyBlockFieldAttribute("from", ShowName = true, ShowValue = true,
            EmptyValueName = "-own-", SubName = "Photon View",
            Description = "The target photonView from where PhotonPlayer is going to be get.")]
        public SystemObject_Value view;

        [plyBlockFieldAttribute("to", ShowName = true, ShowValue = true,
            EmptyValueName = "-self-", SubName = "Photon View",
            Description = "The gameObject that its going to be set as TagObject.")]
        public GameObject_Value to;

        private PhotonView pv;

        public override void Created()
        {
            base.blockIsValid = true;
        }

        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // The view is resolved on every run, so a later change of the view field is honoured.
            // A value that is not a PhotonView casts to null and is reported.
            pv = (view == null) ? PhotonView.Get(owningBlox) : view.RunAndGetSystemObject() as PhotonView;

            if (pv == null || pv.owner == null)
            {
                Debug.LogError("Could not get an owned PhotonView");
                return BlockReturn.Error;
            }

            // With no target set, the blox's own GameObject is used. Set Player later reads this
            // TagObject as a GameObject.
            pv.owner.TagObject = (to == null) ? owningBlox.gameObject : to.RunAndGetGameObject();

            return BlockReturn.OK;
        }
    }
}
