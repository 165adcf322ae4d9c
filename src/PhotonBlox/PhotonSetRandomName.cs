/*
 * Block that sets PhotonNetwork.playerName to the prefix from its field followed by a random
 * number.
 */
using plyBloxKit;
using UnityEngine;

namespace PhotonBlox
{
    /// <summary>
    /// Sets the random name for photon. A name has to be set before joining.
    /// </summary>
    [plyBlockAttribute("Photon", "Photon Network", "Set Random Name", BlockType.Action,
        ShowName = "Set Random Name",
        Description = "Connect to Photon as configured in the editor (saved in PhotonServerSettings file).",
        Order = 50)]
    public class PhotonSetRandomName : plyBlock
    {
        [plyBlockFieldAttribute("with word", ShowName = true, ShowValue = true,
            DefaultObject = typeof(String_Value), EmptyValueName = "Guest",
            Description = "This is the random name prefix.")]
        public String_Value value;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // The int overload of Random.Range excludes its upper bound, so the suffix is 0 to 99;
            // with the prefix "Guest" a run may give "Guest7" or "Guest99".
            PhotonNetwork.playerName = string.Format("{0}{1}", value.RunAndGetString(), Random.Range(0, 100));

            return BlockReturn.OK;
        }
    }
}
