/*
 * A plyBlox variable block that reads a string from its input block, puts a '#' in front when the
 * string has none, and parses it with Unity's ColorUtility into this block's Color value. It then
 * returns the incoming param unchanged.
 */
using UnityEngine;
using UnityEngine.Rendering;
using plyBloxKit;

[plyBloxKit.plyBlock("Dordafen Games", "Color Utility", "Parse Html String to Color", BlockType.Variable, ReturnValueType = typeof(Color_Value), ShowName = "Parse Html", ReturnValueString = "Return String", Description = "Returns Color from a hexadecimal string in the format RRGGBB.")]
public class ColorUtilityParseHtmlString : Color_Value
{
    [plyBloxKit.plyBlockField("string", ShowName = true, ShowValue = true, ShowAfterField = "to Color", DefaultObject = typeof(String_Value), EmptyValueName = "-null-", Description = "The color HTML string to convert to Color value.")]
    public String_Value color;

    public override BlockReturn Run(BlockReturn param)
    {
        string col = color.RunAndGetString();
        // Contains looks at the whole string, so a '#' in any position stops the prefix from being
        // added.
        if (!col.Contains("#"))
        {
            col = "#" + col;
        }
        ColorUtility.TryParseHtmlString(col, out this.value);
        return param;
    }
}
