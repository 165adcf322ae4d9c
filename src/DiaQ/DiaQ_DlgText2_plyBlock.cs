/*
 * Fetches the text of the node that the DiaQ graph manager is waiting on and stores it as the
 * block's string value. The block has no inputs, so Created always marks it valid.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;
using DiaQ;


namespace DiaQ
{
	[plyBlockAttribute("Dialogue and Quest", "DiaQ", "Dialogue Text (2)", blockType=BlockType.Value,
	                   Order=1, ShowIcon="diaq", ShowName="DiaQ Dialogue Text",
	                   ReturnValueString="String", ReturnValueType=typeof(String_Value),
	                   Description="Get the text of the active Dialogue Node. This will exclude the Quest text.")]
	/// <summary>
	/// DiaQ dialogue text block.
	/// </summary>
	public class DiaQ_DlgText2_plyBlock : String_Value
	{
		public override void Created()
		{
			blockIsValid = true;
		}
		
		public override BlockReturn Run(BlockReturn param)
		{
			// Try get currently active dialogue node.
			DiaQNode_Dlg dlg = DiaQEngine.Instance.graphManager.NodeWaitingForData() as DiaQNode_Dlg;
			// If no node is waiting, or the waiting node is not a DiaQNode_Dlg, value keeps its
			// previous contents and the run still returns Normal.
			if(dlg != null) {
				value = dlg.ParsedDialogueText(false);
			}
			
			return BlockReturn.Normal;
		}
	}
}
