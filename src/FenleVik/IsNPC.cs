/*
 * Condition block that is true when the target GameObject carries an NPCController component.
 * Created makes sure the game globals exist. Run requires both a target input and a resolved
 * object, and errors otherwise.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
	[plyBlockAttribute("LorvaLin", "plyGame", "Is NPC", BlockType.BlockCondition,
		ReturnValueType = typeof(Bool_Value),
		ShowName = "Is",
		ReturnValueString = "Return Bool", 
		Description = "Returns true if the specified target is an NPC.")]
    public class IsNPC : Bool_Value
    {
		[plyBlockField("target", ShowName = false, ShowValue = true, EmptyValueName = "-self-", ShowAfterField = "an NPC?",
			SubName = "Target - GameObject",
			Description = "The target game object.")]
        public GameObject_Value target;

        public override void Created()
        {
            plyGame.GameGlobal.Create();
            blockIsValid = true;
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // Unlike the other target blocks here, an empty field does not fall back to the owning
            // object; it is an error.
            if (target == null)
            {
                Log(LogType.Error, "Can't do this if the target object is undefined.");
                return BlockReturn.Error;
            }
			// Only the presence of an NPCController component is checked.
			GameObject obj = target.RunAndGetGameObject();
			if (obj == null)
			{
				Log(LogType.Error, "Can't do this if the target object is undefined.");
				return BlockReturn.Error;
			}
			// A missing component gives false rather than an error.
			value = obj.GetComponent<plyGame.NPCController>()!=null;
			return BlockReturn.OK;
        }
    }
}
