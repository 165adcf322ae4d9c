/*
 * Calls a named RPC method on a PhotonView with zero to four arguments. It acts only while the
 * game is playing and the client is in a room, or in offline mode. Otherwise it does nothing and
 * continues. The view comes from the chosen game object or, when that field is empty, from the
 * owning blox. The target is the player field when it is set, and otherwise the targets group.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon View", "RPC", Type = BlockType.MainAction, ShowName = "RPC", Order=50, Description="Call a RPC method of this GameObject on remote clients of this room (or on all, inclunding this client).\n\n<b>Note:</b> The target PhotonView needs to have the specified method defined in order for this to work. If you don't want to handle this you could use RPC Blox instead.")]
    public class PhotonRPC : plyBlock
    {
        [plyBlockField(ShowName=true, ShowValue=true, Name="to view", SubName="Photon View Game Object", Description="The target photonView where the RPC is going to be called.", EmptyValueName="-own-")] 
        public GameObject_Value view;
        [plyBlockField(ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), Name = "method", SubName = "Method Name", Description = "The name of a fitting method that was has the RPC attribute.", EmptyValueName = "-null-")]
        public String_Value method;
        /// <summary>
        /// Defaults to AllBuffered. It is ignored whenever the player field is set.
        /// </summary>
        [plyBlockField(ShowName=true, ShowValue=true, CustomValueStyle="plyBlox_BoldLabel", Name="targets", SubName="targets", Description="The group of targets and the way the RPC gets sent.")] 
        public PhotonTargets targets = PhotonTargets.AllBuffered;
        /// <summary>
        /// Run casts this object with as, so a value that is not a PhotonPlayer becomes null and is
        /// passed to RPC as the target.
        /// </summary>
        [plyBlockField(ShowName=true, ShowValue=true, Name="or player", SubName="Target PhotonPlayer", Description="[Optional] The target PhotonPlayer which is going to receive this message. This value will replace the 'targets' parameter.", EmptyValueName="-null-")] 
        public SystemObject_Value player;


        /// <summary>
        /// The four parameters are read as a prefix, and the first gap ends it. Setting 1, 2 and 4
        /// sends only 1 and 2, because the three-parameter check fails on param3 and the
        /// two-parameter check passes.
        /// </summary>
        [plyBlockField(ShowName = true, ShowValue = true, Name = "with param 1=", SubName = "parameters", Description = "[Optional] Parameter to send.", EmptyValueName="-null-")]
        public plyValue_Block param1;
        [plyBlockField(ShowName = true, ShowValue = true, Name = ", 2=", SubName = "parameters", Description = "[Optional] Parameter to send.", EmptyValueName = "-null-")]
        public plyValue_Block param2;
        [plyBlockField(ShowName = true, ShowValue = true, Name = ", 3=", SubName = "parameters", Description = "[Optional] Parameter to send.", EmptyValueName = "-null-")]
        public plyValue_Block param3;
        [plyBlockField(ShowName = true, ShowValue = true, Name = "and 4=", SubName = "parameters", Description = "[Optional] Parameter to send.", EmptyValueName = "-null-")]
        public plyValue_Block param4;


        public override void Created()
        {
            // The block is valid only when a method field is set. Run then rejects an empty method
            // string separately.
            blockIsValid = method != null;
        }

        
        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // Offline mode alone is enough to proceed, even outside play mode.
            if ((Application.isPlaying == true && PhotonNetwork.inRoom == true) || 
                PhotonNetwork.offlineMode)
            {
                // When no view object is chosen, PhotonView.Get receives the blox component
                // itself, so the view is looked up from the blox's own game object.
                PhotonView photonview = view == null ? PhotonView.Get(owningBlox) : PhotonView.Get(view.RunAndGetGameObject());
                if (photonview == null)
                {
                    // Error ends the block before any RPC is sent.
                    Log(LogType.Error, "Could not found any PhotonView on " + owningBlox);
                    return BlockReturn.Error;
                }

                string methodName = method == null ? null : method.RunAndGetString();
                // An empty string from a set field is rejected the same way as a missing field.
                if (string.IsNullOrEmpty(methodName))
                {
                    Log(LogType.Error, "RPC Method can't be empty.");
                    return BlockReturn.Error;
                }

                // Each argument is evaluated once per send, in order 1 to 4, as the array is
                // built.
                if (param1 != null && param2 != null && param3 != null && param4 != null)
                {
                    // The player field is evaluated again at the send, so its current value is
                    // used rather than one cached earlier.
                    if (player != null)
                        photonview.RPC(methodName, player.RunAndGetSystemObject() as PhotonPlayer, 
                            new object[]{param1.RunAndGetValue(), param2.RunAndGetValue(), param3.RunAndGetValue(), param4.RunAndGetValue()});
                    else
                        photonview.RPC(methodName, targets,
                        new object[] { param1.RunAndGetValue(), param2.RunAndGetValue(), param3.RunAndGetValue(), param4.RunAndGetValue() });
                }
                else if (param1 != null && param2 != null && param3 != null){
                    // The three-parameter case is reached only when param4 is empty.
                    if (player != null)
                        photonview.RPC(methodName, player.RunAndGetSystemObject() as PhotonPlayer, 
                            new object[]{param1.RunAndGetValue(), param2.RunAndGetValue(), param3.RunAndGetValue()});
                    else
                        photonview.RPC(methodName, targets,
                            new object[] { param1.RunAndGetValue(), param2.RunAndGetValue(), param3.RunAndGetValue() });
                }
                else if (param1 != null && param2 != null)
                {
                    // The two-parameter case is reached when param3 is empty, whatever param4
                    // holds.
                    if (player != null)
                    photonview.RPC(methodName, player.RunAndGetSystemObject() as PhotonPlayer, 
                        new object[]{param1.RunAndGetValue(), param2.RunAndGetValue()});
                    else
                        photonview.RPC(methodName, targets,
                            new object[] { param1.RunAndGetValue(), param2.RunAndGetValue() });
                }
                else if (param1 != null)
                {
                    // A single argument is still wrapped in a one-element object array.
                    if (player != null)
                        photonview.RPC(methodName, player.RunAndGetSystemObject() as PhotonPlayer, new object[] { param1.RunAndGetValue() });
                    else
                        photonview.RPC(methodName, targets,
                            new object[] { param1.RunAndGetValue() });
                }
                else
                {
                    // With no parameters set, the RPC is sent with no argument array at all.
                    if(player != null)
                        photonview.RPC(methodName, player.RunAndGetSystemObject() as PhotonPlayer);
                    else
                        photonview.RPC(methodName, targets);
                }
            }

            // Continue is returned both after a send and when the play, room and offline condition
            // fails. A caller cannot tell from the result whether an RPC went out.
            return BlockReturn.Continue;
        }
    }
}
