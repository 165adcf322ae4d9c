/*
 * Block that sets PhotonNetwork.sendRate, the number of packages PUN sends per second, from an
 * integer field.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    /// <summary>
    /// Set the send rate.
    /// </summary>
    [plyBlockAttribute("Photon", "Photon Network", "Send Rate ", BlockType.Action,
        ShowName = "Set Send Rate",
        Description = "Defines how many times per second PhotonNetwork should send a package. If you change this, do not forget to also change 'sendRateOnSerialize'.\n" +
        "Less packages are less overhead but more delay.\n" +
        "Setting the sendRate to 50 will create up to 50 packages per second (which is a lot!).\n" +
        "Keep your target platform in mind: mobile networks are slower and less reliable.",
         Order = 50)]
    public class PhotonSetSendRate : plyBlock
    {
        [plyBlockFieldAttribute("to", ShowName = true, ShowValue = true,
            DefaultObject = typeof(Int_Value), EmptyValueName = "50", SubName="Send rate value")]
        public Int_Value value;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // An empty field falls back to 50, the same number the editor shows as its empty
            // label; a value of 20 gives up to 20 packages per second. The value is not
            // range-checked here.
            PhotonNetwork.sendRate = (value != null) ? value.RunAndGetInt() : 50;
            return BlockReturn.OK;
        }
    }
}
