/*
 * Asks Photon to join a named room when the client is connected and ready, then broadcasts
 * OnJoiningRoom through PhotonEventHandler with the room name as its only argument.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon Network", "Join Room", Type = BlockType.MainAction, ShowName = "Photon Join Room", Order = 50, Description="Join room by roomname and on success calls OnJoinedRoom(). This is not affected by lobbies.")]
    public class PhotonJoinRoom : plyBlock
    {
        [plyBlockField(ShowName = true, ShowValue = true, Name = "with Name", DefaultObject = typeof(String_Value), Description = "Unique name of the room to join (or create if createIfNotExists is true).", EmptyValueName = "-null-")]
        public String_Value name;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
        }


        public override BlockReturn Run(BlockReturn param)
        {
            // When the client is not connected and ready, no join is sent and no message is
            // raised, but the block still continues.
            if (PhotonNetwork.connectedAndReady)
            {
                // An empty field passes null as the room name, and the same null goes into the
                // message.
                string roomName = name == null ? null : name.RunAndGetString();
                PhotonNetwork.JoinRoom(roomName);
                PhotonEventHandler.SendMonoMessage("OnJoiningRoom", new object[] { roomName });
            }
            return BlockReturn.Continue;
        }
    }
}
