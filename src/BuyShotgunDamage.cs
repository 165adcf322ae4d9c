/*
 * Sells shotgun damage upgrades from a shop button. Start finds the local player's object, caches
 * its GamePlayer and Weapon components and the shop's money Text, and shows the current damage.
 * BuyShotgunDmg works through those cached references, so Start must run before it. Each purchase
 * moves damage one step up a fixed ladder from 25 to 50, takes that step's price from
 * GamePlayer.money, and refreshes the money and status texts.
 */
using plyGame;
using UnityEngine;
using UnityEngine.UI;

public class BuyShotgunDamage : MonoBehaviour
{
    public Text priceText, statusText, statusTextShop;
    private GameObject mainPlayer;
    private GamePlayer player;
    private Weapon weapon;
    private Text moneyText;

    // Start is called before the first frame update
    void Start()
    {
        // The Photon player's TagObject is cast to GameObject. When it is null and Player.Instance
        // exists, that instance's object is used instead. If both are missing, mainPlayer stays
        // null and the GetComponent calls below throw.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && Player.Instance)
            mainPlayer = Player.Instance.gameObject;
        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();

        // Only the shop status is filled here. priceText keeps whatever the Text already holds
        // until a purchase rewrites it.
        statusTextShop.text = weapon.shotgunDamage.ToString();

        // The money display is looked up by name. The scene needs an object named _UI_ with the
        // child path Shop/BackMoney/CountDollar, or Find returns null and GetComponent throws.
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The branch is chosen by the current damage, which must exactly equal one ladder step. At 25,
    /// 29, 33, 37 or 41 damage rises by 4 for 200, 400, 800, 1500 or 2500; at 45 it rises by 5 for
    /// 4000. With too little money, or any other damage value such as the final 50, nothing is
    /// charged, but the texts at the end still refresh. Example: damage 33 with 1000 money leaves
    /// 200 money and damage 37, and the price label reads 1500 $.
    /// </summary>
    public void BuyShotgunDmg()
    {
        if (weapon.shotgunDamage == 25)
        {
            if (player.money >= 200)
            {
                player.money -= 200;
                weapon.shotgunDamage += 4;
                // The price label shows the cost of the next step, not the one just paid.
                priceText.text = "400 $";
                // Spawns a copy of Global.Var.shopInformer under the shared UI, writes the charge
                // into its first child's Text and moves it to this button's position.
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-200$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDamage == 29)
        {
            if (player.money >= 400)
            {
                player.money -= 400;
                weapon.shotgunDamage += 4;
                priceText.text = "800 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-400$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDamage == 33)
        {
            if (player.money >= 800)
            {
                player.money -= 800;
                weapon.shotgunDamage += 4;
                priceText.text = "1500 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-800$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDamage == 37)
        {
            if (player.money >= 1500)
            {
                player.money -= 1500;
                weapon.shotgunDamage += 4;
                priceText.text = "2500 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-1500$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDamage == 41)
        {
            if (player.money >= 2500)
            {
                player.money -= 2500;
                weapon.shotgunDamage += 4;
                priceText.text = "4000 $";
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-2500$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunDamage == 45)
        {
            if (player.money >= 4000)
            {
                player.money -= 4000;
                // The last step adds 5, so damage ends at 50, which matches no branch. The button
                // then hides its first child, shows its second, changes its Image color and
                // becomes non-interactable, so this ladder cannot be bought from it again.
                weapon.shotgunDamage += 5;

                this.transform.GetChild(0).gameObject.SetActive(false);
                this.transform.GetChild(1).gameObject.SetActive(true);
                this.GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
                this.GetComponent<Button>().interactable = false;
                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-4000$";
                infBuy.transform.position = this.transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }

        // These refreshes run on every call, whether or not a purchase happened. statusText is
        // optional and is skipped when unassigned.
        moneyText.text = player.money.ToString();
        if (statusText)
        {
            statusText.text = weapon.shotgunDamage.ToString();
        }
        statusTextShop.text = weapon.shotgunDamage.ToString();
    }
}
