/*
 * Block that assigns the chosen PhotonLogLevel to PhotonNetwork.logLevel, a global setting that
 * affects later PUN logging as a whole, not just this blox.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;

namespace PhotonBlox
{
    /// <summary>
    /// Sets the photon log level.
    /// </summary>
    [plyBlockAttribute("Photon", "Photon Network", "Set Log Level", BlockType.Action,
        ShowName = "Set Log Level",
        Description = "Network log level. Controls how verbose PUN is.",
        Order = 0)]
    public class PhotonSetLogLevel : plyBlock
    {
        [plyBlockFieldAttribute("to", ShowName = true, ShowValue = true, CustomValueStyle = "plyBlox_BoldLabel",
            SubName = "LogLevel", Description = "Network log level.")]
        public PhotonLogLevel logLevel;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // The field is an enum picked in the editor, so no check is made; the block returns OK
            // every time.
            PhotonNetwork.logLevel = logLevel;

            return BlockReturn.OK;
        }
    }
}
