/*
 * Block that makes an actor repeatedly queue a skill. Run resolves and caches the Actor and reads
 * the skill. If the selected target is a Photon actor, it fires AutoAttack at once and then starts
 * an endlessly looping DOTween delayed call that fires it again every interval. The loop kills
 * itself once the actor or its selected target is gone, and a new Run kills the previous loop
 * before starting another. AutoAttack only queues the skill while the selected target is hostile
 * to the player.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;

using DG.Tweening;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "plyGame", "Auto Attack", BlockType.Void,
            ShowName     = "Auto Attack",
            Order        = 50,
            Description  = "Make the Actor auto attack with the specified Skill. This will fail silently if the Actor doesnt have a target."
            )]    
    public class ActorAutoAttack:plyBlock
    {
        [plyBlockField("with actor",
            ShowName       = true,
            ShowValue      = true,
            EmptyValueName = "-self-",
            Description    = "Target actor")]
        public GameObject_Value target;
        [plyBlockField("every",
            ShowName       = true,
            ShowValue      = true,
            EmptyValueName = "0.5",
            Description    = "How often should auto attack.")]
        public Float_Value     every;        
        [plyBlockField("with skill", 
            ShowName   = true,
            ShowValue  = true,
            DefaultObject = typeof(Skill_plyBlock),
            Description = "Target skill.")]
        public SystemObject_Value val;

        [plyBlockField("Auto-learn", 
            Description = "Set this to True if you want the Skill user to auto-learn the Skill if it does not yet know the Skill. Only known Skills can be used.")]
        public bool learn = false;

        /// <summary>
        /// Resolved on the first successful Run and reused while it is still alive; the target
        /// field is only read again after it becomes null.
        /// </summary>
        Actor actor;
        /// <summary>
        /// Current repeating call, kept so that the next Run or the loop itself can kill it.
        /// </summary>
        Tween tween;
        Skill skill;
        public ActorAutoAttack(){ }
        public override void Created()
        {
            // The skill field is required; the target may be empty and then means the owning
            // GameObject.
            blockIsValid = val != null;
            if (!blockIsValid)
            {
                Log(LogType.Log, "The Skill field should be set.");
            }
        }

        public override void Initialise()
        {
		}

        public override BlockReturn Run(BlockReturn param)
        {
            if (actor == null)
            {           
                GameObject targ = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();
                // A target that resolves to null is reported as an error.
                if (targ == null)
                {
                    Log(LogType.Log, "The Target is invalid.");
                    return BlockReturn.Error;
                }
                else
                {    
                    actor = targ.GetComponent<Actor>();
                    if (actor == null)
                    {
                        // Marking the block invalid records that the resolved target carries no
                        // plyGame Actor.
                        blockIsValid = false;
                        Log(LogType.Log, "The Target is invalid. Could not find any plyGame related Actor on it.");
                        return BlockReturn.Error;
                    }
                }
            }

            // The skill is read again on every Run, and the running loop uses this field too, so
            // the loop picks up the newest skill.
            skill = val.RunAndGetSystemObject() as Skill;

            if (skill == null)
            {
                Log(LogType.Log, "The Skill value is invalid.");
                return BlockReturn.Error;
            }

            // When no Photon actor is selected, no attack or new loop starts, any earlier loop
            // keeps running, and the block still returns OK.
            if (actor.character.selectedTarget != null
                && actor.character.selectedTarget.TargetableType() == Targetable.Type.Photon_Actor)
            {                
                AutoAttack();
                if (tween != null) tween.Kill(false);
                // The interval defaults to 0.5 seconds when every is empty; for example every = 2
                // queues the skill now and again about every 2 seconds. SetLoops(-1) repeats
                // without end, and OnStepComplete runs after each delay.
                tween = DOVirtual.DelayedCall(every == null ? 0.5f : every.RunAndGetFloat(), null).SetLoops(-1).OnStepComplete(()=>
                                                                                    {                                            
                                                                                    if (actor == null || actor.character.selectedTarget == null)
                                                                                    {
                                                                                        tween.Kill(false);
                                                                                    }
                                                                                    else
                                                                                    {                                            
                                                                                        AutoAttack(); 
                                                                                    }
                                                                                });
            }
            return BlockReturn.OK;
        }        

        void AutoAttack()
        {
            if (actor != null && actor.character.selectedTarget != null)
            {
                Actor target = actor.character.selectedTarget.GetComponent<Actor>();
                if (target != null && target.statusTowardsPlayer == StatusTowardsOther.Hostile)
                { 
                    // learn is passed through as the auto-learn flag for skills the actor does not
                    // yet know.
                    actor.QueueSkillForExecution(skill, learn);
                }
            }
        }
    }
}
