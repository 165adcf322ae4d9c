/*
 * Block that lets a blox start the round timer by calling PhotonRoundTimerHandler.SetStartTime; it
 * has no fields and returns OK every time.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    /// <summary>
    /// Set the initial time of the round, this should be called by the MasterClient.
    /// </summary>
    [plyBlockAttribute("Photon", "Room", "Set Round Start Time", BlockType.Action,
        ShowName = "Set Round Start Time",
        Description = "Set the initial time of the round, this should be called by the MasterClient.\n\n" +
        "<b>Note:</b> You can listen to this event by using the event [On Round Timer]",
         Order = 50)]
    public class PhotonSetRoundStartTime : plyBlock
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
            // This block only triggers the call; the stored time and how it is shared are handled
            // in PhotonRoundTimerHandler.
            PhotonRoundTimerHandler.SetStartTime();
            return BlockReturn.OK;
        }
    }
}
