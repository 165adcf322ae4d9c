/*
 * Loads a scene by name through PhotonNetwork.LoadLevel. Created marks the block valid only when
 * the level-name field is set. Run reads levelName without a null check, so it depends on that
 * field being set.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon Network", "Load Level by Name", Type = BlockType.MainAction, ShowName = "Photon Load Level by", Order = 50, Description="Wraps loading a level to pause the network mesage-queue. Optionally syncs the loaded level in a room.\n\nWhile loading levels, it makes sense to not dispatch messages received by other players.\nThis method takes care of that by setting PhotonNetwork.isMessageQueueRunning = false and enabling the queue when the level was loaded.\n\nTo sync the loaded level in a room, set PhotonNetwork.automaticallySyncScene to true.\nThe Master Client of a room will then sync the loaded level with every other player in the room.\n\nYou should make sure you don't fire RPCs before you load another scene (which doesn't contain the same GameObjects and PhotonViews). You can call this in OnJoinedRoom.\nThis uses Application.LoadLevel.")]
    public class PhotonLoadLevelByName : plyBlock
    {

        [plyBlockField(ShowName=true, ShowValue=true, DefaultObject=typeof(String_Value), Name="name", SubName="Level Name", Description="Name of the level to load. Make sure it's available to all clients in the same room.", EmptyValueName="-null-")] 
        public String_Value levelName;


        public override void Created()
        {
            // Validity depends only on the field being present, not on the string it yields. An
            // empty string is still passed to LoadLevel.
            blockIsValid = levelName != null;
        }


        public override BlockReturn Run(BlockReturn param)
        {
            // The name is evaluated each time the block runs, so a field backed by a variable can
            // load a different scene on each run.
            PhotonNetwork.LoadLevel(levelName.RunAndGetString());


            // Continue is returned straight after the load call, without waiting for the scene to
            // finish loading.
            return BlockReturn.Continue;
        }
    }
}
