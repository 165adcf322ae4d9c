/*
 * Condition block that is true when the pointer is over a UI element known to the current
 * EventSystem.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
	[plyBlockAttribute("LorvaLin", "UI", "Is Over UI", BlockType.BlockCondition,
		ReturnValueType = typeof(Bool_Value), 
		ShowName = "Is Over UI",
		ReturnValueString = "Return Bool", 
		Description = "Wheter the mouse is over a UI element.")]
		public class IsOverUI  : Bool_Value
		{
			public override BlockReturn Run(BlockReturn param){
				// The null check makes the result false in a scene with no EventSystem. The call
				// with no argument tests the mouse pointer.
				value = UnityEngine.EventSystems.EventSystem.current!=null && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
			return param;
		}
	}
}
