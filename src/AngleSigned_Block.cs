/*
 * Evaluates its two vector inputs on every run and passes them to plyUtil.AngleSigned, with the
 * world up vector as the reference axis. The float result is stored as the block's value. Created
 * marks the block invalid and logs an error unless both inputs are set.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;

[plyBlockAttribute("Math", "Misc", "Angle Signed",
  blockType=BlockType.Value,
  ShowName="Angle Signed",
  ReturnValueString="Float",
  ReturnValueType=typeof(Float_Value),
  Description="Returns signed angle between two direction vectors."
)]
/// <summary>
/// Angle block, which returns a signed angle, actually always just calls plyUtil.AngleSigned.
/// </summary>
public class AngleSigned_Block : Float_Value
{
	[plyBlockField("between", ShowName = true, ShowValue = true, Description="Here you will probably want to use the Forward vector of the object.")]
	public Vector3_Value v1;
	[plyBlockField("and", ShowName = true, ShowValue = true, Description="This is normally the direction vector between the 1st object and a 2nd object.")]
	public Vector3_Value v2;
	
	public override void Created()
	{
		blockIsValid = v1 != null && v2 != null;
		if(!blockIsValid) {
			Log(LogType.Error, "Both fields must be set");
		}
	}

	public override BlockReturn Run(BlockReturn param)
	{
		// Both inputs are evaluated again on every run. Nothing is cached between runs.
		value = plyCommon.plyUtil.AngleSigned(v1.RunAndGetVector3(), v2.RunAndGetVector3(), Vector3.up);
		return BlockReturn.Normal;
	}
}
