/*
 * Evaluates an integer input, reads the curve at that position, and stores the curve result plus
 * one as its float value.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;

[plyBlockAttribute("Math", "Misc", "Curve", blockType=BlockType.Value,
  ReturnValueString="Float", ReturnValueType=typeof(Float_Value),
  Description="Returns a value on a curve."
)]
/// <summary>
/// Curve block.
/// </summary>
public class Curve_Block : Float_Value
{
	[plyBlockField("Curve", ShowName = false, ShowValue = false)]
	public plyCurve	curve = new plyCurve(50,0, 100000);
	/// <summary>
	/// The editor default is an Int_Value. If this field is left empty, Created marks the block
	/// invalid.
	/// </summary>
	[plyBlockField("Curve", ShowName = true, ShowValue = true, DefaultObject=typeof(Int_Value), Description="The input value.")]
	public Int_Value v_in;
	
	public override void Created()
	{
		blockIsValid = v_in != null;
		if(!blockIsValid) {
			Log(LogType.Error, "Input value must be specified");
		}
	}

	public override BlockReturn Run(BlockReturn param)
	{
		// The int is widened to float before the lookup. Then 1 is added to whatever GetXValue
		// returns.
		value = curve.GetXValue((float)v_in.RunAndGetInt()) + 1;
		return BlockReturn.Normal;
	}
}
