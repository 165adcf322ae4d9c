/*
 * Block that writes the evaluated string to PhotonNetwork.playerName, the local nickname that is
 * synchronized with the room.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    /// <summary>
    /// Use this to synchronize the player's nickname with everyone in the room(s) you enter.
    /// </summary>
    [plyBlockAttribute("Photon", "Photon Player", "Set Player Name", BlockType.Action,
        ShowName = "Set Player Name",
        Description = "Set to synchronize the player's nickname with everyone in the room(s) you enter. " +
            "This sets PhotonPlayer.name.",
         Order = 50)]
    public class PhotonSetPlayerName : plyBlock
    {
        [plyBlockFieldAttribute("to", ShowName = true, ShowValue = true,
            DefaultObject = typeof(String_Value), EmptyValueName = "-null-",
            Description = "The name to set.")]
        public String_Value to;

        public override void Created()
        {
            // With no name field, the block is marked invalid and an error is logged once at
            // creation, instead of failing at run time.
            blockIsValid = to != null;

            if(!blockIsValid)
            {
                Log(LogType.Error, "A name must be set in order to change the player name.");
            }
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // The string is evaluated on each run, so a dynamic value is read fresh every call.
            PhotonNetwork.playerName = to.RunAndGetString();
            return BlockReturn.OK;
        }
    }
}
