/*
 * Condition block that is true when the target's Actor reports itself dead. Created makes sure the
 * game globals exist and turns caching on for an empty target. Run resolves the target object on
 * every run but fetches the Actor only while none is held.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
	[plyBlockAttribute("LorvaLin", "plyGame", "Is Dead", BlockType.BlockCondition,
		ReturnValueType = typeof(Bool_Value),
		ShowName = "Is",
		ReturnValueString = "Return Bool", 
		Description = "Returns true if the specified Actor is Dead.")]
    public class IsDead : Bool_Value
    {
		[plyBlockField("target", ShowName = false, ShowValue = true, EmptyValueName = "-self-", ShowAfterField = "Dead?",
			SubName = "Target - GameObject",
			Description = "The target game object.")]
        public GameObject_Value target;

        [plyBlockField("Cache target",
            Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
        public bool cacheTarget;
		/// <summary>
		/// Cached Actor; it is cleared after each run when cacheTarget is false.
		/// </summary>
		plyGame.Actor actor;

        public override void Created()
        {
            plyGame.GameGlobal.Create();
            blockIsValid = true;
            if (target == null)
            {
                cacheTarget = true;
            }
        }

        public override BlockReturn Run(BlockReturn param)
        {
            GameObject obj = (target == null) ? owningBlox.gameObject : target.RunAndGetGameObject();
            // A missing object is an error even if an Actor is still cached from an earlier run.
            if (obj == null)
            {
                Log(LogType.Error, "Can't do this if the target object is undefined.");
                return BlockReturn.Error;
            }

			if (actor==null)
			{
                actor = obj.GetComponent<plyGame.Actor>();
			}
			// An object without an Actor component reads as not dead rather than as an error.
			value = actor == null ? false : actor.IsDead();

			if (!cacheTarget)
			{
				actor = null;
			}
			return BlockReturn.OK;
        }
    }
}
