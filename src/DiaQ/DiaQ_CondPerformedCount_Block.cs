/*
 * Reads how many times a quest condition has been performed. The condition input is evaluated as a
 * plain object on every run and must resolve to a DiaQuestCondition. That condition's
 * performedTimes counter becomes the block's integer value.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;
using DiaQ;


namespace DiaQ
{
	[plyBlockAttribute("Dialogue and Quest", "DiaQ", "Condition Performed Count", blockType=BlockType.Value,
	                   Order=1, ShowIcon="diaq",
	                   ReturnValueString="Integer", ReturnValueType=typeof(Int_Value),
	                   CustomStyle="plyBlox_VarYellowDark",
	                   Description="Returns how many times the condition has been performed. Once this value reaches a target value the condition will be considered completed.")]
	/// <summary>
	/// How many times condition has been performed.
	/// </summary>
	public class DiaQ_CondPerformedCount_Block : Int_Value
	{
		[plyBlockField("Condition", ShowAfterField="performed count", ShowName=false, ShowValue=true, EmptyValueName="-invalid-", SubName="Condition", Description="Condition to look at.")]
		public SystemObject_Value condition;
		
		public override void Created()
		{
			blockIsValid = condition != null;
			if(!blockIsValid) {
				Log(LogType.Error, "The Condition to check must be provided.");
			}
		}
		
		public override BlockReturn Run (BlockReturn param)
		{
			// The as-cast gives null both for a null result and for any object that is not a
			// DiaQuestCondition. Both cases end in the error below and leave value unchanged.
			DiaQuestCondition c = condition.RunAndGetSystemObject() as DiaQuestCondition;
			if(c == null) {
				Log(LogType.Error, "The field must contain a reference to a valid quest condition.");
				return BlockReturn.Error;
			}
			// The counter is only read here. Nothing in this block increments it or compares it to
			// a target.
			value = c.performedTimes;
			return BlockReturn.Normal;
		}
	}
}
