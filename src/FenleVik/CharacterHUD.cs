using DG.Tweening;
using plyGame;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using static plyGame.GameGlobal;

namespace FenleVik
{
    /// <summary>
    /// Use this for character HUD. It's a follow UI that can follow users, like a target display.
    /// </summary>
    public class CharacterHUD : FollowObject
    {
        /// <summary>
        /// Used to choose how to show the UI.
        /// </summary>
        public enum ShowMethod
        {
            /// <summary>
            /// Always displayed, no matter what.
            /// </summary>
            Always,
            /// <summary>
            /// Displayed when target. Useful for displaying who you're fighting without keeping UI open all the time or using a target frame.
            /// </summary>
            OnTarget,  // Show when they're your target.
            /// <summary>
            /// Stays hidden but keeps getting updated, and is shown if health goes down. 
            /// </summary>
            IfHealthGoesDown, // Shown while health is not full.
        }

        /// <summary>
        /// Chooses the mehtod for showing on screen.
        /// </summary>
        public ShowMethod showMethod = ShowMethod.Always;
        /// <summary>
        /// If performance is an issue and the floating UI isn't going to be moving around on the screen, you can have it not update it's position.
        /// </summary>
        public bool dontUpdatePostion; // For performance. We don't always need to update where the bar above their head is.
        /// <summary>
        /// Hides the UI automatically when the actor dies.
        /// </summary>
        public bool hideIfDead; // Hides when dead.
        /// <summary>
        /// If the HUD will destroy itself when the actor dies. Useful for enemies.
        /// </summary>
        public bool destroyonDeath;

        /// <summary>
        /// Display for the player's name.
        /// </summary>
        public Text nameText;
        /// <summary>
        /// Display for the level.
        /// </summary>
        public Text levelText;
        /// <summary>
        /// Coloring image for the HP bar to match reaction to the player.
        /// </summary>
        public Image hpBarImage;
        /// <summary>
        /// Display the HP using the fill amount of this slider.
        /// </summary>
        public Slider hpBar;

        /// <summary>
        /// Bound in Setup and then read by every handler; several handlers dereference actor
        /// without a null check.
        /// </summary>
        private Actor actor;
        private ActorHandler handler;
        private ActorHandler targetHandler;
        private UnityAction<Targetable> onTargetSelectedAction;
        private UnityAction<Targetable> onTargetClearedAction;

        public bool useTween = true;
        public float tweenSpeed = 1f;

        private const string PC = "PlayerColor";
        private const string C = "Color";
        const string HANDLE_DESTROY = "HandleDestroy";

        /// <summary>
        /// Prefix for the GameObject name, so a HUD built for an actor named "Orc" is named "[HUD]
        /// Orc".
        /// </summary>
        const string HUD = "[HUD] ";

        private void Awake()
        {
            // Registered before Setup runs, so a change of current player can retint the bar even
            // while actor is still unset.
            ActorHandler.onCurrent.AddListener(UpdateColor);
        }

        /// <summary>
        /// Don't use this directly - use ActorHandler.Current.SetupHUD().
        /// </summary>
        /// <param name="actorHandler"></param>
        /// <param name="actor"></param>
        /// <param name="showName"></param>
        /// <param name="showLevel"></param>
        /// <param name="showBar"></param>
        /// <param name="dontUpdatePostion"></param>
        /// <param name="hideIfDead"></param>
        /// <param name="showMethod"></param>
        public void Setup(ActorHandler actorHandler, Actor actor, bool showName, bool showLevel, bool showBar, bool dontUpdatePostion, bool hideIfDead, ShowMethod showMethod, bool changeColorByFaction)
        {
            this.showMethod = showMethod;
            this.actor = actor;
            this.dontUpdatePostion = dontUpdatePostion;
            this.hideIfDead = hideIfDead;
            handler = actorHandler;

            // The death, restore and destroy listeners are added only when hideIfDead is set, and
            // OnDestroy removes them only under that same flag, so the two must keep
            // the same condition.
            if (hideIfDead)
            {
                handler.onDestroy.AddListener(DoDestroy);
                handler.onDeath.AddListener(onDeath);
                handler.onRestore.AddListener(OnRestore);
            }
            handler.onLevelUp.AddListener(OnLevelUp);


            if (nameText)
            {
                nameText.text = actor.ObjectPrettyName();
                nameText.gameObject.SetActive(showName);
            }

            if (actor != null && actor.actorClass != null && levelText)
            {
                // Concatenating with string.Empty converts the level number to text.
                levelText.text = actor.actorClass.currLevel + string.Empty;
            }

            name = HUD + actor.ObjectPrettyName();

            if (levelText)
            {
                levelText.gameObject.SetActive(showLevel);
            }


            if (hpBar)
            {
                hpBar.gameObject.SetActive(showBar);
            }

            // Part of setup is left to a coroutine because actorClass may still be null at this
            // point.
            StartCoroutine(DoSetup());
            
        }

        IEnumerator DoSetup()
        {
            if (actor)
            {
                // Spins one frame at a time until actorClass exists; if it never appears, setup
                // never finishes and the HUD is never re-enabled.
                while (actor.actorClass == null)
                    yield return null;
                actor.actorClass.HP.RegisterChangeListener(OnHPChange);
                if (levelText)
                {
                    levelText.text = actor.actorClass.currLevel + string.Empty;
                }
            }
            // Waits until the end of the frame so ActorHandler.Current and the global colour
            // variables have a chance to be set before tinting.
            yield return new WaitForEndOfFrame();
            UpdateColor();
            if (showMethod == ShowMethod.OnTarget)
            {
                dontUpdatePostion = false;
                hideByDistance = false;
                // forceHide keeps the HUD hidden until this actor becomes the current target.
                forceHide = true;
                Hide();
                if (ActorHandler.Current == null)
                {
                    // No current player yet, so the target listeners are attached once one is
                    // announced.
                    ActorHandler.onCurrent.AddListener(SetupTarget);
                }
                else
                {
                    SetupTarget();
                }
            }
            else if (showMethod == ShowMethod.IfHealthGoesDown)
            {
                dontUpdatePostion = false;
                hideByDistance = false;
                // At full health the HUD starts hidden; OnHPChange shows it on the first loss.
                if (actor.actorClass.HP.ConsumableValue == actor.actorClass.HP.Value)
                {
                    forceHide = true;
                    Hide();
                }
            }
            enabled = true;
            yield break;
        }

        void SetupTarget()
        {
            // These listeners are kept in fields so OnDestroy can remove them from the current
            // player's events.
            targetHandler = ActorHandler.Current;
            ActorHandler.Current.onTargetSelected.AddListener(onTargetSelectedAction = (Targetable t) => {
                // Only a target carrying this HUD's own Actor toggles it; every other target is
                // ignored.
                Actor a = t.GetComponent<Actor>();
                if (a == actor)
                {
                    enabled = true;
                    forceHide = false;
                    Show();
                }
            });

            ActorHandler.Current.onTargetCleared.AddListener(onTargetClearedAction = (Targetable t) => {
                Actor a = t.GetComponent<Actor>();
                if (a == actor)
                {
                    enabled = false;
                    forceHide = true;
                    Hide();
                }
            });
        }

        void onDeath(Actor ch)
        {
            forceHide = true;
            enabled = false;
            Hide();
            if (destroyonDeath)
            {
                // Destroys the HUD one second after death, by method name, so the hide takes
                // effect first.
                Invoke(HANDLE_DESTROY, 1f);
            }
        }

        void HandleDestroy()
        {
            Destroy(gameObject);
        }

        void OnRestore(Actor ch)
        {
            forceHide = false;
            enabled = true;
            if (levelText && actor != null)
            {
                levelText.text = actor.actorClass.currLevel + string.Empty;
            }
            Show();
        }

        void OnLevelUp(int level)
        {
            // Informs HP of the new level before the bar reads ConsumableValue / Value, so the
            // ratio uses the new maximum.
            actor.actorClass.HP.LevelChanged(level);

            if (hpBar)
            {
                if(useTween)
                {
                    // The fill is a ratio from 0 to 1: 30 of 120 HP gives 0.25. A Value of 0
                    // divides by zero.
                    hpBar.DOValue(actor.actorClass.HP.ConsumableValue / actor.actorClass.HP.Value, tweenSpeed).SetEase(Ease.Linear);
                }
                else
                {
                    hpBar.value = actor.actorClass.HP.ConsumableValue / actor.actorClass.HP.Value;
                }
                
            }
            if (levelText)
            {
                levelText.text = actor.actorClass.currLevel + string.Empty;
            }
        }

        void UpdateColor()
        {
            StartCoroutine(DoUpdateColor());

        }

        IEnumerator DoUpdateColor()
        {
            // UpdateColor can run from onCurrent before Setup, so the actor is borrowed from the
            // handler when possible.
            if(actor == null && handler != null)
            {
                actor = handler.actor;
            }

            // Waits without limit while actor is still null.
            yield return new WaitWhile(() => actor == null);
            if (ActorHandler.Current != null)
            {
                // The local player's own bar takes the global PlayerColor; any other actor is
                // tinted by its status toward that player.
                if (ActorHandler.Current.actor == actor)
                {
                    if (BloxGlobal.VariableDefined(PC))
                    {
                        hpBarImage.color = (Color)BloxGlobal.GetVarValue(PC);
                    }
                    else
                    {
                        Debug.LogWarning("You need to set a Global value named PlayerColor in order to tint this graphic", gameObject);
                    }
                    
                }
                else
                {
                    // The global variable name is the status plus "Color", so a status of Hostile
                    // looks up "HostileColor".
                    var handle = actor.HighestStatusToTarget(ActorHandler.Current.actor) + C;
                    if (BloxGlobal.VariableDefined(handle))
                    {
                        hpBarImage.color = (Color)BloxGlobal.GetVarValue(handle);
                    }
                    else
                    {
                        Debug.LogWarningFormat(gameObject,"You need to set a Global value named {0} in order to tint this graphic", handle);
                    }
                }
            }
            else
            {
                // Used when there is no current player, so statusTowardsPlayer takes the place of
                // a status computed against one.
                var handle = actor.statusTowardsPlayer + C;
                if (BloxGlobal.VariableDefined(handle))
                {
                    hpBarImage.color = (Color)BloxGlobal.GetVarValue(handle);
                }
                else
                {
                    Debug.LogWarningFormat(gameObject, "You need to set a Global value named {0} in order to tint this graphic", handle);
                }
            }
        }

        void DoDestroy()
        {
           Destroy(gameObject);
        }

        void OnDestroy()
        {
            ActorHandler.onCurrent.RemoveListener(UpdateColor);
            ActorHandler.onCurrent.RemoveListener(SetupTarget);
            if (targetHandler != null)
            {
                targetHandler.onTargetSelected.RemoveListener(onTargetSelectedAction);
                targetHandler.onTargetCleared.RemoveListener(onTargetClearedAction);
            }
            if (handler != null)
            {
                if (hideIfDead)
                {
                    if (handler.onDestroy != null)
                    {
                        handler.onDestroy.RemoveListener(DoDestroy);
                    }
                    // Null checks here, since the handler's events may already be gone during
                    // teardown.
                    if (handler.onDeath != null)
                    {
                        handler.onDeath.RemoveListener(onDeath);
                    }
                    if (handler.onRestore != null)
                    {
                        handler.onRestore.RemoveListener(OnRestore);
                    }
                }
                handler.onLevelUp.RemoveListener(OnLevelUp);
            }
            if (actor && actor.actorClass != null)
            {
                actor.actorClass.HP.RemoveChangeListener(OnHPChange);
            }
            if (fadeInOut)
            {
                // Kills any tweens still running on the fade group so none run on a destroyed
                // object.
                group.DOKill();
            }
        }

        void OnHPChange(object sender, params object[] args)
        {
            if (hpBar)
            {
                // args[0] holds the maximum and args[1] the current value, so 50 of 200 sets the
                // bar to 0.25.
                hpBar.value = (float)args[1] / (float)args[0];
            }
            if (showMethod == ShowMethod.IfHealthGoesDown)
            {
                if ((float)args[1] < (float)args[0])
                {
                    // Below full health the HUD follows the actor and can hide by distance; at
                    // full health it hides and stops tracking position.
                    dontUpdatePostion = false;
                    hideByDistance = true;
                    forceHide = false;
                    Show();
                }
                else
                {
                    dontUpdatePostion = true;
                    hideByDistance = false;
                    forceHide = true;
                    Hide();
                }
            }
        }
    }
}
