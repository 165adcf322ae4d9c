using plyBloxKit;
using plyGame;
using UnityEngine;
using UnityEngine.UI;
using DiaQ;
using UnityEngine.Events;
using System.Linq;

namespace FenleVik
{
    /// <summary>
    /// Displays the current DiaQ dialogue with the selected target.
    /// </summary>
    public class Dialogue : MonoBehaviour
    {
        /// <summary>
        /// Name of the NPC this dialogue is for.
        /// </summary>
        [Header("Dialogue Content")]
        public Text targetName;
        /// <summary>
        /// The NPC's protrait.
        /// </summary>
        public Image targetPortrait;
        /// <summary>
        /// The dialogue text of the current node.
        /// </summary>
        public Text textContent;
        /// <summary>
        /// A template for a response the user can choose. Hide this by default.
        /// </summary>
        public GameObject responseTemplate;
        /// <summary>
        /// The parent for all the responses. 
        /// </summary>
        public Transform responsesParent;

        /// <summary>
        /// The title of the quest.
        /// </summary>
        [Header("Quest")]
        public Text questTitle;
        /// <summary>
        /// Text for the quest.
        /// </summary>
        public Text questDescription;
        /// <summary>
        /// A quest panel that disables if not linked to a quest.
        /// </summary>
        public GameObject questPanel;
        /// <summary>
        /// Hide this reward by default.
        /// </summary>
        public GameObject rewardTemplate;
        /// <summary>
        /// Parent for all the rewards.
        /// </summary>
        public Transform rewardsParent;

        /// <summary>
        /// Declared but not read in this class.
        /// </summary>
        DiaQNode_Dlg lastNode;

        /// <summary>
        /// Format for rewards, 0 will be the reward name, 1 will be the amount.
        /// </summary>
        [Header("Rewards")]
        public string rewardsFormat = "{0} {1}";

        private void Awake()
        {
            // Moves the templates out of their lists so clearing responsesParent or rewardsParent
            // does not destroy them.
            responseTemplate.transform.SetParent(transform);
            rewardTemplate.transform.SetParent(transform);
            questPanel.SetActive(false);
            responseTemplate.SetActive(false);
            rewardTemplate.SetActive(false);
        }

        private void OnEnable()
        {
            // Assumes the player is a CharacterControllerBase with a selected target; if either is
            // missing, this throws.
            var actor = ((CharacterControllerBase)Player.Instance).selectedTarget.GetComponent<InteractObject>();
            if (actor)
            {
                targetName.text = actor.def.screenName;
                targetName.gameObject.SetActive(!string.IsNullOrEmpty(actor.def.screenName));
                // Uses the first sprite; a definition with no sprites hides the portrait.
                var portrait = actor.def.sprites.FirstOrDefault();
                targetPortrait.sprite = portrait;
                targetPortrait.gameObject.SetActive(portrait != null);
            }
            UpdateDialogue();
        }

        private void OnDisable()
        {
            Close();
        }

        /// <summary>
        /// Refreshes the displayed dialogue based on the DiaQEngine.
        /// </summary>
        public void UpdateDialogue()
        {
            // A null node means the dialogue has ended, so the window clears the target instead.
            var node = DiaQEngine.Instance.graphManager.NodeWaitingForData() as DiaQNode_Dlg;

            if (node != null)
            {
                textContent.text = node.ParsedDialogueText();
                var q = node.LinkedQuest();
                if (q != null)
                {
                    questDescription.text = q.ParsedQuestText();
                    questTitle.text = q.name;
                    // Once a quest is accepted, the panel and rewards are left as they were last
                    // set.
                    if (!q.accepted)
                    {
                        if (q.rewards.Count > 0)
                        {
                            questPanel.SetActive(true);
                            // The template is switched on only while cloning so each clone starts
                            // active.
                            rewardTemplate.SetActive(true);
                            foreach (Transform t in rewardsParent)
                            {
                                Destroy(t.gameObject);
                            }
                            for (int i = 0, j = q.rewards.Count; i < j; i++)
                            {
                                DiaQuestReward reward = q.rewards[i];
                                GameObject go = Instantiate(rewardTemplate);
                                go.name = "Reward" + (i + 1);
                                go.transform.SetParent(rewardsParent, false);
                                string key = reward.keyString;
                                // Falls back to the key object's target type data when there is no
                                // key string.
                                if (reward.keyObject != null && string.IsNullOrEmpty(key))
                                {
                                    Debug.Log("reward.keyObject " + reward.keyObject + " / " + reward.keyObject.dataProviderName + " / " + reward.keyObject.componentName);
                                    key = reward.keyObject.targetObjTypeData;
                                }
                                // rewardsFormat receives the key as {0} and the amount as {1}, so
                                // "{0} {1}" gives "Gold 50".
                                go.transform.Find("Text").GetComponent<Text>().text = string.Format(rewardsFormat, key, reward.value);
                            }
                            rewardTemplate.SetActive(false);
                        }
                        else
                        {
                            questPanel.SetActive(false);
                        }
                    }
                }
                else
                {
                    questPanel.SetActive(false);
                }

                // Refresh responses.

                responseTemplate.SetActive(true);

                foreach (Transform t in responsesParent)
                {
                    Destroy(t.gameObject);
                }

                // Iterate through them.
                for (int i = 0; i < node.responses.Length; i++)
                {
                    GameObject go = Instantiate(responseTemplate);
                    go.name = "Response" + (i + 1); // Just friendly testing name.
                    go.transform.SetParent(responsesParent, false);
                    // Copies i so each button sends its own response index.
                    int val = i;
                    go.GetComponent<Button>().onClick.AddListener(() => 
                    {    // If user clicks on response, they go to expecific index. 
                        ChooseResponse(val);
                    });

                    go.transform.Find("Text").GetComponent<Text>().text = node.ParsedResponseText(i); // Assing responses with the already loaded text.
                }

                responseTemplate.SetActive(false);
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Pass on the user's selection to DiaQ and lets it decide what to do.
        /// </summary>
        /// <param name="option"></param>
        public void ChooseResponse(int option)
        {
           
                // The choice is sent before the graph is advanced, then the window redraws the
                // node the graph moves to.
                DiaQEngine.Instance.graphManager.SendDataToNode(option);
                DiaQEngine.Instance.graphManager.UpdateGraph();
                UpdateDialogue();
            
        }

        public void Close()
        {
            // Clearing the target is what closes the dialogue. OnDisable also calls this, so it
            // must work when nothing is selected.
            if (((CharacterControllerBase)Player.Instance).selectedTarget != null)
            {
                ((CharacterControllerBase)Player.Instance).ClearTarget();
            }
        }
    }
}
