/*
 * Switches Photon's dispatching of incoming messages on or off from a single boolean field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon Network", "Toggle Message Queue", Type = BlockType.MainAction, ShowName = "Set Photon Message Queue", Description="Can be used to pause dispatching of incoming evtents (RPCs, Instantiates and anything else incoming).")]
    public class PhotonMessageQueue : plyBlock
    {

        [plyBlockField(ShowName = false, ShowValue = true, DefaultObject = typeof(Bool_Value), Name = "Is Running", Description = "Wheter or not to turn message queue on.", EmptyValueName = "False")]
        public Bool_Value v;

        public override BlockReturn Run(BlockReturn param)
        {
            // An empty field turns the queue off rather than on. Dispatching then stays stopped
            // until another block sets it back to true.
            PhotonNetwork.isMessageQueueRunning = v == null ? false : v.RunAndGetBool();

            return BlockReturn.Continue;
        }
    }
}
