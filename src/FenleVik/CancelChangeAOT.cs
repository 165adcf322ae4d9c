/*
 * Block that stops the tween stored in the owning blox's AOT local, the variable where
 * ChangeAttributeOverTime keeps its timer. Kill(false) ends it without completing, so no further
 * attribute change fires. When the variable is missing or holds something other than a Tween, Run
 * does nothing and still returns OK.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;

using DG.Tweening;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "plyGame", "Cancel Change Attribute Over Time", BlockType.Void,
            Order        = 4,
            ShowName     = "Cancel Change Attribute",
            Description  = "Change the Consumable Value over time by the specified amount. Useful to regenerate the value for attributes like Health, Mana, or Stamina.")]    
    public class CancelChangeAOT:plyBlock
    {
        public CancelChangeAOT(){ }
        public override void Created()
        {
            GameGlobal.Create();
            blockIsValid = true;

        }
        const string AOT = "AOT";
        public override BlockReturn Run(BlockReturn param)
        {
            if (owningBlox.LocalVariableDefined(AOT))
            {
                Tween tw = owningBlox.GetLocalVarValue(AOT) as Tween;
                if (tw != null)
                {
                    tw.Kill(false);
                }
            }
            return BlockReturn.OK;
        }
    }
}
