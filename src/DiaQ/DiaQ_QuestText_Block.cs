/*
 * Resolves a quest from its object input on every run and copies that quest's text into the
 * block's string value. An error is reported when the input is empty at creation or resolves to
 * something other than a DiaQuest.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;
using DiaQ;

namespace DiaQ
{
	[plyBlockAttribute("Dialogue and Quest", "DiaQ", "Quest Text", blockType=BlockType.Value,
	                   Order=1, ShowIcon="diaq",
	                   ReturnValueString="String", ReturnValueType=typeof(String_Value),
	                   CustomStyle="plyBlox_VarYellowDark",
	                   Description="Returns quest text.")]
	/// <summary>
	/// Quest text.
	/// </summary>
	public class DiaQ_QuestText_Block : String_Value
	{
		/// <summary>
		/// The editor default is a DiaQ_GetQuest_plyBlock, which supplies the quest object this
		/// block reads.
		/// </summary>
		[plyBlockField("DiaQ Quest Text", ShowName=true, ShowValue=true, SubName="Target - SystemObject (Quest)", DefaultObject=typeof(DiaQ_GetQuest_plyBlock), Description="The quest for which to get text from.")]
		public SystemObject_Value q;
		
		public override void Created()
		{
			blockIsValid = q != null;
			if(!blockIsValid) {
				Log(LogType.Error, "The Quest field must be set.");
			}
		}
		
		public override BlockReturn Run (BlockReturn param)
		{
			// A null result and a non-quest object both fail the cast. Either one ends in an error
			// with value untouched.
			DiaQuest quest = q.RunAndGetSystemObject() as DiaQuest;
			if(quest == null) {
				Log(LogType.Error, "A valid quest was not specified.");
				return BlockReturn.Error;
			}
			
			value = quest.text;
			
			return BlockReturn.Normal;
		}
	}
}
