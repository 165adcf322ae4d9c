/*
 * Reads the current text of a Unity UI InputField and returns it as a string value. Created marks
 * the block valid and turns caching on when no target is set. Run picks the target GameObject, or
 * the owning blox's GameObject when the field is empty. It looks up the InputField if none is
 * held, copies its text into value, and drops the reference afterwards unless caching is on.
 */
using UnityEngine;
using UnityEngine.UI;

using plyBloxKit;

namespace CustomBlox
{
	[plyBlockAttribute("Dordafen Games", "UI", "Get Input Value",
		BlockType.Value,
		ReturnValueType = typeof(String_Value), // type of the value this block returns 
		ShowName = "Get Input Value", // name of the block as shown in the Blox Editor
		Description = "Get input value.") ]
	public class UIGUIGetInputValue : String_Value 
	{
		[plyBlockFieldAttribute("from",
            SubName = "Value - Text",
            ShowName = true, ShowValue = true,
            EmptyValueName = "-null-",
            Description = "The Text component from where to get the value.") ]
        public GameObject_Value target;

        [plyBlockFieldAttribute("Cache target",
            Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-") ]
        public bool cacheTarget;

        /// <summary>
        /// Kept between runs only when cacheTarget is true; otherwise Run clears it, so the
        /// component lookup repeats every time.
        /// </summary>
        private InputField ct;

        public override void Created ()
		{
            blockIsValid = true;
            // With no target the component always comes from the owning blox itself, which does
            // not change, so caching is forced on.
            if (target == null)
                cacheTarget = true;
        }

        public override BlockReturn Run (BlockReturn param)
		{
            GameObject go = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();

            // The target block is still evaluated above on every run, but a held component is used
            // even if that target now returns another object.
            if (ct == null) ct = go.GetComponent<InputField>();

            if (ct == null)
            {
                Log(LogType.Error, "The component could not be found on the target object.");
                return BlockReturn.Error;
            }

            value = ct.text;
            if (!cacheTarget) ct = null;

            return BlockReturn.OK;
        }
    }
}
