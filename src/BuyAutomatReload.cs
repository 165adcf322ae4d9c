/*
 * Sells nine step reductions of the local player's automatReload for in-game money, taking it from
 * 1.5 down to 0.6 in steps of 0.1. Start resolves the player object, caches its GamePlayer and
 * Weapon components and the shared dollar label, and shows the current value. BuyPistolRld, bound
 * to the button, reads the current reload value to choose the single matching step, charges its
 * price, and writes the next value and the next price. It then refreshes the money and status
 * labels whether or not a step ran, and the final step locks the button.
 */
using UnityEngine.SceneManagement;
using Prototype.NetworkLobby;
using static Global;
using UniRx;
using UnityEngine.UI;
using UnityEngine;

public class BuyAutomatReload : MonoBehaviour
{

    GameObject mainPlayer;
    GamePlayer player;
    Weapon weapon;

    public Text priceText;
    public Text statusText;
    public Text statusTextShop;
    Text moneyText;


    // Use this for initialization
    void Start()
    {
        // Falls back to plyGame.Player.Instance when the networked player's TagObject is null;
        // without either, the component lookups below throw.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if ((mainPlayer == null) && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }
        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();
        // Shows the reload value the weapon holds when this button starts; later changes are shown
        // by BuyPistolRld.
        statusTextShop.text = weapon.automatReload.ToString();
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Prices by step: 1.5 costs 350, 1.4 costs 650, 1.3 costs 1000, 1.2 costs 1350, 1.1 costs
    /// 1700, 1.0 costs 2000, 0.9 costs 2350, 0.8 costs 2700 and 0.7 costs 3000. Each branch uses
    /// exact float equality against the literal the previous step stored. The chain therefore stays
    /// in step only while automatReload is written through these literals; a value set any other
    /// way, such as by arithmetic, may match no branch.
    /// </summary>
    public void BuyPistolRld()
    {
        if (weapon.automatReload == 1.5f)
        {
            // With too little money the step is skipped: nothing is charged, the value and
            // priceText stay as they are, and only the label refresh at the end runs.
            if (player.money >= 350)
            {
                player.money -= 350;
                weapon.automatReload = 1.4f;
                // priceText shows the cost of the next step, not the one just paid.
                priceText.text = "650 $";

                // Spawns a Var.shopInformer copy under Var.ui, sets its first child's Text to the
                // amount paid and moves it onto this button.
                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-350$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.automatReload == 1.4f)
        {
            if (player.money >= 650)
            {
                player.money -= 650;
                weapon.automatReload = 1.3f;
                priceText.text = "1000 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-650$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.automatReload == 1.3f)
        {
            if (player.money >= 1000)
            {
                player.money -= 1000;
                weapon.automatReload = 1.2f;
                priceText.text = "1350 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-1000$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.automatReload == 1.2f)
        {
            if (player.money >= 1350)
            {
                player.money -= 1350;
                weapon.automatReload = 1.1f;
                priceText.text = "1700 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-1350$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.automatReload == 1.1f)
        {
            if (player.money >= 1700)
            {
                player.money -= 1700;
                weapon.automatReload = 1f;
                priceText.text = "2000 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-1700$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.automatReload == 1.0f)
        {
            if (player.money >= 2000)
            {
                player.money -= 2000;
                weapon.automatReload = 0.9f;
                priceText.text = "2350 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-2000$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.automatReload == 0.9f)
        {
            if (player.money >= 2350)
            {
                player.money -= 2350;
                weapon.automatReload = 0.8f;
                priceText.text = "2700 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-2350$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.automatReload == 0.8f)
        {
            if (player.money >= 2700)
            {
                player.money -= 2700;
                weapon.automatReload = 0.7f;
                priceText.text = "3000 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-2700$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.automatReload == 0.7f)
        {
            // Last step: at 0.6 no branch matches any more, so child 0 is hidden, child 1 is
            // shown, the image is tinted and the button is disabled to stop further clicks.
            if (player.money >= 3000)
            {
                player.money -= 3000;
                weapon.automatReload = 0.6f;
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
                GetComponent<Button>().interactable = false;

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-3000$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        // Refreshes on every call, including failed and out-of-range ones, so the dollar and
        // reload labels follow the stored values.
        moneyText.text = player.money.ToString();
        // statusText is optional; an unassigned or destroyed Text converts to false and is
        // skipped.
        if (statusText)
        {
            statusText.text = weapon.automatReload.ToString();
        }
        statusTextShop.text = weapon.automatReload.ToString();
    }
}
