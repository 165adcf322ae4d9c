/*
 * Reads the text shown by a Unity UI Text component into this block's string value. With no
 * target, the owning blox's GameObject is used and caching is forced on in Created. Otherwise the
 * Text reference is released after each run unless cacheTarget is set, so the next run looks it up
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

using plyBloxKit;

namespace CustomBlox
{
	[plyBlockAttribute("Dordafen Games", "UI", "Get Text",
		BlockType.Value,
		ReturnValueType = typeof(String_Value), // type of the value this block returns 
		ShowName = "Get Text", // name of the block as shown in the Blox Editor
		Description = "Get text value.") ]
	public class UIGUIGetText : String_Value 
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
        /// Holds the Text component; it stays set after Run only while cacheTarget is true.
        /// </summary>
        private Text ct;

        public override void Created ()
		{
            blockIsValid = true;
            // An empty target always means the owning blox's own GameObject, so holding its
            // component across runs is always allowed.
            if (target == null)
                cacheTarget = true;
        }

        public override BlockReturn Run (BlockReturn param)
		{
            GameObject go = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();

            // A held reference wins over whatever the target block returned this run.
            if (ct == null) ct = go.GetComponent<Text>();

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
