/*
 * Fills and shows the end-of-level statistics panel. ShowStatistics activates the panel and
 * switches to the victory header and buttons when LevelEngine reports a victory. It writes the
 * localized item count and lists one row per child of "[Photon Characters]". Rows are built from
 * playerStatFab on the first open and rewritten in place on later opens. They are destroyed and
 * rebuilt when the row count differs from the player count or newMasterClient is set. firstOpen
 * and newMasterClient carry this state between calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Statistics : MonoBehaviour
{
    public GameObject standartHead;
    public GameObject victoryHead;

    public GameObject standartButtonClose;

    public GameObject buttonContinue;
    public GameObject buttonExit;

    public GameObject statisticsPanel;

    [Space(10)]
    public Transform playersStatParent;
    public GameObject playerStatFab;

    public Text itemCountText;

    /// <summary>
    /// Set once rows are built; while false, the next call builds rows instead of refreshing them.
    /// </summary>
    private bool firstOpen = false;

    /// <summary>
    /// When true, the next ShowStatistics destroys every row and rebuilds them, clearing this flag
    /// on the way.
    /// </summary>
    [HideInInspector] public bool newMasterClient;

    public void ShowStatistics()
    {
        statisticsPanel.SetActive(true);

        // The victory layout is only switched on here; this class never switches back to the
        // standard one.
        if (GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().victory)
        {
            standartHead.SetActive(false);
            victoryHead.SetActive(true);

            standartButtonClose.SetActive(false);

            buttonContinue.SetActive(true);
            buttonExit.SetActive(true);
        }

        // Only the Russian and English settings write the count; any other value leaves the text
        // unchanged. The count reads picked/all, for example 7/12.
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            itemCountText.text = "Всего собрано предметов: " + GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().pickItems.ToString() + "/" + GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().allItems.ToString();
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            itemCountText.text = "Total items collected:" + GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().pickItems.ToString() + "/" + GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().allItems.ToString();
        }

        // Each child of this object is one player: its PhotonView owner supplies the name and its
        // GamePlayer supplies the numbers.
        GameObject playerParent = GameObject.Find("[Photon Characters]");

        if (newMasterClient == false)
        {
            // The first open builds one row per player; later opens rewrite the rows already built,
            // or rebuild them all when the player count has changed.
            if (firstOpen == false)
            {
                // Each player gets 70 units of height, so three players make the list 210 tall.
                statisticsPanel.transform.Find("Stat").GetComponent<RectTransform>().sizeDelta = new Vector2(0, playerParent.transform.childCount * 70);

                for (int i = 0; i < playerParent.transform.childCount; i++)
                {
                    GameObject playerStat = Instantiate(playerStatFab, playersStatParent);

                    playerStat.transform.Find("Name").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<PhotonView>().owner.NickName;
                    playerStat.transform.Find("Kill").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().kill.ToString();
                    playerStat.transform.Find("Accuracy").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().accuracy + "%";
                    playerStat.transform.Find("Damage").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().getDamage.ToString();
                    playerStat.transform.Find("Pickup").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().pickupItemsCount.ToString();
                    playerStat.transform.Find("Agression").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().agression.ToString();
                    playerStat.transform.Find("NoPain").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().noPain.ToString();
                    playerStat.transform.Find("Evasion").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().evasion.ToString();

                    if (playerParent.transform.GetChild(i).GetComponent<GamePlayer>().firstBlood == true)
                    {
                        playerStat.transform.Find("Name/Reward/FirstBlood").gameObject.SetActive(true);
                    }
                    if (playerParent.transform.GetChild(i).GetComponent<GamePlayer>().kill100 == true)
                    {
                        playerStat.transform.Find("Name/Reward/100kill").gameObject.SetActive(true);
                    }
                    if (playerParent.transform.GetChild(i).GetComponent<GamePlayer>().kill500 == true)
                    {
                        playerStat.transform.Find("Name/Reward/500kill").gameObject.SetActive(true);
                    }
                }
                firstOpen = true;
            }
            else if (playersStatParent.childCount != playerParent.transform.childCount)
            {
                // A mismatch such as 3 rows for 4 players sets the rebuild flag and calls back in,
                // which reaches the branch below.
                newMasterClient = true;
                ShowStatistics();
            }
            else
            {
                // This refresh runs only when there is one row for each player at the same index.
                for (int i = 0; i < playerParent.transform.childCount; i++)
                {
                    playersStatParent.GetChild(i).Find("Name").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<PhotonView>().owner.NickName;
                    playersStatParent.GetChild(i).Find("Kill").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().kill.ToString();
                    playersStatParent.GetChild(i).transform.Find("Accuracy").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().accuracy + "%";
                    playersStatParent.GetChild(i).transform.Find("Damage").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().getDamage.ToString();
                    playersStatParent.GetChild(i).Find("Pickup").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().pickupItemsCount.ToString();
                    playersStatParent.GetChild(i).Find("Agression").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().agression.ToString();
                    playersStatParent.GetChild(i).Find("NoPain").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().noPain.ToString();
                    playersStatParent.GetChild(i).Find("Evasion").GetComponent<Text>().text = playerParent.transform.GetChild(i).GetComponent<GamePlayer>().evasion.ToString();

                    // Reward badges are only ever turned on, so a row keeps any badge it has
                    // already shown.
                    if (playerParent.transform.GetChild(i).GetComponent<GamePlayer>().firstBlood == true)
                    {
                        playersStatParent.GetChild(i).transform.Find("Name/Reward/FirstBlood").gameObject.SetActive(true);
                    }
                    if (playerParent.transform.GetChild(i).GetComponent<GamePlayer>().kill100 == true)
                    {
                        playersStatParent.GetChild(i).transform.Find("Name/Reward/100kill").gameObject.SetActive(true);
                    }
                    if (playerParent.transform.GetChild(i).GetComponent<GamePlayer>().kill500 == true)
                    {
                        playersStatParent.GetChild(i).transform.Find("Name/Reward/500kill").gameObject.SetActive(true);
                    }
                }
            }
        } else
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same while
            // this loop runs and every row is reached.
            if (playersStatParent.childCount != 0)
                for (int i = 0; i < playersStatParent.childCount; i++)
                {
                    Destroy(playersStatParent.GetChild(i).gameObject);
                }

            // With both flags cleared, the recursive call enters the first-open branch and builds
            // rows for the current players. It also repeats the panel, header and item-count
            // steps.
            firstOpen = false;
            newMasterClient = false;
            ShowStatistics();
        }
    }

    public void HideStatistics()
    {
        // Rows stay in place, so the next open refreshes them instead of rebuilding.
        statisticsPanel.SetActive(false);
    }
}
