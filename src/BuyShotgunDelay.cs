/*
 * Sells shotgun fire-delay upgrades from a shop button. Start finds the local player's object,
 * caches its GamePlayer and Weapon components and the shop's money Text, and shows the current
 * delay. BuyShotgunDly relies on those cached references, so Start must run first. Each purchase
 * lowers the delay by one tenth along a fixed ladder from 1.8 to 1.0, charges that step's price
 * from GamePlayer.money, and refreshes the displays. The last step also locks the button.
 */
using plyGame;
using UnityEngine;
using UnityEngine.UI;

public class BuyShotgunDelay : MonoBehaviour
{
    public Text priceText, statusText, statusTextShop;
    private GameObject mainPlayer;
    private GamePlayer player;
    private Weapon weapon;
    private Text moneyText;

    // Start is called before the first frame update
    void Start()
    {
        // Uses the Photon player's TagObject, falling back to Player.Instance's object when it is
        // null. If neither exists, mainPlayer is null and the next GetComponent call throws.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && Player.Instance)
            mainPlayer = Player.Instance.gameObject;
        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();

        // Shows the delay as it stands. priceText is not touched here, so it keeps its existing
        // text until the first purchase.
        statusTextShop.text = weapon.shotgunDelay.ToString();

        // Requires an object named _UI_ with the child path Shop/BackMoney/CountDollar. Otherwise
        // Find returns null and GetComponent throws.
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Walks eight steps: 1.8, 1.7, 1.6, 1.5, 1.4, 1.3, 1.2 and 1.1, costing 200, 400, 750, 1300,
    /// 1700, 2150, 2500 and 3000. Each step sets the next lower value. Example: delay 1.5 with 2000
    /// money becomes delay 1.4 with 700 money, and the price label reads 1700 $, the cost of the
    /// step after it.
    /// </summary>
    public void BuyShotgunDly()
    {
        // Each branch compares the delay for exact equality with a float literal. A purchase
        // happens only while shotgunDelay holds exactly one of these values. Anything else,
        // including the final 1.0, falls through every branch to the text refresh.
        if (weapon.shotgunDelay == 1.8f)
        {
            if (player.money >= 200)
            {
                player.money -= 200;
                // Each step assigns the next literal instead of subtracting 0.1f, so the value
                // stays exactly equal to what the next branch compares against. Repeated float
                // subtraction may not land exactly on 1.7f.
                weapon.shotgunDelay = 1.7f;
                // The label is set to the price of the following step, not the amount just
                // charged.
                priceText.text = "400 $";
                // Spawns a copy of Global.Var.shopInformer under Global.Var.ui, puts the charged
                // amount in its first child's Text and places it over this button.
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-200$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDelay == 1.7f)
        {
            if (player.money >= 400)
            {
                player.money -= 400;
                weapon.shotgunDelay = 1.6f;
                priceText.text = "750 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-400$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDelay == 1.6f)
        {
            if (player.money >= 750)
            {
                player.money -= 750;
                weapon.shotgunDelay = 1.5f;
                priceText.text = "1300 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-750$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDelay == 1.5f)
        {
            if (player.money >= 1300)
            {
                player.money -= 1300;
                weapon.shotgunDelay = 1.4f;
                priceText.text = "1700 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-1300$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDelay == 1.4f)
        {
            if (player.money >= 1700)
            {
                player.money -= 1700;
                weapon.shotgunDelay = 1.3f;
                priceText.text = "2150 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-1700$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDelay == 1.3f)
        {
            if (player.money >= 2150)
            {
                player.money -= 2150;
                weapon.shotgunDelay = 1.2f;
                priceText.text = "2500 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-2150$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDelay == 1.2f)
        {
            if (player.money >= 2500)
            {
                player.money -= 2500;
                weapon.shotgunDelay = 1.1f;
                priceText.text = "3000 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-2500$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDelay == 1.1f)
        {
            if (player.money >= 3000)
            {
                player.money -= 3000;
                // At 1.0 the ladder ends. The button hides its first child, shows its second,
                // changes its Image color and stops taking clicks. priceText is left as it was.
                weapon.shotgunDelay = 1.0f;

                this.transform.GetChild(0).gameObject.SetActive(false);
                this.transform.GetChild(1).gameObject.SetActive(true);
                this.GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
                this.GetComponent<Button>().interactable = false;
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-3000$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }

        // These refreshes run after every call, even when the balance was too low or no branch
        // matched. statusText is optional and is updated only when assigned.
        moneyText.text = player.money.ToString();
        if (statusText)
        {
            statusText.text = weapon.shotgunDelay.ToString();
        }
        statusTextShop.text = weapon.shotgunDelay.ToString();
    }
}
