/*
 * Sells the local player's pistol reload upgrade in ten paid steps, one step per button click.
 * Start finds the player object and caches its GamePlayer and Weapon, plus the shared money label.
 * BuyPistolRld reads the current reload value to pick a tier. A successful buy takes that tier's
 * price from player.money, writes the next lower reload value into Weapon, shows the next price,
 * spawns a "-N$" popup at the button and plays vibration and sound from the _ENGINE_ object. After
 * every click, whether or not anything was bought, the money and reload labels are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Purchasing;
using TMPro;
using Stores;
using static Global;

public class BuyPistolReload : MonoBehaviour
{

    /// <summary>
    /// Price label for the next step. Start leaves it untouched, so until the first purchase it
    /// shows whatever text it already holds.
    /// </summary>
    public Text priceText;
    /// <summary>
    /// Optional second reload readout. BuyPistolRld tests it with Unity's object-to-bool check
    /// before writing, so it may be left unassigned.
    /// </summary>
    public Text statusText;
    /// <summary>
    /// Shop reload readout. Unlike statusText, it is written without a check in both Start and
    /// BuyPistolRld, so it must be assigned.
    /// </summary>
    public Text statusTextShop;

    GameObject mainPlayer;
    GamePlayer player;
    Weapon weapon;
    /// <summary>
    /// Shared money label, found by path in Start and rewritten at the end of every click.
    /// </summary>
    Text moneyText;



    // Use this for initialization
    void Start()
    {
        // The networked player's TagObject is tried first. If it is null and a plyGame player
        // instance exists, that instance's object is used instead. If neither is found, mainPlayer
        // stays null and the GetComponent call below throws.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }

        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();
        // Shows the reload value the player already has, so the readout is correct before any
        // click.
        statusTextShop.text = weapon.pistolReload.ToString();
        // The path is resolved once here. If any part of _UI_/Shop/BackMoney/CountDollar is
        // missing, Find returns null and GetComponent throws.
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();


    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Each branch matches the exact float that the previous step assigned, from 2.5f down to 1.6f.
    /// Because the chain is else-if, one click advances at most one step, even though the new value
    /// equals a later branch's test. Example: at 2.2f with 300 money, the 250 tier runs, leaving 50
    /// money, reload 2.1f and the label "500 $". At 2.1f with only 400 money, nothing changes. A
    /// value outside the ladder, such as 1.5f after the last step, matches no branch, and only the
    /// labels are refreshed.
    /// </summary>
    public void BuyPistolRld()
    {
        if (weapon.pistolReload == 2.5f)
        {
            // The check is inclusive, so exactly 75 money buys the step and leaves 0.
            if (player.money >= 75)
            {
                player.money -= 75;
                weapon.pistolReload = 2.4f;
                // The label shows the price of the step now on offer, not the one just paid.
                priceText.text = "125 $";

                // The popup is created under Var.ui, its first child's Text shows the amount paid,
                // and it is moved to this button's position so it appears where the player
                // clicked.
                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-75$";
                shopInformer.transform.position = transform.position;

                // Vibration and the "buy" sound run only inside a successful purchase, so a click
                // without enough money gives no feedback beyond the label refresh.
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolReload == 2.4f)
        {
            if (player.money >= 125)
            {
                player.money -= 125;
                weapon.pistolReload = 2.3f;
                priceText.text = "175 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-125$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolReload == 2.3f)
        {
            if (player.money >= 175)
            {
                player.money -= 175;
                weapon.pistolReload = 2.2f;
                priceText.text = "250 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-175$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolReload == 2.2f)
        {
            if (player.money >= 250)
            {
                player.money -= 250;
                weapon.pistolReload = 2.1f;
                priceText.text = "500 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-250$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolReload == 2.1f)
        {
            if (player.money >= 500)
            {
                player.money -= 500;
                weapon.pistolReload = 2f;
                priceText.text = "750 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-500$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolReload == 2f)
        {
            if (player.money >= 750)
            {
                player.money -= 750;
                weapon.pistolReload = 1.9f;
                priceText.text = "1000 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-750$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolReload == 1.9f)
        {
            if (player.money >= 1000)
            {
                player.money -= 1000;
                weapon.pistolReload = 1.8f;
                priceText.text = "1250 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-1000$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolReload == 1.8f)
        {
            if (player.money >= 1250)
            {
                player.money -= 1250;
                weapon.pistolReload = 1.7f;
                priceText.text = "1500 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-1250$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolReload == 1.7f)
        {
            if (player.money >= 1500)
            {
                player.money -= 1500;
                weapon.pistolReload = 1.6f;
                priceText.text = "1750 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-1500$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolReload == 1.6f)
        {

            // Last step: paying 1750 sets reload to 1.5f, which no branch tests, so the upgrade
            // ends here.
            if (player.money >= 1750)
            {
                player.money -= 1750;
                weapon.pistolReload = 1.5f;
                // Instead of showing a new price, child 0 is hidden, child 1 is shown, and the
                // button is tinted green and made non-interactable, so it can no longer fire
                // BuyPistolRld.
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetComponent<Image>().color = new Color(0.08F, 0.6F, 0.05F, 0.6F);

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-1750$";

                shopInformer.transform.position = transform.position;

                transform.GetComponent<Button>().interactable = false;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        // Runs on every call, including when nothing was bought.
        moneyText.text = player.money.ToString();
        if (statusText)
        {
            // float.ToString uses the current culture, so the value may print as "2.4" or "2,4".
            statusText.text = weapon.pistolReload.ToString();
        }
        statusTextShop.text = weapon.pistolReload.ToString();

    }
}
