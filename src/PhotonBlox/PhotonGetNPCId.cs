/*
 * Returns the id of the PhotonNPC component on the GameObject that owns this blox, as an integer
 * value.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "plyGame", "Get NPC Id", BlockType.Value, ReturnValueType = typeof(Int_Value), ShowName = "Get NPC Id", ReturnValueString = "Return Int", Description = "Returns the NPC ID.")]
	public class PhotonGetNPCId : Int_Value
	{

		#region Private Variables
		/// <summary>
		/// Cached after the first lookup, so later runs skip GetComponent.
		/// </summary>
		PhotonNPC npc;
		#endregion

		#region Run
		public override BlockReturn Run(BlockReturn param)
		{
			if (npc == null)
			{
				npc = owningBlox.GetComponent<PhotonNPC>();
			}

			value = npc.id;

			return param;
		}
		#endregion
	}
}
