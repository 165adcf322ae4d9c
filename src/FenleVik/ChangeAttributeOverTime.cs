/*
 * Block that changes an actor attribute's consumable value by a fixed amount on a repeating
 * DOTween timer. Run looks the attribute up through an ActorHandler on the target, adding one if
 * needed, and kills any earlier timer. It then starts a delayed call that repeats limit times or
 * forever after an optional start delay, and stores the tween in the blox's AOT local so
 * CancelChangeAOT can stop it. Death, restore, level-up and destroy events from the ActorHandler
 * also stop the timer, and restore and level-up refill the value to its maximum.
 */
using UnityEngine;
using System.Collections;
using plyBloxKit;
using plyGame;

using DG.Tweening;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "plyGame", "Change Attribute Over Time", BlockType.Void,
        Order        = 4,
        ShowName     = "Change Attribute",
        Description  = "Change the Consumable Value over time by the specified amount. Useful to regenerate the value for attributes like Health, Mana, or Stamina." )]
    public class ChangeAttributeOverTime:plyBlock
    {
        /// <summary>
        /// Identifies the attribute on the actor's class, interpreted according to identType.
        /// </summary>
        [plyBlockField("Attribute", 
            ShowAfterField  = "of",
            ShowValue       = true,
            CustomValueStyle = plyBlockStyle.BoldLabel)]
		public string attribName = string.Empty;

        [plyBlockField("Ident type", 
            Description = "What kind of value did you enter in the previous field to identify the Attribute by?")]
        public plyGameObjectIdentifyingType identType = plyGameObjectIdentifyingType.Name;

		[plyBlockField("target",
            ShowName       = true,
            ShowValue      = true,
            EmptyValueName = "-self-",
            SubName        = "Target - GameObject", 
            Description    = "Should be object that has Actor component.")]
        public GameObject_Value target;

		[plyBlockField("by",  
            ShowName       = true,
            ShowValue      = true,
            DefaultObject  = typeof(Float_Value),
            SubName        = "Value - Float", 
            Description    = "Enter a negative value to decrease or a positive number to increase the value. The Consumable Value will not decrease below 0 or increase above the attribute's Value (base + bonuses). If you are changing the Value then the base value will be changed and then bonuses will be applied. The base value will not decreased below 0.")]
        public Float_Value  val;

        [plyBlockField("every (secs)",   
            ShowName       = true,
            ShowValue      = true,
            EmptyValueName = "-1-",
            SubName        = "Value - Float", 
            Description    = "How often to change this attribute.")]
        public Float_Value  time;

        [plyBlockField("for",   
            ShowName       = true,
            ShowValue      = true,
            EmptyValueName = "-unlimited-",
            SubName        = "Value - Int", 
            Description    = "How many times this should run. If nothing is specified it will run until the attribute reach the min or max limit.")]
        public Int_Value  limit;

        [plyBlockField("delay",   
            ShowName       = true,
            ShowValue      = true,
            EmptyValueName = "-0-",
            SubName        = "Value - Float", 
            Description    = "Delay to start the process.")]
        public Float_Value  delay;

        [plyBlockField("with influence",   
                  ShowName       = true,
                  ShowValue      = true,
                  EmptyValueName = "-none-",
				  SubName        = "Influence - GameObject", 
                  Description    = "This should be set to the object considered the reason for the change in attribute value. Normally you leave this -none- but in the case where a Health attribute's consumable value is decreased you might want to set this so that the target knows what attacked it.")]
        public GameObject_Value  influence;

        /// <summary>
        /// Forced to true in Created when the target is empty, so a self target is looked up only
        /// once.
        /// </summary>
        [plyBlockField("Cache target",
            Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
        public bool cacheTarget;

        /// <summary>
        /// Resolved attribute; while it is null the next Run performs a lookup.
        /// </summary>
        ActorAttribute attrib;

        const string AOT = "AOT";

        /// <summary>
        /// ActorHandler found or added on the target; its events drive the handlers below.
        /// </summary>
        ActorHandler  character;
        public ChangeAttributeOverTime() { }
        public override void Created()
        {
            GameGlobal.Create();
            blockIsValid = true;

            if (target == null)
            {
                cacheTarget = true;
            }
        }

        /// <summary>
        /// Active repeating timer, or null when none is running; CleanUp is the only place that
        /// sets it back to null.
        /// </summary>
        Tween tw;


        void GetAttribute()
        {
            // An empty target field means the owning GameObject.
            GameObject obj = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();
            if (obj != null)
            {
                character = obj.GetComponent<ActorHandler>();
                if (character == null)
                {
                    character = obj.AddComponent<ActorHandler>();
                }

                // The handlers are subscribed on each lookup; with cacheTarget off, that happens
                // on every Run.
                character.onDeath.AddListener(OnDead);
                character.onRestore.AddListener(OnRestore);
                character.onLevelUp.AddListener(OnLevelUp);
                character.onDestroy.AddListener(OnDestroy);
            }

            // A missing attribute marks the block invalid, which makes Run return Error.
            attrib = character.actor.actorClass.GetAttribute(attribName, identType);

            if (attrib == null)
            {
                blockIsValid = false;
                Log(LogType.Log, "The Attribute [" + attribName + "] could not be found on the PhotonCharacter.Actor [" + character.actor.def.screenName + "]");
                return;
            }

        }

        void OnDestroy()
        {
            CleanUp();
        }

        public override BlockReturn Run(BlockReturn param)
        {

            // A lookup happens on the first Run, after a tick has cleared the attribute, or every
            // time when caching is off.
            if (attrib == null || !cacheTarget)
            {
                GetAttribute();

                if (!blockIsValid)
                {
                    return BlockReturn.Error;
                }
            }

            // Any earlier timer from this block instance is killed first, so the block never
            // drives two timers at once.
            CleanUp();
            // The interval defaults to 1 second, the loop count to unlimited (-1) and the start
            // delay to 0; for example every = 2 and delay = 1 make the first change land about 3
            // seconds after Run, and for = 3 gives at most three ticks.
            tw = DOVirtual.DelayedCall(time == null ? 1 : time.RunAndGetFloat(), () => 
                                {
                                    // Stops once the value reaches its maximum when increasing or
                                    // zero when decreasing; an InCombat local set to true also stops it.
                                    if (character == null 
                                        || character.actor == null
                                        || attrib == null
                                        || (val.RunAndGetFloat() < 0 ? attrib.ConsumableValue <= 0 : attrib.ConsumableValue >= attrib.Value)
                                        || character.actor.IsDead()
                                        || (owningBlox.LocalVariableDefined("InCombat") && (bool)owningBlox.GetLocalVarValue("InCombat"))
                                       )
                                    {
                                        // by = 0 takes the increasing branch, so the timer stops
                                        // as soon as the value is at its maximum. CleanUp kills
                                        // the tween from inside its own callback and sets tw to
                                        // null, which the check below relies on.
                                        CleanUp();                                        
                                    }
                                    else
                                    { 
                                        // by is evaluated again on each tick, so a changing
                                        // Float_Value changes later steps; for example 40 with by
                                        // = -5 becomes 35.
                                        attrib.SetConsumableValue(attrib.ConsumableValue + val.RunAndGetFloat(), 
                                                                   influence == null ? null : influence.RunAndGetGameObject());
                                    } 
                                    
                                    // Clearing the attribute once the timer stops makes the next
                                    // Run look the target up again.
                                    if (!cacheTarget && tw == null)
                                    {
                                        attrib = null;
                                    }    
                                })
                                .SetLoops( limit == null ? -1 : limit.RunAndGetInt())
                                .SetDelay( delay == null ? 0 : delay.RunAndGetFloat());

            // The tween is stored under the AOT local so CancelChangeAOT can kill it later.
            owningBlox.SetLocalVarValue(AOT, tw);

            return BlockReturn.OK;
        }

        bool CanRecover()
        {
            return character.actor != null
                    && !character.actor.IsDead()
                    && attrib != null
                    && attrib.ConsumableValue < attrib.Value;
        }

        /// <summary>
        /// Death only stops the timer; the current value is left as it is.
        /// </summary>
        void OnDead(Actor character)
        {
            CleanUp();
        }

        /// <summary>
        /// Restore stops the timer and sets the consumable value to the attribute's full Value.
        /// </summary>
        void OnRestore(Actor character)
        {
            CleanUp();
            if (attrib != null)
            {
                attrib.SetConsumableValue(attrib.Value, null);
            }
        }

        /// <summary>
        /// Same refill as OnRestore; the new level itself is not used.
        /// </summary>
        void OnLevelUp(int level)
        {
            CleanUp();
            if (attrib != null)
            {
                attrib.SetConsumableValue(attrib.Value, null);
            }
        }

        /// <summary>
        /// Kill(false) stops the tween without completing it, and setting tw to null lets Run and
        /// the tick see that no timer is active.
        /// </summary>
        void CleanUp()
        {
            if (tw != null)
            {          
                tw.Kill(false);                            
            }
            tw = null;
        }

        System.Collections.IEnumerator Recover(float every, float delay, float recover, GameObject infl)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }

            while ( attrib.ConsumableValue < attrib.Value )
            {
                if (attrib == null)
                {
                    break;
                }                
                attrib.SetConsumableValue(attrib.ConsumableValue + recover, infl);
                yield return new WaitForSeconds(every);
            }
        }
    }
}
