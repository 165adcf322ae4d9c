/*
 * Answers whether the PlayerThirdPersonController on a target GameObject reports running, as a
 * boolean value. Created calls GameGlobal.Create and marks the block valid up front. Run resolves
 * the target block to a GameObject, and it logs an error and returns Error when either the field
 * or the resolved object is null.
 */
using UnityEngine;
using plyBloxKit;
using MELNEDOR;
using plyGame;


namespace FenleVik
{
    public class IsRunning : Bool_Value
    {
        [plyBlockField("target", ShowValue = true, EmptyValueName = "-self-", ShowAfterField="running?", ShowName = false, SubName = "Target - GameObject", Description = "The target game object.")]
        public GameObject_Value target;

        public override void Created()
        {
            GameGlobal.Create();
            blockIsValid = true;
        }

        public override BlockReturn Run(BlockReturn param)
        {
            if (target == null)
            {
                Log(LogType.Error, "Can't do this if the target object is undefined.");
                return BlockReturn.Error;
            }

            GameObject obj = target.RunAndGetGameObject();
            if (obj == null)
            {
                Log(LogType.Error, "Can't do this if the target object is undefined.");
                return BlockReturn.Error;
            }

            PlayerThirdPersonController _controller = obj.GetComponent<PlayerThirdPersonController>();

            // An object without a PlayerThirdPersonController gives false instead of an error.
            value = _controller == null ? false : _controller.IsRunning();

            return BlockReturn.OK;
        }
    }
}
