/*
 * Block that deletes one key from a named Dictionary<string, object>, found as a temp variable on
 * the owning event or, failing that, as a local on the owning blox. It never creates the
 * dictionary; a missing dictionary logs an error and returns Error.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "System", "Dictionary Remove", BlockType.Void,
        ShowName    = "Remove",
        Order        = 50,
        Description  = "Removes a value to the specified Dictionary."
    )]
    public class DictionaryRemove : plyBlock
    {
        
        [plyBlockField("from Dictionary",
                       ShowName          = true,
                       ShowValue         = true,
                       DefaultObject     = typeof(String_Value),
                       EmptyValueName    = "ABC",
                       Description   = "Name of the Dictionary."
        )]
        public String_Value name;

        [plyBlockField("key",
                       ShowName          = true,
                       ShowValue         = true,
                       DefaultObject     = typeof(String_Value),
                       EmptyValueName    = "Key",
                       Description       = "Name of unique key for this value on the Dictionary."
        )]
        public String_Value key;


        System.Collections.Generic.Dictionary<string, object> dict;

        public DictionaryRemove() { }

        public override void Created() 
        {
            // Only the name is required; an empty key is caught in Run.
            blockIsValid = name != null;
        }

        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {
            string desired = name == null ? null : name.RunAndGetString();
            System.Collections.Generic.Dictionary<string, object> dict = null;

            // Temp takes precedence: a temp variable with this name hides a local of the same
            // name, even when the temp holds something other than a Dictionary.
            if (owningEvent.TempVariableDefined(desired))
            {
                dict = owningEvent.GetTempVarValue(desired) as System.Collections.Generic.Dictionary<string, object>;
            }
            else if (owningBlox.LocalVariableDefined(desired))
            {
                dict = owningBlox.GetLocalVarValue(desired) as System.Collections.Generic.Dictionary<string, object>;
            }

            if (dict == null)
            {
                Debug.LogError("Name for Dictionary is undefined on " + owningBlox, owningBlox.gameObject);
                return BlockReturn.Error;
            }             

            string key = this.key == null ? null : this.key.RunAndGetString(); 

            // A missing or null key is reported as an error rather than ignored.
            if (key != null && dict.ContainsKey(key))
            {
                dict.Remove(key);
            }
            else
            {
                // For example, removing the same key twice succeeds the first time and logs this
                // message and returns Error the second time.
                Debug.LogError(string.Format("Could not found the key: {0} in Dictionary: {1}.", key, desired));
                return BlockReturn.Error;
            }
           
            return BlockReturn.OK;
        }
    }
}
