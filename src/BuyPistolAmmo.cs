/*
 * Sells pistol magazine upgrades in tiers, raising weapon.pistolMaxAmmo by 2 with each purchase.
 * Start finds the player's GamePlayer and Weapon, shows the current capacity, and caches the
 * shop's money label. The button handler uses the current capacity to pick the tier and its price,
 * charges the player and applies the upgrade. It then writes the next tier's price into priceText.
 * The sixth tier raises capacity from 18 to 20, switches the button to its bought look and locks
 * it. Each click ends by refreshing the money and capacity labels.
 */
using static Global;
using plyGame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// На повышение обьёма магазина
/// </summary>
public class BuyPistolAmmo : MonoBehaviour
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

        // The networked player's TagObject is tried first, and Player.Instance is the fallback
        // when it is null.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;

        if (mainPlayer == null && Player.Instance)
        {
            mainPlayer = Player.Instance.gameObject;
        }

        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();

        #endregion

        // Shows the starting capacity before any purchase, so the shop's label matches the weapon.
        statusTextShop.text = weapon.pistolMaxAmmo.ToString();
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// Купить увеличение обьёма
    /// </summary>
    public void BuyPistolAmm()
    {
        // The exact current capacity selects the tier. The ladder is 8→10 for 50, 10→12 for 100,
        // 12→14 for 175, 14→16 for 275, 16→18 for 500 and 18→20 for 1000. Any other capacity,
        // including 20, matches no branch, so the click only refreshes the labels.
        if (weapon.pistolMaxAmmo == 8)
        {
            // If the player cannot afford the tier, nothing changes. Capacity stays at 8 and the
            // price shown stays the same.
            if (player.money >= 50)
            {
                player.money -= 50;
                weapon.pistolMaxAmmo += 2;
                // priceText always shows the price of the next tier. After 8→10 the next branch
                // asks for 100, so "100 $" is shown.
                priceText.text = "100 $";

                // The popup showing the amount charged is parented to the shared UI root and
                // placed on this button.
                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-50$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolMaxAmmo == 10)
        {
            if (player.money >= 100)
            {
                player.money -= 100;
                weapon.pistolMaxAmmo += 2;
                priceText.text = "175 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-100$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolMaxAmmo == 12)
        {
            if (player.money >= 175)
            {
                player.money -= 175;
                weapon.pistolMaxAmmo += 2;
                priceText.text = "275 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-175$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }          
        else if (weapon.pistolMaxAmmo == 14)
        {
            if (player.money >= 275)
            {
                player.money -= 275;
                weapon.pistolMaxAmmo += 2;
                // After 14→16 the next tier is 16→18, which costs 500.
                priceText.text = "500 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-275$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolMaxAmmo == 16)
        {
            if (player.money >= 500)
            {
                player.money -= 500;
                weapon.pistolMaxAmmo += 2;
                priceText.text = "1000 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-500$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolMaxAmmo == 18)
        {
            // Final tier. Instead of a next price, the button switches to its bought look and is
            // locked, because no branch handles a capacity of 20.
            if (player.money >= 1000)
            {
                player.money -= 1000;
                weapon.pistolMaxAmmo += 2;
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-1000$";
                infMon.transform.position = transform.position;

                GetComponent<Button>().interactable = false;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        // The labels are refreshed after every click, whether or not the purchase succeeded.
        moneyText.text = player.money.ToString();
        // statusText is optional and is updated only when it is assigned, using Unity's
        // object-to-bool check. statusTextShop has no such check.
        if (statusText)
        {
            statusText.text = weapon.pistolMaxAmmo.ToString();
        }
        // Keeps the weapon-shop label in step with the new capacity.
        statusTextShop.text = weapon.pistolMaxAmmo.ToString();
    }
}
