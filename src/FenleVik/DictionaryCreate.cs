/*
 * Block that creates an empty Dictionary<string, object> and publishes it under a name, as a temp
 * variable on the owning event or a local on the owning blox depending on Type. A variable that
 * already exists keeps its value, and the new dictionary then stays only in hash. Add, Contains,
 * Count and Remove find the dictionary by that name.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "System", "Dictionary Create", BlockType.Void,
        ShowName    = "Create",
        Order        = 50,
        Description  = "Creates a Dictionary which can be accessed by a local variable created with name defined."
    )]
    public class DictionaryCreate : plyBlock
    {
        public enum Type
        {
            Temp, Local
        }

        [plyBlockField("Type",
            ShowName         = false,
            ShowValue              = true,
            CustomValueStyle  = plyBlockStyle.BoldLabel,
            ShowAfterField    = "Dictionary",
            Description      = "Either if this Dictionary is temporary or local.")]
        public Type type;

        [plyBlockField("with name",
                       ShowName          = false,
                       ShowValue         = true,
                       DefaultObject     = typeof(String_Value),
                       EmptyValueName    = "ABC",
                       Description       = "Name of the Dictionary."
        )]
        public String_Value name;

        /// <summary>
        /// Last dictionary this block built; for Local, a non-null value marks that the block has
        /// already run.
        /// </summary>
        System.Collections.Generic.Dictionary<string, object> hash;

        public DictionaryCreate() { }

        public override void Created()
        {
            // Only the name field is required for the block to be valid.
            blockIsValid = name != null;
        }

        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {

            // For a local, later runs do nothing, so an existing dictionary is never reset; a temp one
            // is created on each run.
            if (hash == null || type == Type.Temp)
            {
           
                string desired = name == null ? null : name.RunAndGetString();

                // An empty or missing name returns Error before anything is created.
                if (string.IsNullOrEmpty(desired))
                {
                    Debug.LogError("Name for Dictionary is undefined.");
                    return BlockReturn.Error;
                } 

                hash = new System.Collections.Generic.Dictionary<string, object>();

                if (type == Type.Local)
                {
                    // Existing variables are never overwritten; for example, a temp dictionary
                    // already filled by Add keeps its entries when this block runs again.
                    if (!owningBlox.LocalVariableDefined(desired))
                    {
                        owningBlox.SetLocalVarValue(desired, hash);
                    }
                }
                else 
                    if (!owningEvent.TempVariableDefined(desired))
                {
                    owningEvent.SetTempVarValue(desired, hash);
                }
            }
            return BlockReturn.OK;
        }
    }
}
