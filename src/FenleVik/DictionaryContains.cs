/*
 * Math block that sets its Bool_Value to whether a named Dictionary<string, object> holds a key.
 * The dictionary is looked up as a temp variable on the owning event first and only then as a
 * local on the owning blox, and it is never created when missing.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "System", "Dictionary Contains Key", BlockType.Math,
         ReturnValueType   = typeof(Bool_Value),
        ShowName           = "Dictionary contains",
        ReturnValueString  = "Return Bool",
        Description        = "Returns True if the Dictionary contains the specified key."
    )]
    public class DictionaryContains : Bool_Value
    {
        [plyBlockField("key",
                       ShowName          = true,
                       ShowValue         = true,
                       DefaultObject     = typeof(String_Value),
                       EmptyValueName    = "Key",
                       Description       = "Name of key for this value on the Dictionary."
        )]
        public String_Value key;

        [plyBlockField("from",
                       ShowName          = true,
                       ShowValue         = true,
                       DefaultObject     = typeof(String_Value),
                       EmptyValueName    = "ABC",
                       Description       = "Name of the Dictionary."
        )]
        public String_Value name;

        public DictionaryContains() { }


        public override BlockReturn Run(BlockReturn param)
        {
            string desired = name == null ? null : name.RunAndGetString();
            System.Collections.Generic.Dictionary<string, object> dict = null;

            // A temp variable with this name that is not a Dictionary ends the search: the local
            // is not checked and Run returns Error.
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
                // A missing dictionary is reported as an error rather than as False, so the
                // dictionary must exist before this block runs.
                Debug.LogError("Name for Dictionary is undefined on " + owningBlox, owningBlox.gameObject);
                return BlockReturn.Error;
            }

            string key = this.key == null ? null : this.key.RunAndGetString();

            // A null key is never in the Dictionary.
            value = key != null && dict.ContainsKey(key);

            // param is returned unchanged; the answer travels in value.
            return param;
        }
    }
}
