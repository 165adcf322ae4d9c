/*
 * Block that switches Unity's quality level to the index in the Level field and passes the Apply
 * Expensive Changes flag straight to QualitySettings.SetQualityLevel.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "Render", "Change Quality Level", BlockType.Void, 
            Order        = 40,
            ShowName     = "Change Quality",
            Description  = "Set quality level.")]
    public class ChangeQualityLevel : plyBlock
    {
        [plyBlockField("Level",
            ShowName            = true,
            ShowValue           = true,
            DefaultObject       = typeof(Int_Value),
            CustomValueStyle    = plyBlockStyle.BoldLabel,
            SubName             = "Level - Int",
            EmptyValueName      = "-0-",
            Description         = "Target Quality level.")]
        public Int_Value level;

        [plyBlockField("Apply Expensive Changes",
                       ShowName            = true,
                       ShowValue           = true,
                       DefaultObject       = typeof(bool),
                       CustomValueStyle    = plyBlockStyle.BoldLabel,
                       SubName             = "Show HP - Boolean",
                       EmptyValueName      = "-True-",
                       Description         = "True if you want to apply expensive changes.")]
        public bool applyExpensive;

        public ChangeQualityLevel() { }
        public override void Created()
        {
            // The block is always valid; Level is only evaluated at run time.
            blockIsValid = true;
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // Level is an index into the project's quality settings list, for example 0 for the
            // first entry; when applyExpensive is true Unity also applies changes such as
            // anti-aliasing that can cause a visible hitch.
            QualitySettings.SetQualityLevel( level.RunAndGetInt(), applyExpensive);

            return BlockReturn.OK;
        }
    }
}
