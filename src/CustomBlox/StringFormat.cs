/*
 * Builds a string value by passing a format string and up to four block-supplied arguments to
 * string.Format, and stores the result in the inherited value field. Run checks the argument slots
 * from first to fourth and uses the longest run of filled slots from the start. The format block
 * is evaluated once per run, and the argument blocks are evaluated in order after it.
 */
using UnityEngine;
using plyBloxKit;

namespace CustomBlox
{
	[plyBlockAttribute("Dordafen Games", "System", "String Format",
		BlockType.Value, 
		ReturnValueType 	= typeof(String_Value),
		ShowName 			= "String", 
		CustomStyle 		= "plyBlox_VarYellowDark",
		ReturnValueString	= "Return String",
		Description = "Replaces one or more format items in a specified string with the string representation of the specified object.") ]
	public class StringFormat : String_Value 
	{
		[plyBlockFieldAttribute("Format",
			ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), 
			EmptyValueName = "{0}", 
			Description = "The string with you want to format.") ]
		public String_Value format;

		[plyBlockFieldAttribute("with Args 0,",
			ShowName = true, ShowValue = true, 
			EmptyValueName = "null", 
			Description = "The value for the string format.") ]
		public plyValue_Block value1;
		[plyBlockFieldAttribute("1,",
			ShowName = true, ShowValue = true, 
			EmptyValueName = "null", 
			Description = "The value for the string format.") ]
		public plyValue_Block value2;
		[plyBlockFieldAttribute("2,",
			ShowName = true, ShowValue = true, 
			EmptyValueName = "null", 
			Description = "The value for the string format.") ]
		public plyValue_Block value3;
		[plyBlockFieldAttribute("3,",
			ShowName = true, ShowValue = true, 
			EmptyValueName = "null", 
			Description = "The value for the string format.") ]
		public plyValue_Block value4;

		public override BlockReturn Run (BlockReturn param)
		{
			// Only filled slots counted from the start are used. If value1 and value3 are set but
			// value2 is empty, the value1-only branch is taken and value3 never runs. Example:
			// format "{0}-{1}" with value1=3 and value2=4 gives "3-4". A placeholder index beyond
			// the supplied arguments makes string.Format throw a FormatException.
			if (value1 != null && value2 != null && value3 != null && value4 != null)
				value = string.Format (format.RunAndGetString (), value1.RunAndGetValue (), value2.RunAndGetValue (), value3.RunAndGetValue (), value4.RunAndGetValue ()); 
			else if (value1 != null && value2 != null && value3 != null)
				value = string.Format (format.RunAndGetString (), value1.RunAndGetValue (), value2.RunAndGetValue (), value3.RunAndGetValue ()); 
			else if (value1 != null && value2 != null )
				value = string.Format (format.RunAndGetString (), value1.RunAndGetValue (), value2.RunAndGetValue ()); 
			else if (value1 != null)
				value = string.Format (format.RunAndGetString (), value1.RunAndGetValue ()); 
			else
				value = string.Format (format.RunAndGetString ()); 
			// The incoming param is passed back unchanged, and the formatted text is left in
			// value.
			return param;
		}
	}

}
