/*
 * Builds an on-screen tracker of accepted DiaQ quests. It clones a quest template under
 * questParent and a condition template under each quest row's "Conditions" child. Update scans the
 * quest manager for accepted, unrewarded quests it has not seen yet and adds a row for each. It
 * then refreshes every row's condition text and completion marker, and destroys a row once its
 * quest is completed. Clicking a row stores the quest in the static selectedQuest, which QuestList
 * reads, and raises onQuestSelect.
 */
using UnityEngine;
using System.Collections.Generic;
using DiaQ;
using UnityEngine.UI;
using FenleVik;

namespace FenleVik
{
    public class QuestTracker : MonoBehaviour
    {
        public GameObject questTemplate;
        public Transform questParent;
        public GameObject conditionTemplate;

        /// <summary>
        /// The placeholders are the performed count, the target value, and then the condition's
        /// text or key. For example, 3 performed of 10 with text Wolves gives "3 / 10 Wolves".
        /// </summary>
        public string conditionFormat = "{0} / {1} {2}";

        public float updateRate = 0.5f;
        private float lastUpdate;
        public static DiaQ.DiaQuest selectedQuest;

        [System.Serializable]
        public class OnQuestSelect : UnityEngine.Events.UnityEvent<DiaQ.DiaQuest> { }
        public OnQuestSelect onQuestSelect = new OnQuestSelect();

        /// <summary>
        /// Remembers every quest that has ever been given a row, so a quest gets only one row even
        /// after that row is destroyed on completion.
        /// </summary>
        List<DiaQ.DiaQuest> questCheck = new List<DiaQ.DiaQuest>();
        List<Quest> quests = new List<Quest>();

        void Awake()
        {
            // The templates are hidden so that only their active clones appear in the tracker.
            questTemplate.transform.SetParent(transform.parent);
            questTemplate.SetActive(false);
            conditionTemplate.SetActive(false);
        }

        void OnEnable()
        {
            UpdateQuests();
        }

        void Update()
        {
            if (Time.time > lastUpdate)
            {
                // Updated quests initiated
                for (int i = 0, imax = DiaQEngine.Instance.questManager.quests.Count; i < imax; ++i)
                {
                    DiaQuest quest = DiaQEngine.Instance.questManager.quests[i];
                    if (quest.accepted && !quest.rewarded)
                    {
                        if (!questCheck.Contains(quest))
                        {
                            questCheck.Add(quest);
                            AddQuest(quest);
                        }
                    }
                }

                // Update current quest objectives
                UpdateQuests();
            }
        }

        void AddQuest(DiaQuest quest)
        {
            Quest q = new Quest();
            q.quest = quest;

            // The count is read before the new row is parented, so the first row is numbered 1.
            // With two existing rows, the new row shows "3".
            int count = questParent.childCount;

            GameObject questItem = Instantiate(questTemplate);
            questItem.SetActive(true);
            questItem.transform.localEulerAngles = Vector3.zero;
            questItem.name = quest.name.ToString();
            questItem.transform.SetParent(questParent, false);

            QuestItem qItem = new QuestItem();
            qItem.go = questItem;

            Debug.Log("Button " + questItem.GetComponent<Button>());
            // The delegate captures this call's quest, so each button selects its own quest.
            questItem.GetComponent<Button>().onClick.AddListener(delegate { selectedQuest = quest; Debug.Log("SelectedQuest " + quest); if (onQuestSelect != null) onQuestSelect.Invoke(quest); });

            qItem.name = questItem.transform.Find("Name").GetComponent<Text>();
            qItem.name.text = quest.name;

            qItem.number = questItem.transform.Find("Number").GetComponent<Text>();
            qItem.number.text = (count + 1).ToString();

            // Add Conditions
            for (int j = 0, jmax = quest.conditions.Count; j < jmax; ++j)
            {
                DiaQuestCondition condition = quest.conditions[j];
                GameObject condItem = Instantiate(conditionTemplate);
                condItem.SetActive(true);
                // Uses the quest row's number, so every condition of one quest gets the same
                // object name.
                condItem.name = "Condition" + (count + 1);
                condItem.transform.SetParent(questItem.transform.Find("Conditions"), false);
                condItem.transform.localEulerAngles = Vector3.zero;

                ConditionItem cItem = new ConditionItem();
                cItem.completed = condItem.transform.Find("Completed").gameObject;
                cItem.completed.SetActive(condition.completed);

                // Conditions with a positive target use the counter format, and the rest use the
                // condition's parsed text.
                string condTxt = condition.targetValue > 0 ? string.Format(conditionFormat, condition.performedTimes, condition.targetValue, (string.IsNullOrEmpty(condition.text)) ? condition.key : condition.text) : condition.ParsedConditionText();

                cItem.text = condItem.transform.Find("Text").GetComponent<Text>();
                cItem.text.text = condTxt;

                qItem.conditions.Add(cItem);
            }

            q.item = qItem;
            quests.Add(q);
        }

        void UpdateQuests()
        {
            if (DiaQEngine.Instance == null) return;
            if (DiaQEngine.Instance.questManager == null) return;
            // Removing an entry shifts the next one into index i, so that entry is reached on the
            // following call.
            for (int i = 0; i < quests.Count; ++i)
            {
                Quest q = quests[i];
                // Text is refreshed before the completion check, and a completed quest's row is
                // then destroyed.
                q.Update(conditionFormat);
                if (q.quest.completed)
                {
                    Destroy(q.item.go);
                    quests.Remove(q);
                }
            }
        }

        /// <summary>
        /// Hold references to the cloned UI parts so that refreshes need no further Find calls.
        /// </summary>
        public class QuestItem
        {
            public GameObject go;
            public Text name;
            public Text number;
            public List<ConditionItem> conditions = new List<ConditionItem>();
        }

        public class ConditionItem
        {
            public Text text;
            public GameObject completed;
        }

        public class Quest
        {
            public DiaQuest quest;
            public QuestItem item;

            public void Update(string conditionFormat)
            {
                // Pairs item.conditions[i] with quest.conditions[i] by index. This relies on
                // AddQuest creating one ConditionItem per condition, in the same order.
                for (int i = 0, imax = item.conditions.Count; i < imax; ++i)
                {
                    DiaQuestCondition condition = quest.conditions[i];
                    string condTxt = condition.targetValue > 0 ? string.Format(conditionFormat, condition.performedTimes, condition.targetValue, (string.IsNullOrEmpty(condition.text)) ? condition.key : condition.text) : condition.ParsedConditionText();

                    item.conditions[i].text.text = condTxt;
                    // The marker is only ever switched on here, never off.
                    if (condition.completed)
                    {
                        item.conditions[i].completed.SetActive(condition.completed);
                    }
                }
            }
        }
    }
}
