/*
 * Sells pistol damage upgrades in nine tiers. Each purchase adds a fixed step to
 * weapon.pistolDamage. Start finds the player's GamePlayer and Weapon, shows the current damage,
 * and caches the shop's money label. The button handler uses the exact current damage to pick the
 * tier and its price. It charges the player, adds the step and shows the next tier's price. The
 * last tier raises damage from 27 to 30, switches the button to its bought look and locks it.
 * Every click ends by refreshing the money and damage labels.
 */
using static Global;
using plyGame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Покупка увеличения урона пистолета
/// </summary>
public class BuyPistolDamage : MonoBehaviour
{
    /// <summary>
    /// Цена на моб устройствах
    /// </summary>    
    public Text priceText;
    /// <summary>
    /// Объект отображения значения улучшения(в улучшениях, снизу)
    /// </summary>    
    public Text statusText;
    /// <summary>
    /// Объект отображения значения улучшения(в оружии)
    /// </summary>
    public Text statusTextShop;
    #region Private members

    private GameObject mainPlayer;
    private GamePlayer player; // Объект GamePlayer              
    /// <summary>
    /// Объект Weapon
    /// </summary>
    private Weapon weapon;
    /// <summary>
    /// Текст отображающий количество денег
    /// </summary>
    private Text moneyText;
    #endregion

    // Use this for initialization
    private void Start()
    {
        #region Игрок - получаем ссылки на компоненты

        // The networked player's tagged object is tried first, and Player.Instance is used if that
        // is null.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;

        if (mainPlayer == null && Player.Instance)
        {
            mainPlayer = Player.Instance.gameObject;
        }

        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();

        #endregion
        // Shows the starting damage so the weapon-shop label matches before any purchase.
        statusTextShop.text = weapon.pistolDamage.ToString();
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// Купить увеличение урона
    /// </summary>
    public void BuyPistolDmg()
    {
        // The exact current damage selects the tier. The ladder is 4→6 for 100, 6→8 for 200, 8→11
        // for 300, 11→14 for 400, 14→17 for 750, 17→20 for 1200, 20→23 for 1600, 23→27 for 2200
        // and 27→30 for 3500. Each tier's result is the value the next branch tests for, so
        // changing any step breaks the chain after it.
        if (weapon.pistolDamage == 4)
        {
            // When the player has less than 100, nothing changes and damage stays at 4.
            if (player.money >= 100)
            {
                player.money -= 100;
                weapon.pistolDamage += 2;
                // priceText shows the cost of the next tier, which is the 6→8 upgrade for 200.
                priceText.text = "200 $";

                // The popup showing the charge is parented to the shared UI root and placed on
                // this button.
                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-100$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDamage == 6)
        {
            if (player.money >= 200)
            {
                player.money -= 200;
                weapon.pistolDamage += 2;
                priceText.text = "300 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-200$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDamage == 8)
        {
            // From this tier on, each step adds 3 instead of 2. For example, 8 becomes 11, and 11
            // is the value the next branch checks.
            if (player.money >= 300)
            {
                player.money -= 300;
                weapon.pistolDamage += 3;
                priceText.text = "400 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-300$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDamage == 11)
        {
            // A player with 1000 who buys this tier is left with 600, and damage becomes 14.
            if (player.money >= 400)
            {
                player.money -= 400;
                weapon.pistolDamage += 3;
                priceText.text = "750 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-400$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDamage == 14)
        {
            if (player.money >= 750)
            {
                player.money -= 750;
                weapon.pistolDamage += 3;
                priceText.text = "1200 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-750$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDamage == 17)
        {
            if (player.money >= 1200)
            {
                player.money -= 1200;
                weapon.pistolDamage += 3;
                priceText.text = "1600 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-1200$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDamage == 20)
        {
            // After 20→23 the price moves to 2200 for the tier that adds 4.
            if (player.money >= 1600)
            {
                player.money -= 1600;
                weapon.pistolDamage += 3;
                priceText.text = "2200 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-1600$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDamage == 23)
        {
            // This tier adds 4, taking damage from 23 to 27, which is the value the final branch
            // expects.
            if (player.money >= 2200)
            {
                player.money -= 2200;
                weapon.pistolDamage += 4;
                priceText.text = "3500 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-2200$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDamage == 27)
        {
            // Final tier. Damage goes from 27 to 30, and no branch matches 30, so the button is
            // switched to its bought look and locked rather than given a new price.
            if (player.money >= 3500)
            {
                player.money -= 3500;
                weapon.pistolDamage += 3;
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-3500$";
                infMon.transform.position = transform.position;

                GetComponent<Button>().interactable = false;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        // Labels are refreshed on every click, even when the player could not afford the tier.
        moneyText.text = player.money.ToString();
        // statusText is optional and is written only when assigned. statusTextShop is always
        // written.
        if (statusText)
        {
            statusText.text = weapon.pistolDamage.ToString();
        }
        // Keeps the weapon-shop label in step with the new damage value.
        statusTextShop.text = weapon.pistolDamage.ToString();
    }
}
