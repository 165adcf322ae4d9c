/*
 * Block that reads the NPC id from its field on its first run and keeps it, and on each run
 * records the owning blox's position when it has changed; it returns OK on every run.
 */
using plyBloxKit;
using UnityEngine;

namespace PhotonBlox
{
    [plyBlockAttribute("Photon", "plyGame", "Send Move", BlockType.Action,
        ShowName = "Send Move",
        Description = "Send a movement request to the UnitManager.",
        Order = 50)]
    public class PhotonSendMoveOrder : plyBlock
    {
        [plyBlockFieldAttribute("to NPC", ShowName = true, ShowValue = true,
            DefaultObject = typeof(Int_Value), EmptyValueName = "0", Description = "The ID of the NPC.")]
        public Int_Value id;

        /// <summary>
        /// -1 marks the id as not yet read; once it is set, later values of the id field are not
        /// read again.
        /// </summary>
        private int npcId = -1;
        private Vector3 lastPos;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
            
        }

        public override BlockReturn Run(BlockReturn param)
        {
            if(npcId == -1)
            {
                // An empty id field gives 0.
                npcId = id == null ? 0 : id.RunAndGetInt();
            }

            if(lastPos != owningBlox.transform.position)
            {
                lastPos = owningBlox.transform.position;
            }
            
            return BlockReturn.OK;
        }
    }
}
