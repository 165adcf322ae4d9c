/*
 * Block that stores a value under a key in a named Dictionary<string, object> kept in a plyBlox
 * variable, and creates the dictionary when the variable does not exist. Type chooses the storage:
 * a temp variable on the owning event or a local variable on the owning blox. Run resolves the
 * dictionary, checks it and the key, evaluates the value block, and assigns the result by key. The
 * Contains, Count and Remove blocks read these dictionaries by name and check temp variables
 * before locals.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "System", "Dictionary Add", BlockType.Void,
        ShowName    = "Add",
        Order        = 50,
        Description  = "Adds a value to the specified Dictionary. Auto-create Dictionary if it does not exist."
    )]
    public class DictionaryAdd : plyBlock
    {
        /// <summary>
        /// Temp lives on the owning event; Local lives on the owning blox.
        /// </summary>
        public enum Type
        {
            Temp, Local
        }

        [plyBlockField("to",
            ShowName              = true,
            ShowValue             = true,
            CustomValueStyle      = plyBlockStyle.BoldLabel,
            Description     = "Either if this Dictionary is temporary or local.")]
        public Type type;

        [plyBlockField("Dictionary",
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

        /// <summary>
        /// Any plyValue_Block is accepted, so the stored object can be any type that block returns;
        /// an empty field stores null.
        /// </summary>
        [plyBlockField("with value", 
                       ShowName     = true,
                       ShowValue    = true,
                       DefaultObject= typeof(String_Value),
                       EmptyValueName    = "-null-",
                       Description  = "The value to add to this key of the Dictionary."
        )]
        public plyValue_Block value;

        /// <summary>
        /// A local dictionary is resolved once and cached; a temp dictionary is resolved on every run.
        /// </summary>
        System.Collections.Generic.Dictionary<string, object> dict;

        public DictionaryAdd() { }

        public override void Created()
        {
            // Only the dictionary name is required here; a missing key is caught in Run.
            blockIsValid = name != null;
        }

        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {

            // The key is evaluated before the dictionary, so it is read on every run even when the
            // local dictionary is cached.
            string key = this.key == null ? null : this.key.RunAndGetString();

            // For example, with Local and a name that no variable has yet, the first Run creates
            // and stores a new dictionary, and later runs reuse the cached one even if the name
            // field would now give another name.
            if (dict == null || type == Type.Temp)
            {
                string desired = name == null ? null : name.RunAndGetString();

                if (string.IsNullOrEmpty(desired))
                {
                    Debug.LogError("Name for Dictionary is undefined.");
                    return BlockReturn.Error;
                }

                if (type == Type.Local)
                {
                    if (!owningBlox.LocalVariableDefined(desired))
                    {
                        dict = new System.Collections.Generic.Dictionary<string, object>();
                        // Creating the dictionary on first use means no separate Create block has
                        // to run before adding.
                        owningBlox.SetLocalVarValue(desired, dict);
                    }
                    else
                    {
                        dict = owningBlox.GetLocalVarValue(desired) as System.Collections.Generic.Dictionary<string, object>;
                    }
                }
                else
                {
                    if (!owningEvent.TempVariableDefined(desired))
                    {
                        dict = new System.Collections.Generic.Dictionary<string, object>();
                        owningEvent.SetTempVarValue(desired, dict);
                    }
                    else
                    {
                        dict = owningEvent.GetTempVarValue(desired) as System.Collections.Generic.Dictionary<string, object>;
                    }
                }
            }

            // Also reached when an existing variable of that name is not a Dictionary.
            if (dict == null)
            {
                Debug.LogError("Could not found Dictionary.");
                return BlockReturn.Error;
            } 

            if (key == null)
            {
                Debug.LogError("Key for Dictionary is undefined.");
                return BlockReturn.Error;
            }
            
            // The value block is only evaluated after every check passes, so a run that returns
            // Error never evaluates it.
            object val = value == null ? null : value.RunAndGetValue();

            // A key already in the Dictionary takes the new value.
            dict[key] = val;
           
            return BlockReturn.OK;
        }
    }
}
