/*
 * Block that converts the Color from its Color input into a six-digit hexadecimal text value in
 * RRGGBB form, with no leading hash and no alpha, and stores it as its string value.
 */
using UnityEngine;
using plyBloxKit;

[plyBlockAttribute("LorvaLin", "Color Utility", "To Html String RGB", BlockType.BlockCode, 
	ReturnValueType = typeof(String_Value), 
	ShowName = "",
	ReturnValueString = "Return String",
	Description="Returns the color as a hexadecimal string in the format RRGGBB.")]
public class ColorUtilityToHtmlStringRGB : String_Value {
	[plyBlockField("Color", ShowName = true, ShowValue = true, ShowAfterField = "To Html String RGB",
		DefaultObject = typeof(Color_Value),
		EmptyValueName = "-null-",
		Description="The color to be converted.")]
	public Color_Value color;
	public override BlockReturn Run(BlockReturn param){ 
		// Each channel is scaled to 0–255 and written as two uppercase hex digits, so pure red (1,
		// 0, 0) gives "FF0000".
		value = ColorUtility.ToHtmlStringRGB(color.RunAndGetColor());
		return param;
    }	
}
