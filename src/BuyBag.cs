/*
 * Sells inventory slots to the local player for in-game money, one slot per purchase, from 0 up to
 * 5. Start resolves the player object, caches its GamePlayer and Inventory components and the
 * shared dollar label, and shows the current slot count. Buyhp, bound to the button, picks the
 * price from currSlots (100, 250, 600, 1500, 3500), charges it, increments currSlots and shows the
 * next price. The fifth purchase locks the button.
 */
using UnityEngine.SceneManagement;
using Prototype.NetworkLobby;
using static Global;
using UniRx;
using UnityEngine.UI;
using UnityEngine;

public class BuyBag : MonoBehaviour
{

    GameObject mainPlayer;
    GamePlayer player;
    Inventory playerInventory;

    public Text priceText;
    public Text statusText;
    public Text statusTextShop;
    Text moneyText;


    // Use this for initialization
    void Start()
    {
        // Prefers the networked player's TagObject and falls back to plyGame.Player.Instance; one
        // of them must be set, or the lookups below fail.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if ((mainPlayer == null) && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }
        player = mainPlayer.GetComponent<GamePlayer>();
        playerInventory = mainPlayer.GetComponent<Inventory>();
        statusTextShop.text = playerInventory.currSlots.ToString();
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// At most one branch can run per call, because each compares currSlots with a fixed count and
    /// raises it by one. At 5, or at any value outside 0 to 4, nothing is bought and only the
    /// labels are rewritten. Example: at 2 slots with 700 money, 600 is charged, leaving 100, slots
    /// become 3 and the label shows 1500 $.
    /// </summary>
    public void Buyhp()
    {
        if (playerInventory.currSlots == 0)
        {
            // With too little money the step is skipped without charging or changing the price
            // label.
            if (player.money >= 100)
            {
                player.money -= 100;
                playerInventory.currSlots++;
                priceText.text = "250 $";

                // Spawns a Var.shopInformer copy under Var.ui, sets its first child's Text to the
                // amount paid and places it at this button.
                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-100$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (playerInventory.currSlots == 1)
        {
            if (player.money >= 250)
            {
                player.money -= 250;
                playerInventory.currSlots++;
                priceText.text = "600 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-250$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (playerInventory.currSlots == 2)
        {
            if (player.money >= 600)
            {
                player.money -= 600;
                playerInventory.currSlots++;
                priceText.text = "1500 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-600$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (playerInventory.currSlots == 3)
        {
            if (player.money >= 1500)
            {
                player.money -= 1500;
                playerInventory.currSlots++;
                priceText.text = "3500 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-1500$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (playerInventory.currSlots == 4)
        {
            // Fifth slot: swaps the visible child, tints the button and disables it, since no
            // branch handles a currSlots value of 5.
            if (player.money >= 3500)
            {
                player.money -= 3500;
                playerInventory.currSlots++;
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-3500$";
                Informer.transform.position = transform.position;

                GetComponent<Button>().interactable = false;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        // Runs after every click, whether or not a slot was bought, to show the current money and
        // slot count; statusText is optional and is skipped when unassigned.
        moneyText.text = player.money.ToString();
        if (statusText)
        {
            statusText.text = playerInventory.currSlots.ToString();
        }
        statusTextShop.text = playerInventory.currSlots.ToString();
    }
}
