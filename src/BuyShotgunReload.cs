/*
 * Sells shotgun reload-time upgrades from a shop button. Start finds the local player's object,
 * caches its GamePlayer and Weapon components and the shop's money Text, and shows the current
 * reload time. BuyPistolRld uses those cached references, so Start must run first, and it changes
 * only weapon.shotgunReload. Each purchase lowers reload time by one tenth along a fixed ladder
 * from 3.5 to 2.5, takes that step's price from GamePlayer.money, and refreshes the displays. The
 * final step locks the button.
 */
using plyGame;
using UnityEngine;
using UnityEngine.UI;

public class BuyShotgunReload : MonoBehaviour
{
    public Text priceText, statusText, statusTextShop;
    private GameObject mainPlayer;
    private GamePlayer player;
    private Weapon weapon;
    private Text moneyText;

    // Start is called before the first frame update
    void Start()
    {
        // Takes the Photon player's TagObject as the player object, or Player.Instance's object
        // when that is null. With neither available, mainPlayer stays null and the GetComponent
        // call below throws.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && Player.Instance)
            mainPlayer = Player.Instance.gameObject;
        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();

        // Only the status text is set at start. priceText keeps its existing content until a
        // purchase writes the next price.
        statusTextShop.text = weapon.shotgunReload.ToString();

        // Finds the money display by name and path. It needs _UI_ with the child path
        // Shop/BackMoney/CountDollar, or Find returns null and GetComponent throws.
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs ten steps from 3.5 down to 2.6, each setting the next lower tenth. The prices are 150,
    /// 250, 400, 650, 1000, 1250, 1500, 1750, 2000 and 2250. Example: reload 3.2 with 900 money
    /// becomes reload 3.1 with 250 money, and the price label reads 1000 $, the cost of the
    /// following step. Too little money skips the branch but still refreshes the texts.
    /// </summary>
    public void BuyPistolRld()
    {
        // Branches compare shotgunReload for exact equality with float literals, so a purchase
        // happens only while it holds one of these exact values. Any other value, including the
        // final 2.5, matches nothing and only refreshes the texts.
        if (weapon.shotgunReload == 3.5f)
        {
            if (player.money >= 150)
            {
                player.money -= 150;
                // Assigning the next literal, rather than subtracting 0.1f, keeps the value
                // exactly equal to what the next branch tests. Accumulated float subtraction can
                // drift off 3.4f.
                weapon.shotgunReload = 3.4f;
                // The label advertises the next step's cost, not the amount just paid.
                priceText.text = "250 $";
                // Spawns a copy of Global.Var.shopInformer under Global.Var.ui, writes the charge
                // into its first child's Text and moves it onto this button.
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-150$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunReload == 3.4f)
        {
            if (player.money >= 250)
            {
                player.money -= 250;
                weapon.shotgunReload = 3.3f;
                priceText.text = "400 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-250$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunReload == 3.3f)
        {
            if (player.money >= 400)
            {
                player.money -= 400;
                weapon.shotgunReload = 3.2f;
                priceText.text = "650 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-400$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunReload == 3.2f)
        {
            if (player.money >= 650)
            {
                player.money -= 650;
                weapon.shotgunReload = 3.1f;
                priceText.text = "1000 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-650$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunReload == 3.1f)
        {
            if (player.money >= 1000)
            {
                player.money -= 1000;
                weapon.shotgunReload = 3.0f;
                priceText.text = "1250 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-1000$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunReload == 3.0f)
        {
            if (player.money >= 1250)
            {
                player.money -= 1250;
                weapon.shotgunReload = 2.9f;
                priceText.text = "1500 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-1250$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunReload == 2.9f)
        {
            if (player.money >= 1500)
            {
                player.money -= 1500;
                weapon.shotgunReload = 2.8f;
                priceText.text = "1750 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-1500$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunReload == 2.8f)
        {
            if (player.money >= 1750)
            {
                player.money -= 1750;
                weapon.shotgunReload = 2.7f;
                priceText.text = "2000 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-1750$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunReload == 2.7f)
        {
            if (player.money >= 2000)
            {
                player.money -= 2000;
                weapon.shotgunReload = 2.6f;
                priceText.text = "2250 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-2000$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunReload == 2.6f)
        {
            if (player.money >= 2250)
            {
                player.money -= 2250;
                // Reaching 2.5 ends the ladder. The button hides its first child, shows its
                // second, changes its Image color and is made non-interactable. priceText is not
                // rewritten on this step.
                weapon.shotgunReload = 2.5f;

                this.transform.GetChild(0).gameObject.SetActive(false);
                this.transform.GetChild(1).gameObject.SetActive(true);
                this.GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
                this.GetComponent<Button>().interactable = false;
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-2250$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }

        // These refreshes run on every call, whether or not money was spent. statusText is
        // optional and is written only when assigned; statusTextShop is always written.
        moneyText.text = player.money.ToString();
        if (statusText)
        {
            statusText.text = weapon.shotgunReload.ToString();
        }
        statusTextShop.text = weapon.shotgunReload.ToString();
    }
}
