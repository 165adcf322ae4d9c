/*
 * Math block that stores Unity's Application.isPlaying in its Bool_Value result on each run and
 * passes the incoming return value through unchanged.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;

namespace CustomBlox
{
    [plyBlock("Dordafen Games", "Application", "Is Playing", BlockType.Math,
        ShowName = "Application.isPlaying",
        ReturnValueString = "Return Bool",
        Description = "Returns Application is playing.",
        ReturnValueType = typeof(Bool_Value) )]
    public class ApplicationIsPlaying : Bool_Value
    {
        public ApplicationIsPlaying(){ }

        public override BlockReturn Run(BlockReturn param)
        {
            value = Application.isPlaying;

            return param;
        }
    }
}
