/*
 * Builds a quest journal each time it is enabled. Under listParent it creates a header with a
 * toggle for each accepted, uncompleted quest, then a header with a toggle for each completed
 * quest, all in one ToggleGroup. Selecting a toggle calls ShowQuest, which fills the title,
 * description, objectives and rewards panels from that quest. The static lastSelected carries the
 * selection across rebuilds and takes QuestTracker's selectedQuest whenever one is set. Awake
 * moves the four templates under this object and hides them, so only their clones appear.
 */
using UnityEngine;
using DiaQ;
using UnityEngine.UI;
using FenleVik;
using UnityEngine.Events;

public class QuestList : MonoBehaviour {

    [Header("List")]
    public GameObject listHeaderTemplate;
    public GameObject listItemTemplate;
    public Transform listParent;

    [Header("Objectives")]
    public GameObject objectiveTemplate;
    public Transform objectiveParent;
    public Transform objectivePanel;

    [Header("Info")]
    public Text description;
    public Text title;
    public Transform infoPanel;

    [Header("Rewards")]
    public GameObject rewardTemplate;
    public Transform rewardParent;

    [Header("Settings")]
    public string acceptedLabel = "Accepted Quests";
    public string completedLabel = "Completed Quests";
    public string noCompletedQuests = "No completed quests.";
    public string noAcceptedQuests = "No accepted quests.";
    public string objectivesFormat = "{0} / {1} {2}";
    public string rewardsFormat = "{0} {1}";

    /// <summary>
    /// Reset and counted on each rebuild. They decide whether the placeholder rows and the side
    /// panels are shown.
    /// </summary>
    int completedQuestCount;
    int acceptedQuestCount;

    /// <summary>
    /// Static, so the selection is shared by every QuestList and survives disabling.
    /// </summary>
    static DiaQuest lastSelected;
    void Awake()
    {
        listHeaderTemplate.transform.SetParent(transform);
        listItemTemplate.transform.SetParent(transform);
        objectiveTemplate.transform.SetParent(transform);
        rewardTemplate.transform.SetParent(transform);
        listHeaderTemplate.SetActive(false);
        listItemTemplate.SetActive(false);
        objectiveTemplate.SetActive(false);
        rewardTemplate.SetActive(false);
    }

    void OnEnable()
    {
        BuildList();
    }

    void BuildList()
    {
        // Both locals start null, so the checks below always create the headers.
        GameObject accepted = null;
        GameObject completed = null;

        #region Clear list
        // Destroy is deferred until the end of the frame, so the old rows are removed after this
        // rebuild rather than immediately.
        foreach (Transform t in listParent)
            Destroy(t.gameObject);
        #endregion
        
        #region Accepted list
        if (accepted == null)
        {
            accepted = Instantiate(listHeaderTemplate);
            accepted.SetActive(true);
            accepted.name = "Accepted Quests";
            accepted.transform.Find("Text").GetComponent<Text>().text = acceptedLabel;
            accepted.transform.SetParent(listParent, false);
        }

        // The tracker's choice replaces lastSelected only when it is non-null.
        if (QuestTracker.selectedQuest != null)
        {
            lastSelected = QuestTracker.selectedQuest;
        }

        acceptedQuestCount = 0;
        for (int i = 0, imax = DiaQEngine.Instance.questManager.quests.Count; i < imax; ++i)
        {
            DiaQuest quest = DiaQEngine.Instance.questManager.quests[i];
            if (quest.accepted && !quest.completed)
            {
                // Add to list
                GameObject questItem = Instantiate(listItemTemplate);
                questItem.SetActive(true);
                questItem.name = "Quest" + (i + 1);
                questItem.transform.SetParent(listParent, false);

                questItem.transform.Find("Text").GetComponent<Text>().text = quest.name;

                // i is the index in the full quest list, so the nothing-selected default applies
                // only when quest 0 is itself accepted and uncompleted. If quest 0 is completed,
                // no details are shown until the player clicks a row.
                if (lastSelected == quest || (i == 0 && lastSelected == null))
                {
                    ShowQuest(quest);
                }

                // isOn is set before the listener is attached, so turning the toggle on here does
                // not call ShowQuest a second time.
                questItem.GetComponent<Toggle>().group = listParent.GetComponent<ToggleGroup>();
                questItem.GetComponent<Toggle>().isOn = (lastSelected == quest || (i == 0 && lastSelected == null));
                questItem.GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool b)
                {
                    if (b)
                        ShowQuest(quest);
                });

                acceptedQuestCount++;
            }
        }

        // A disabled placeholder row keeps the section from being empty.
        if (acceptedQuestCount == 0)
        {
            GameObject questItem = Instantiate(listItemTemplate);
            questItem.SetActive(true);
            questItem.name = "NoQuest";
            questItem.transform.Find("Text").GetComponent<Text>().text = noAcceptedQuests;
            questItem.transform.SetParent(listParent, false);
            questItem.GetComponent<Toggle>().interactable = false;
        }
        #endregion

        #region Completed list
        if (completed == null)
        {
            completed = Instantiate(listHeaderTemplate);
            completed.name = "Completed Quests";
            completed.SetActive(true);
            completed.transform.Find("Text").GetComponent<Text>().text = completedLabel;
            completed.transform.SetParent(listParent, false);
        }
        completedQuestCount = 0;
        for (int i = 0, imax = DiaQEngine.Instance.questManager.quests.Count; i < imax; ++i)
        {
            DiaQuest quest = DiaQEngine.Instance.questManager.quests[i];
            if (quest.completed)
            {
                // Add to list
                GameObject questItem = Instantiate(listItemTemplate);
                questItem.SetActive(true);
                questItem.name = "Quest" + (i + 1);
                questItem.transform.SetParent(listParent, false);

                questItem.transform.Find("Text").GetComponent<Text>().text = quest.name;
                questItem.GetComponent<Toggle>().group = listParent.GetComponent<ToggleGroup>();
                // Completed quests start unselected, so the default selection always comes from
                // the accepted section.
                questItem.GetComponent<Toggle>().isOn = false;
                questItem.GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool b)
                {
                    if (b)
                        ShowQuest(quest);
                });

                completedQuestCount++;
            }
        }

        if (completedQuestCount == 0)
        {
            GameObject questItem = Instantiate(listItemTemplate);
            questItem.SetActive(true);
            questItem.name = "NoQuest";
            questItem.transform.Find("Text").GetComponent<Text>().text = noCompletedQuests;
            questItem.transform.SetParent(listParent, false);
            questItem.GetComponent<Toggle>().interactable = false;
        }
        #endregion

        // Both detail panels are hidden only when both lists are empty.
        objectivePanel.gameObject.SetActive(completedQuestCount != 0 || acceptedQuestCount != 0);
        infoPanel.gameObject.SetActive(completedQuestCount != 0 || acceptedQuestCount != 0);

    }

    void ShowQuest(DiaQuest quest)
    {
        // Recorded so that the next rebuild reselects this quest.
        lastSelected = quest;
        title.text = quest.name;
        description.text = quest.ParsedQuestText();

        // Conditions
        foreach (Transform t in objectiveParent)
            Destroy(t.gameObject);

        for (int i = 0, imax = quest.conditions.Count; i < imax; ++i)
        {
            DiaQuestCondition condition = quest.conditions[i];
            // Same rule as the tracker: the counter format when the target is positive, otherwise
            // the parsed condition text.
            string objectiveName = (condition.targetValue > 0) ? string.Format(objectivesFormat, condition.performedTimes, condition.targetValue,(string.IsNullOrEmpty(condition.text)) ? condition.key : condition.text) : condition.ParsedConditionText();

            GameObject go = Instantiate(objectiveTemplate);
            go.SetActive(true);
            go.name = "Objective" + (i + 1);
            go.transform.SetParent(objectiveParent, false);

            go.transform.Find("Name").GetComponent<Text>().text = objectiveName;
        }

        // Rewards
        foreach (Transform t in rewardParent)
            Destroy(t.gameObject);

        for(int i = 0, imax = quest.rewards.Count; i < imax; ++i)
        {
            DiaQuestReward reward = quest.rewards[i];

            GameObject go = Instantiate(rewardTemplate);
            go.SetActive(true);
            go.name = "Reward" + (i + 1);
            go.transform.SetParent(rewardParent, false);

            // keyString is preferred. The keyObject's targetObjTypeData is used only when
            // keyString is empty and a keyObject exists.
            string key = reward.keyString;
            if (reward.keyObject != null && string.IsNullOrEmpty(key))
            {
                Debug.Log("reward.keyObject " + reward.keyObject + " / " + reward.keyObject.dataProviderName + " / " + reward.keyObject.componentName);
                key = reward.keyObject.targetObjTypeData;
            }
            // The placeholders are the key and then the reward value. For example, key Gold with
            // value 50 gives "Gold 50".
            go.transform.Find("Text").GetComponent<Text>().text = string.Format(rewardsFormat, key, reward.value);
        }
    }

    void Update()
    {
        
    }
}
