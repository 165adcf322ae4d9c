/*
 * Block that opens or closes the current room for joining by setting PhotonNetwork.room.IsOpen
 * from the chosen enum value.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    /// <summary>
    /// Opens or closes the current room.
    /// </summary>
    [plyBlockAttribute("Photon", "Room", "Set Open/Close", BlockType.Action,
        ShowName = "Set Room",
        Description = "Defines if the room can be joined.",
        Order = 50)]
    public class PhotonSetRoomOpen : plyBlock
    {
        [plyBlockFieldAttribute("Open/Close", ShowName = false, ShowValue = true,
            CustomValueStyle = "plyBlox_BoldLabel", EmptyValueName = "-null-",
            Description = "If should be open or close.")]
        public Type type;
        /// <summary>
        /// Open maps to IsOpen true and Close to false.
        /// </summary>
        public enum Type
        {
            Open,
            Close
        }

        public override void Created()
        {
            base.blockIsValid = true;
        }

        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // PhotonNetwork.room is the room the client is currently in, so this block has to run
            // while in a room.
            PhotonNetwork.room.IsOpen = type == Type.Open;
            return BlockReturn.OK;
        }
    }
}
