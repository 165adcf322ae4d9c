/*
 * Opens or closes the current Photon room for joining. When the client is not in a room, it does
 * nothing.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Room", "Room Open", Type = BlockType.MainAction, ShowName = "Room Open", Order = 50, Description="Defines if the room can be joined.This does not affect listing in a lobby but joining the room will fail if not open.If not open, the room is excluded from random matchmaking.Due to racing conditions, found matches might become closed before they are joined.Simply re-connect to master and find another.Use property 'visible' to not list the room.")]
    public class PhotonRoomOpen : plyBlock
    {
        /// <summary>
        /// True opens the room and false closes it.
        /// </summary>
        [plyBlockField(ShowName = false, ShowValue = true, Name = "Open/Closed", DefaultObject = typeof(Bool_Value), Description = "Unique name of the room to join (or create if createIfNotExists is true).", EmptyValueName = "-null-")]
        public Bool_Value open;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
        }


        public override BlockReturn Run(BlockReturn param)
        {
            if (PhotonNetwork.inRoom == true)
            {
                // An empty field opens the room. This is the opposite of the message-queue block,
                // where an empty field turns the queue off.
                PhotonNetwork.room.IsOpen = open == null ? true : open.RunAndGetBool();
            }


            // Continue is returned whether or not the client was in a room.
            return BlockReturn.Continue;
        }
    }
}
