/*
 * Block that sets PhotonNetwork.sendRateOnSerialize, how many times per second OnPhotonSerialize
 * runs on PhotonViews, from an integer field.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    /// <summary>
    /// Set the send rate on serialize.
    /// </summary>
    [plyBlockAttribute("Photon", "Photon Network", "Send Rate OnSerialize", BlockType.Action,
        ShowName = "Set Send OnSerialize",
        Description = "Defines how many times per second OnPhotonSerialize should be called on PhotonViews." +
            "Choose this value in relation to PhotonNetwork.sendRate. " +
            "OnPhotonSerialize will create updates and messages to be sent.\n" +
            "A lower rate takes up less performance but will cause more lag.",
         Order = 50)]
    public class PhotonSetSendRateOnSerialize : plyBlock
    {
        [plyBlockFieldAttribute("to", ShowName = true, ShowValue = true,
            DefaultObject = typeof(Int_Value), EmptyValueName = "10", SubName="Send rate OnSerialize value")]
        public Int_Value value;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // An empty field falls back to 10, the same number the editor shows as its empty
            // label. Next to a sendRate of 50, serialization then runs less often than packages
            // are sent.
            PhotonNetwork.sendRateOnSerialize = (value != null) ? value.RunAndGetInt() : 10;
            return BlockReturn.OK;
        }
    }
}
