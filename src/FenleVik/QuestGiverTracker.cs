/*
 * Switches between four indicator GameObjects on a quest giver so that they reflect the progress
 * of the DiaQ quests in its list. It subscribes to the engine's static accepted, completed and
 * rewarded events in Awake and unsubscribes in OnDestroy. It reacts only when the quest named in
 * an event is in its own list. OnEnable works out the state again from the quests' flags. SetState
 * activates one indicator and deactivates the other three.
 */
using UnityEngine;
using DiaQ;
using System.Collections.Generic;

namespace FenleVik
{
    public class QuestGiverTracker : MonoBehaviour
    {
        public enum State { Normal, Accepted, Completed, Rewarded };

        public State state;
        public GameObject normalState;
        public GameObject acceptedState;
        public GameObject completedState;
        public GameObject rewardedState;

        public List<DiaQuest> quests = new List<DiaQuest>();

        void Awake()
        {
            // Only the field is set here. The indicator objects are first switched in OnEnable.
            state = State.Normal;
            DiaQEngine.onQuestAccepted += OnQuestAccepted;
            DiaQEngine.onQuestCompleted += OnQuestCompleted;
            DiaQEngine.onQuestRewarded += OnQuestRewarded;
        }

        void OnDestroy()
        {
            DiaQEngine.onQuestAccepted -= OnQuestAccepted;
            DiaQEngine.onQuestCompleted -= OnQuestCompleted;
            DiaQEngine.onQuestRewarded -= OnQuestRewarded;
        }

        void OnEnable()
        {
            SetState(State.Normal);
            // The first quest that matches any branch decides the state, so list order matters.
            // For [accepted, completed], the result is Accepted. A quest that is completed shows
            // Completed whether or not it is also rewarded.
            for (int i = 0, imax = quests.Count; i < imax; ++i)
            {
                if (quests[i].completed)
                {
                    SetState(State.Completed);
                    break;
                }
                else if (quests[i].accepted && !quests[i].completed)
                {
                    SetState(State.Accepted);
                    break;
                }
                else if (quests[i].rewarded)
                {
                    SetState(State.Rewarded);
                    break;
                }
            }
        }

        /// <summary>
        /// The parameter shadows the field, hence the this.state assignment.
        /// </summary>
        void SetState(State state)
        {
            this.state = state;
            switch (state)
            {
                case State.Normal:
                    normalState.SetActive(true);
                    acceptedState.SetActive(false);
                    completedState.SetActive(false);
                    rewardedState.SetActive(false);
                    break;
                case State.Accepted:
                    normalState.SetActive(false);
                    acceptedState.SetActive(true);
                    completedState.SetActive(false);
                    rewardedState.SetActive(false);
                    break;
                case State.Completed:
                    normalState.SetActive(false);
                    acceptedState.SetActive(false);
                    completedState.SetActive(true);
                    rewardedState.SetActive(false);
                    break;
                case State.Rewarded:
                    normalState.SetActive(false);
                    acceptedState.SetActive(false);
                    completedState.SetActive(false);
                    rewardedState.SetActive(true);
                    // If any other listed quest is accepted but not completed, the state switches
                    // straight to Accepted. Rewarded therefore stays visible only when nothing
                    // else is in progress.
                    if (HasQuests())
                        SetState(State.Accepted);
                    break;
            }
        }

        /// <summary>
        /// Compares references, so only the exact quest objects placed in the list count.
        /// </summary>
        bool IsQuest(DiaQuest quest)
        {
            for (int i = 0, imax = quests.Count; i < imax; ++i)
            {
                if (quests[i] == quest)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if at least one listed quest is accepted and not yet completed.
        /// </summary>
        bool HasQuests()
        {
            for (int i = 0, imax = quests.Count; i < imax; ++i)
            {
                if (!quests[i].completed && quests[i].accepted)
                    return true;
            }
            return false;
        }

        void OnQuestAccepted(DiaQuest quest)
        {
            if (IsQuest(quest))
            {
                SetState(State.Accepted);
            }
        }

        void OnQuestCompleted(DiaQuest quest)
        {
            if (IsQuest(quest))
            {
                SetState(State.Completed);
            }
        }

        void OnQuestRewarded(DiaQuest quest)
        {
            if (IsQuest(quest))
            {
                SetState(State.Rewarded);
            }
        }
    }
}
