/*
 * Sits beside a plyGame Actor and re-broadcasts that actor's moments through UnityEvents that
 * other components can wire up in the inspector. Each handler method forwards its argument, or the
 * cached actor, to the matching event. When the component is enabled on a GameObject tagged
 * "Player", it becomes the static Current and onCurrent fires. Enabling also raises onActorReady,
 * and disabling raises onDestroy. The actor property fetches the Actor component on first use, and
 * RequireComponent keeps that component on the same object.
 */
using UnityEngine;
using plyGame;

namespace FenleVik
{
    [RequireComponent(typeof(Actor))]
    public class ActorHandler : MonoBehaviour
    {
        /// <summary>
        /// Shared by every handler, so the last Player-tagged handler to be enabled, or the last
        /// one passed to SetCurrent, wins.
        /// </summary>
        static ActorHandler mCurrent;

        public static ActorHandler Current
        {
            get { return mCurrent; }
            // onCurrent fires only for a non-null value, so SetCurrent(null) clears Current
            // without notifying anyone.
            private set
            {
                mCurrent = value;
                if (mCurrent != null && onCurrent != null)
                    onCurrent.Invoke();
            }
        }
        /// <summary>
        /// Static, so its listeners stay attached for as long as the type exists, not just as long
        /// as any one handler does.
        /// </summary>
        public static UnityEngine.Events.UnityEvent onCurrent = new UnityEngine.Events.UnityEvent();

        //--------------------------------------------------------
        // EVENTS
        //--------------------------------------------------------

        [System.Serializable]
        public class OnUseSkillEvent : UnityEngine.Events.UnityEvent<Skill> { }
        [System.Serializable]
        public class OnTargetEvent : UnityEngine.Events.UnityEvent<Targetable> { }
        [System.Serializable]
        public class OnLevelUpEvent : UnityEngine.Events.UnityEvent<int> { }
        [System.Serializable]
        public class OnCharacterStateEvent : UnityEngine.Events.UnityEvent<Actor> { }
        [System.Serializable]
        public class OnHPChangeEvent : UnityEngine.Events.UnityEvent<ActorAttribute> { }

        public TextHUD textHUD;

        //--------------------------------------------------------
        // LISTENERS
        //--------------------------------------------------------

        public OnCharacterStateEvent onActorReady = new OnCharacterStateEvent();
        public OnUseSkillEvent onUseSkill = new OnUseSkillEvent();
        public OnTargetEvent onTargetSelected = new OnTargetEvent();
        public OnTargetEvent onTargetCleared = new OnTargetEvent();
        public OnLevelUpEvent onLevelUp = new OnLevelUpEvent();
        public OnCharacterStateEvent onDeath = new OnCharacterStateEvent();
        public OnCharacterStateEvent onRestore = new OnCharacterStateEvent();
        public OnHPChangeEvent onHPChanged = new OnHPChangeEvent();
        public UnityEngine.Events.UnityEvent onDestroy = new UnityEngine.Events.UnityEvent();

        //--------------------------------------------------------
        // HANDLERS
        //--------------------------------------------------------

        /// <summary>
        /// Invokes onUseSkill event upon calling this handler.
        /// </summary>
        private void OnUsesSkill(Skill skill)
        {
            // The events are public fields and can be reassigned to null from outside, so each
            // handler checks before invoking.
            if (onUseSkill != null)
                onUseSkill.Invoke(skill);
        }

        private void OnTargetCleared(Targetable target)
        {
            if (onTargetCleared != null)
                onTargetCleared.Invoke(target);
        }

        /// <summary>
        /// Invokes onTargetSelected event upon calling this handler.
        /// </summary>
        void OnTargetSelected(Targetable target)
        {
            if (onTargetSelected != null)
                onTargetSelected.Invoke(target);
        }

        /// <summary>
        /// Invokes onLevelUp event upon calling this handler.
        /// </summary>
        void OnLevelChanged(int level)
        {
            if (onLevelUp != null)
                onLevelUp.Invoke(level);
        }

        /// <summary>
        /// Invokes onDeath event upon calling this handler.
        /// </summary>
        protected virtual void OnActorDeath()
        {
            // Passes this component's own Actor rather than any argument, so listeners always
            // receive the actor that died.
            if (onDeath != null)
                onDeath.Invoke(actor);
        }

        /// <summary>
        /// Invokes onRestore event upon calling this handler.
        /// </summary>
        protected virtual void OnActorRestored()
        {
            if (onRestore != null)
                onRestore.Invoke(actor);
        }

        /// <summary>
        /// Invokes onHPChanged upon calling this handler.
        /// </summary>
        void OnHPChanged(ActorAttribute att)
        {
            if (onHPChanged != null)
                onHPChanged.Invoke(att);
        }

        /// <summary>
        /// This fires on every disable, not only on destruction. Current is left pointing at this
        /// handler.
        /// </summary>
        protected virtual void OnDisable()
        {
            if (onDestroy != null)
                onDestroy.Invoke();
        }

        protected virtual void OnEnable()
        {
            // Only a Player-tagged object claims Current. Any other handler leaves Current as it
            // was.
            if (gameObject.CompareTag("Player"))
            {
                Current = this;
            }
            // This runs after Current is assigned, so onActorReady listeners on the player already
            // see Current set.
            if (onActorReady != null)
                onActorReady.Invoke(actor);
        }

        //--------------------------------------------------------
        // METHODS
        //--------------------------------------------------------

        /// <summary>
        /// A way to manually set the current character.
        /// </summary>
        public static void SetCurrent(ActorHandler curr)
        {
            Current = curr;
        }

        /// <summary>
        /// Sets the layer of the GameObject and its children
        /// </summary>
        public static void SetLayer(int newLayer, Transform trans)
        {
            // The root is set here. Each child is set in the loop and is set once more when the
            // recursion reaches it. For example, with root, child A and grandchild B, the order is
            // root, A, then A and B inside the recursive call.
            trans.gameObject.layer = newLayer;
            foreach (Transform t in trans)
            {
                t.gameObject.layer = newLayer;
                if (t.childCount > 0)
                    SetLayer(newLayer, t.transform);
            }
        }

        private Actor mActor;
        /// <summary>
        /// A reference to this character's Actor component.
        /// </summary>
        public Actor actor
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed component as null, so the
                // lookup runs again in that case.
                if (mActor == null)
                    mActor = GetComponent<Actor>();
                return mActor;
            }
        }
    }
}
