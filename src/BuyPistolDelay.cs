/*
 * Sells upgrades that lower weapon.pistolDelay in five tiers, each purchase setting the next value
 * down. Start finds the player's GamePlayer and Weapon, shows the current delay, and caches the
 * shop's money label. The button handler compares the current delay with each tier's value. It
 * charges the player, assigns the next lower delay and shows the following tier's price. The last
 * tier takes the delay from 0.6 to 0.5, switches the button to its bought look and locks it. Each
 * click refreshes the money and delay labels.
 */
using static Global;
using plyGame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// На уменьшение задержки
/// </summary>
public class BuyPistolDelay : MonoBehaviour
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

        // The networked player's TagObject is tried first, and Player.Instance is used if that is
        // null.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;

        if (mainPlayer == null && Player.Instance)
        {
            mainPlayer = Player.Instance.gameObject;
        }

        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();
        
        #endregion

        // Shows the starting delay before any purchase.
        statusTextShop.text = weapon.pistolDelay.ToString();
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// Купить уменьшение задержки
    /// </summary>
    public void BuyPistolDly()
    {
        // Tiers are picked by exact float equality: 1→0.9 for 100, 0.9→0.8 for 220, 0.8→0.7 for
        // 350, 0.7→0.6 for 750 and 0.6→0.5 for 1500. A match works because each tier assigns the
        // same float literal that the next branch compares against. A delay reached any other way
        // matches no branch.
        if (weapon.pistolDelay == 1)
        {
            // With less than 100 money, the delay stays at 1 and only the labels refresh.
            if (player.money >= 100)
            {
                player.money -= 100;
                // The delay is assigned outright rather than reduced, so its value is exactly the
                // literal the next branch tests for.
                weapon.pistolDelay = .9f;
                // priceText shows the next tier's cost, which is 220 for the step to 0.8.
                priceText.text = "220 $";

                // The popup showing the charge appears on this button under the shared UI root.
                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-100$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDelay == .9f)
        {
            if (player.money >= 220)
            {
                player.money -= 220;
                weapon.pistolDelay = .8f;
                priceText.text = "350 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-220$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDelay == .8f)
        {
            if (player.money >= 350)
            {
                player.money -= 350;
                weapon.pistolDelay = .7f;
                priceText.text = "750 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-350$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDelay == .7f)
        {
            // A player with 1000 who buys this tier keeps 250, the delay becomes 0.6, and the
            // final tier's price of 1500 is shown.
            if (player.money >= 750)
            {
                player.money -= 750;
                weapon.pistolDelay = .6f;
                priceText.text = "1500 $";

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-750$";
                infMon.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.pistolDelay == .6f)
        {
            // Final tier. The delay ends at 0.5, which no branch tests for, so the button is
            // switched to its bought look and locked.
            if (player.money >= 1500)
            {
                player.money -= 1500;
                weapon.pistolDelay = .5f;
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

                GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
                infMon.transform.GetChild(0).GetComponent<Text>().text = "-1500$";
                infMon.transform.position = transform.position;

                GetComponent<Button>().interactable = false;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        // Labels refresh on every click, whether or not anything was bought.
        moneyText.text = player.money.ToString();
        // statusText is optional and is updated only when it is assigned.
        if (statusText)
        {
            statusText.text = weapon.pistolDelay.ToString();
        }
        // Shows the new delay on the weapon-shop label.
        statusTextShop.text = weapon.pistolDelay.ToString();
    }
}
