/*
 * Block that posts a text to the room chat in one of three modes chosen by the from field: shown
 * only locally, sent as the client's own message, or sent as a server message.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;
using plyGame.Abilities;
using plyCommon.GameResources;

namespace PhotonBlox
{
    [plyBlockAttribute("Photon", "UI", "Send Chat Message", BlockType.Action,
        ShowName = "Send Chat",
        Description = "Sends a message using the GameChat.",
        Order = 50)]
    public class PhotonSendChatMessage : plyBlock
    {
        [plyBlockFieldAttribute("message", ShowName = false, ShowValue = true,
            DefaultObject = typeof(String_Value), EmptyValueName = "0",
            Description = "The message you want to send.")]
        public String_Value ev;

        [plyBlockFieldAttribute("is from", ShowName = true, ShowValue = true,
            DefaultObject = typeof(From), EmptyValueName = "Client", CustomValueStyle = "plyBlox_BoldLabel",
            Description = "Local: The message will be displayed locally only.\nClient: The message will be send through the network as message from the client.\nServer: The message will be sent as a message from the server.")]
        public From from = From.Client;
        /// <summary>
        /// Client is the initial value of the field.
        /// </summary>
        public enum From
        {
            Local,
            Client,
            Server
        }

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // Local goes through RoomChat.Add, so nothing is passed to RoomChat.Send in this mode.
            if (from == From.Local)
            {
                RoomChat.Add(ev.RunAndGetString());
            }
            else if (from == From.Server)
            {
                // The server mode differs from the client mode only by the "|s|" marker put in
                // front of the text; for "hi" the sent string is "|s|hi".
                RoomChat.Send("|s|" + ev.RunAndGetString());
            }
            else
            {
                RoomChat.Send(ev.RunAndGetString());
            }
            
            return BlockReturn.OK;
        }
    }
}
