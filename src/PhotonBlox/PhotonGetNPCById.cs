/*
 * Declares a value block with an integer id field for an NPC lookup. Run passes param back without
 * reading the id field or setting value.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "plyGame", "Get NPC", BlockType.Value, ReturnValueType = typeof(SystemObject_Value), ShowName = "Get NPC", ReturnValueString = "Return PhotonNPC", Description = "Returns a NPC by its ID.")]
	public class PhotonGetNPCById : SystemObject_Value 
	{
		[plyBlockField("with Id", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), EmptyValueName = "0", Description = "The NPC ID.")]
		public Int_Value id;

		#region Run
		public override BlockReturn Run(BlockReturn param)
		{
			return param;
		}
		#endregion
	}
}
