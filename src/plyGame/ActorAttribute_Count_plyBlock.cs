/*
 * Provides a plyBlox data block that returns how many attributes the target actor's class holds,
 * using the blox owner when no target is given. The Actor is found on the first Run and kept if
 * caching is on. Created turns caching on for a self target, since that target cannot change.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;
using plyCommon;

namespace plyGame
{
    [plyBlockAttribute("Character", "Actor (plyRPG)", "Attributes Count", BlockType.DATA,
    Order = 4, ShowName = "Attributes Count",
    ReturnValueString = "Return - Integer", ReturnValueType = typeof(Int_Value),
    CustomStyle = "plyBlox_VarYellowDark",
    Description = "Returns a count of the number attributes the actor has. Remember to set 'one less' if used in the 'Loop With' Block.")]
    public class ActorAttribute_Count_plyBlock : Int_Value
    {

        [plyBlockField("of", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Target - GameObject", Description = "Should be object that has an Actor component.")]
        public GameObject_Value target;

        [plyBlockField("Cache target", Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
        public bool cacheTarget;
        /// <summary>
        /// The cached Actor; null makes Run search the target again.
        /// </summary>
        Actor actor = null;

        public override void Created()
        {

            GameGlobal.Create();
            blockIsValid = true;
            if (target == null)
            {
                cacheTarget = true;
            }

        }

        public override BlockReturn Run(BlockReturn param)
        {
            if (actor == null)
            {

                // A target block that yields no object leaves actor null, which the check below
                // reports.
                GameObject obj = (target == null ? owningBlox.gameObject : target.RunAndGetGameObject());
                if (obj != null)
                {
                    actor = obj.GetComponent<Actor>();
                    if (actor == null)
                    {
                        blockIsValid = false;
                        Log(LogType.Error, "The Target is invalid. Could not find any plyGame related Actor on it.");
                        return BlockReturn.ERROR;
                    }
                }
            }

            // Catches the case where no GameObject came back; unlike the missing-component case
            // above, this path leaves blockIsValid unchanged.
            if (actor == null)
            {
                Log(LogType.Error, "The Target is invalid. No GameObject was returned.");
                return BlockReturn.ERROR;
            }

            // For example, an actor class holding 5 attributes returns 5.
            int tmp = actor.actorClass.attributes.Count;

            value = tmp;

            if (!cacheTarget)
            {
                // Clearing the reference makes the next Run re-read the target, so a different
                // object returned by it is counted.
                actor = null;
            }


            return BlockReturn.CONTINUE;

        }

    }
}
