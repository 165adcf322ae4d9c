/*
 * Math block that sets its Int_Value to the number of entries in a named Dictionary<string,
 * object>, which it looks up as a temp variable on the owning event before a local on the owning
 * blox. A missing dictionary, or a temp of that name holding something else, logs an error and
 * returns Error, so a result of 0 only comes from an existing empty dictionary.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "System", "Dictionary Count", BlockType.Math,
         ReturnValueType   = typeof(Int_Value),
        ShowName           = "Count",
        ReturnValueString  = "Return Any Value",
        Description        = "Return the count of Dictionary."
    )]
    public class DictionaryCount : Int_Value
    {

        [plyBlockField("of Dictionary",
                       ShowName          = true,
                       ShowValue         = true,
                       DefaultObject     = typeof(String_Value),
                       EmptyValueName    = "ABC",
                       Description       = "Name of the Dictionary."
        )]
        public String_Value name;

        public DictionaryCount() { }


        public override BlockReturn Run(BlockReturn param)
        {
            string desired = name == null ? null : name.RunAndGetString();
            System.Collections.Generic.Dictionary<string, object> dict = null;

            if (owningEvent.TempVariableDefined(desired))
            {
                dict = owningEvent.GetTempVarValue(desired) as System.Collections.Generic.Dictionary<string, object>;
            }
            else 
                if (owningBlox.LocalVariableDefined(desired))
            {
                dict = owningBlox.GetLocalVarValue(desired) as System.Collections.Generic.Dictionary<string, object>;
            }

            if (dict == null)
            {
                Debug.LogError("Name for Dictionary is undefined on " + owningBlox, owningBlox.gameObject);
                return BlockReturn.Error;
            }            

            // Count is read at run time; for example, two Adds with different keys followed by one
            // Remove give 1.
            value = dict.Count;

            return param;
        }
    }
}
