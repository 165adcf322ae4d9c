/*
 * Loads a scene by build index through PhotonNetwork.LoadLevel. Created marks the block valid only
 * when the number field is set. Run reads levelName without a null check, so it depends on that
 * field being set.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon Network", "Load Level by Number", Type = BlockType.MainAction, ShowName = "Photon Load Level by", Order = 50, Description="Wraps loading a level to pause the network mesage-queue. Optionally syncs the loaded level in a room.\n\nWhile loading levels, it makes sense to not dispatch messages received by other players.\nThis method takes care of that by setting PhotonNetwork.isMessageQueueRunning = false and enabling the queue when the level was loaded.\n\nTo sync the loaded level in a room, set PhotonNetwork.automaticallySyncScene to true.\nThe Master Client of a room will then sync the loaded level with every other player in the room.\n\nYou should make sure you don't fire RPCs before you load another scene (which doesn't contain the same GameObjects and PhotonViews). You can call this in OnJoinedRoom.\nThis uses Application.LoadLevel.")]
    public class PhotonLoadLevelByNumber : plyBlock
    {

        [plyBlockField(ShowName=true, ShowValue=true, DefaultObject=typeof(Int_Value), Name="number", SubName="Level Number", Description="Number of the level to load. When using level numbers, make sure they are identical on all clients.", EmptyValueName="-0-")] 
        public Int_Value levelName;


        public override void Created()
        {
            // Validity depends only on the field being present, not on the number it yields. Any
            // int, including a negative one, is passed on.
            blockIsValid = levelName != null;
        }


        public override BlockReturn Run(BlockReturn param)
        {
            // The int overload of LoadLevel takes a zero-based build index, so 2 loads the third
            // scene in the build list.
            PhotonNetwork.LoadLevel(levelName.RunAndGetInt());


            // Continue is returned straight after the load call, without waiting for the scene to
            // finish loading.
            return BlockReturn.Continue;
        }
    }
}
