/*
 * Condition block that is true only when the app runs as an Android or iOS player.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
	[plyBlockAttribute("LorvaLin", "System", "Is Mobile", BlockType.BlockCondition,
		ReturnValueType = typeof(Bool_Value), 
		ShowName = "Is Mobile",
		ReturnValueString = "Return Bool", 
		Description = "Returns true if the Application platform is mobile.")]
	public class IsMobile  : Bool_Value
	{
		public override BlockReturn Run(BlockReturn param){
			// The running platform is checked, not the build target, so the editor reports false
			// even while it targets mobile.
			value = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			return param;
		}
	}
}
