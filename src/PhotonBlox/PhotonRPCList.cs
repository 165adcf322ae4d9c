/*
 * Block that calls a named RPC on a PhotonView, either on a group of targets or on one player,
 * with arguments taken from a named list of the owning blox. Run resolves the view, evaluates the
 * method name, filters the list and copies it into an argument array, then sends it through
 * view.RPC. A missing view is the only case that returns Error.
 */
using UnityEngine;
using plyBloxKit;
using System.Collections.Generic;

namespace PhotonBlox
{
    /// <summary>
    /// Calls a RPC on a remote GameObject. The view must have a PhotonView
    /// </summary>
    [plyBlockAttribute("Photon", "Photon View", "RPC List", BlockType.Action,
        ShowName = "RPC List",
        Description = "Call a RPC method of this GameObject on remote clients of this room (or on all, inclunding this client).\n\n" +
        "<b>Note:</b> The target PhotonView needs to have the specified method defined in order for this to work. If you don't want to handle this you could use RPC Blox instead.",
        Order = 50)]
    public class PhotonRPCList : plyBlock
    {
        /// <summary>
        /// Left empty, the PhotonView is looked up on the owning blox instead of on a chosen
        /// GameObject.
        /// </summary>
        [plyBlockFieldAttribute("to view", ShowName = true, ShowValue = true,
            EmptyValueName = "-own-", SubName = "Photon View Game Object",
            Description = "The target photonView where the RPC is going to be called.")]
        public GameObject_Value view;

        [plyBlockFieldAttribute("method", ShowName = true, ShowValue = true,
            DefaultObject = typeof(String_Value), EmptyValueName = "-null-",
            SubName = "Method Name", Description = "The name of a fitting method that was has the RPC attribute.")]
        public String_Value method;

        [plyBlockFieldAttribute("targets", ShowName = true, ShowValue = true,
            CustomValueStyle = "plyBlox_BoldLabel", SubName = "targets", Description = "The group of targets and the way the RPC gets sent.")]
        public PhotonTargets targets;

        [plyBlockFieldAttribute("or player", ShowName = true, ShowValue = true,
            EmptyValueName = "-null-", SubName = "Target PhotonPlayer",
            Description = "[Optional] The target PhotonPlayer which is going to receive this message. This value will replace the 'targets' parameter.")]
        public SystemObject_Value player;

        /// <summary>
        /// Holds a list name, not values; the name is resolved through owningBlox.GetList at run
        /// time.
        /// </summary>
        [plyBlockFieldAttribute("parameters from list", ShowName = true, ShowValue = true,
            DefaultObject = typeof(String_Value), EmptyValueName = "-null-",
            SubName = "parameters", Description = "The name of the list from where RPC is going to take parameters.")]
        public String_Value parameters;

        public override void Created()
        {
            // Only the method field decides validity; the view, player and parameters fields may
            // all stay empty.
            blockIsValid = method != null;
        }

        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {
            PhotonView view = (this.view == null) ? PhotonView.Get(owningBlox) : PhotonView.Get(this.view.RunAndGetGameObject());
            if (view == null)
            {
                Log(LogType.Error, "Could not found any PhotonView on " + owningBlox);
                return BlockReturn.Error;
            }

            string rpcName = (method == null) ? null : method.RunAndGetString();

            // The list name is evaluated only when the parameters field is set. An unset field or a
            // missing list leaves data null and the RPC is sent without
            // arguments.
            List<object> objs = (parameters == null) ? null : owningBlox.GetList(parameters.RunAndGetString());
            object[] data = null;

            if (objs != null)
            {
                for(int i = 0, imax = objs.Count; i < imax; i++)
                {
                    object obj = objs[i];
                    // Exact type equality is used, so only entries whose runtime type is exactly
                    // UnityEngine.Object or System.Object are dropped with a warning; subclasses
                    // such as GameObject pass.
                    if(obj.GetType() == typeof(Object) || obj.GetType() == typeof(object))
                    {
                        Debug.LogWarning("Data cannot contain " + obj.GetType() + ". " + obj + " will be skipped");
                        // After RemoveAt the next entry shifts into slot i, so i and imax both
                        // step back. For [a, x, b] with x dropped at i = 1, i returns to 0, the
                        // loop raises it to 1, and b is checked next.
                        objs.RemoveAt(i);
                        i--;
                        imax--;
                    }
                }

                // An empty list gives a zero-length array rather than null.
                data = new object[objs.Count];
                for (int i = 0, imax = objs.Count; i < imax; i++)
                    data[i] = objs[i];
            }
            
            // A set player field takes precedence over targets; the value is cast with as, so
            // anything that is not a PhotonPlayer becomes a null target player.
            if (player != null)
            {
                view.RPC(rpcName, player.RunAndGetSystemObject() as PhotonPlayer, data);
            }
            else
            {
                view.RPC(rpcName, this.targets, data);
            }

            return BlockReturn.OK;
        }
    }
}
