/*
 * Sends every call to one fixed RPC method, BloxRPC, on a PhotonView. The call carries the chosen
 * method name and up to four parameters in a five-slot argument array. Like the plain RPC block,
 * it acts only while playing in a room or in offline mode. It picks the view from a chosen object
 * or the owning blox. It sends to one PhotonPlayer when the player field is set and to the targets
 * group otherwise.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon View", "RPC Blox", Type = BlockType.MainAction, ShowName = "RPC Blox", Order = 50, Description="Call a RPC method of this GameObject on remote clients of this room (or on all, inclunding this client).\n\n<b>Note:</b> The target PhotonView blox needs to have a blox RPC Event setup.")]
    public class PhotonRPCBlox : plyBlock
    {
        [plyBlockField(ShowName=true, ShowValue=true, Name="to view", SubName="Photon View Game Object", Description="The target photonView where the RPC is going to be called.", EmptyValueName="-own-")] 
        public GameObject_Value view;
        [plyBlockField(ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), Name = "method", SubName = "Method Name", Description = "The name of a fitting method that was has the RPC attribute.", EmptyValueName = "-null-")]
        public String_Value method;
        [plyBlockField(ShowName=true, ShowValue=true, CustomValueStyle="plyBlox_BoldLabel", Name="targets", SubName="targets", Description="The group of targets and the way the RPC gets sent.")] 
        public PhotonTargets targets = PhotonTargets.AllBuffered;
        [plyBlockField(ShowName=true, ShowValue=true, Name="or player", SubName="Target PhotonPlayer", Description="[Optional] The target PhotonPlayer which is going to receive this message. This value will replace the 'targets' parameter.", EmptyValueName="-null-")] 
        public SystemObject_Value player;


        [plyBlockField(ShowName = true, ShowValue = true, Name = "with param 1=", SubName = "parameters", Description = "[Optional] Parameter to send.", EmptyValueName="-null-")]
        public plyValue_Block param1;
        [plyBlockField(ShowName = true, ShowValue = true, Name = ", 2=", SubName = "parameters", Description = "[Optional] Parameter to send.", EmptyValueName = "-null-")]
        public plyValue_Block param2;
        [plyBlockField(ShowName = true, ShowValue = true, Name = ", 3=", SubName = "parameters", Description = "[Optional] Parameter to send.", EmptyValueName = "-null-")]
        public plyValue_Block param3;
        [plyBlockField(ShowName = true, ShowValue = true, Name = "and 4=", SubName = "parameters", Description = "[Optional] Parameter to send.", EmptyValueName = "-null-")]
        public plyValue_Block param4;

        /// <summary>
        /// Every send uses this method name. The user's method name travels as data in slot 0 of
        /// the argument array instead.
        /// </summary>
        private const string RPC = "BloxRPC";

        public override void Created()
        {
            blockIsValid = true;
        }

        
        public override void Initialise()
        {
        }



        public override BlockReturn Run(BlockReturn param)
        {
			if ((Application.isPlaying == true && PhotonNetwork.inRoom == true) || 
                PhotonNetwork.offlineMode)
            {
                // With no owning blox the block returns Stop, not Error, before any view lookup.
                if(owningBlox == null)
                {
                    return BlockReturn.Stop;
                }

                // When no view object is chosen, PhotonView.Get receives the owning blox
                // component, so its own game object is searched.
                PhotonView photonview = view == null ? PhotonView.Get(owningBlox) : PhotonView.Get(view.RunAndGetGameObject());
                if (photonview == null)
                {
                    Log(LogType.Error, "Could not found any PhotonView on " + owningBlox);
                    return BlockReturn.Error;
                }

                string methodName = method == null ? null : method.RunAndGetString();
                if(string.IsNullOrEmpty(methodName))
                {
                    // A warning is logged, but the block still returns Error, so the chain stops
                    // just as it does for a missing view.
                    Log(LogType.Warning, "RPC Method can't be empty.");
                    return BlockReturn.Error;
                }

                // The array always has five slots: the name, then param1 to param4, with null in
                // each slot that is unset or not reached. For example, if only param1 and param3
                // are set, the array is {name, p1, null, null, null}, because param3 counts only
                // after param2.
                object[] pr = new object[] { methodName, null, null, null, null };

                // Parameters are evaluated only in the branch that matches, once each, in order.
                if (param1 != null && param2 != null && param3 != null && param4 != null)
                {
                    pr = new object[] { methodName, param1.RunAndGetValue(), param2.RunAndGetValue(), param3.RunAndGetValue(), param4.RunAndGetValue() };
                }
                else if (param1 != null && param2 != null && param3 != null)
                {
                    pr = new object[] { methodName, param1.RunAndGetValue(), param2.RunAndGetValue(), param3.RunAndGetValue(), null };
                }
                else if (param1 != null && param2 != null)
                {
                    pr = new object[] { methodName, param1.RunAndGetValue(), param2.RunAndGetValue(), null, null };
                }
                else if (param1 != null)
                {
                    pr = new object[] { methodName, param1.RunAndGetValue(), null, null, null };
                }

                // When the player field is set but yields null or something that is not a
                // PhotonPlayer, nothing is sent. The targets group is not used as a fallback.
                if (player != null)
                {
                    // The player value is evaluated up to three times here: once for each check
                    // and once more for the send.
                    if (player.RunAndGetSystemObject() != null)
                    {
                        PhotonPlayer photonPlayer = player.RunAndGetSystemObject() as PhotonPlayer;
                        if (photonPlayer != null)
                        {
                            photonview.RPC(RPC, player.RunAndGetSystemObject() as PhotonPlayer, pr);
                        }
                    }
                }
                else
                {
                    // The targets group is used only when the player field is empty.
                    photonview.RPC(RPC, targets, pr);
                }
            }

            // Continue is returned on every path that gets this far, including when no player
            // matched and nothing was sent.
            return BlockReturn.Continue;
        }
    }
}
