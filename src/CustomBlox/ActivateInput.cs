using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using plyBloxKit;

namespace CustomBlox {
    /// <summary>
    /// Activates or deactivates the InputField component.
    /// </summary>
    [plyBlockAttribute("Dordafen Games", "UI", "Activate Input", BlockType.Action, Description = "Set text value.")]
    public class ActivateInput : plyBlock {

        /// <summary>
        /// Option to determine if the target should be activated or not.
        /// </summary>
        public enum ActiveOption { Activate, Deactivate }
        [plyBlockField("ActiveOption", SubName = "ActiveOption", ShowName = false, ShowValue = true, EmptyValueName = "-null-", CustomValueStyle = "plyBlox_BoldLabel", Description = "Should be activated or not.")]
        public ActiveOption option;
        [plyBlockField("input", SubName = "InputField", ShowName = true, ShowValue = true, EmptyValueName = "-null-", Description = "The InputField component to activate.")]
        public GameObject_Value target;
        [plyBlockField("Cache target", Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
        public bool cacheTarget;


        InputField ct;

        public override void Created() {
            // A null target means the block's own object, which cannot change, so caching is
            // forced on.
            blockIsValid = true;
            if (target == null)
                cacheTarget = true;
        }


        public override BlockReturn Run(BlockReturn param) {
            GameObject go;

            // Find our Target object
            if (target == null)
                go = owningBlox.gameObject;
            else
                go = target.RunAndGetGameObject();

            // Are we caching the target? And are we sure we already did?
            if (ct == null) {
                // The lookup runs only when no reference is held. Once a reference is cached, it
                // is reused even if the target would later resolve to another object.
                ct = go.GetComponent<InputField>();
            }

            // Did we find the component?
            if (ct == null) {
                Log(LogType.Error, "The component could not be found on the target object.");
                // ct is still null here, so there is no cached reference to clear.
                return BlockReturn.Error;
            }

            // Determine if we turn the target on or off
            if (option == ActiveOption.Deactivate) {
                ct.DeactivateInputField();
            }
            else {
                ct.ActivateInputField();
            }

            // if we are not caching the target, then set it to null
            if (!cacheTarget)
                ct = null;

            return BlockReturn.OK;
        }
    }
}
