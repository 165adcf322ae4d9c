/*
 * Sells a one-time perk for 3500 money that sets the player's criticalDamage flag. Start resolves
 * the player object and caches its GamePlayer and Weapon. It also finds the money label under the
 * "_UI_" object, and BuySkill relies on that label being set first. BuySkill is the button handler
 * and checks the price before charging. It then sets the flag, switches the button to its bought
 * look, shows a cost popup, locks the button and refreshes the money label.
 */
using DiaQ;
using static Global;
using plyGame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Покупка навыка
/// </summary>
public class BuyPerk6 : MonoBehaviour
{
    /// <summary>
    /// Цена на моб устройствах
    /// </summary>
    public Text priceText;

    #region Private members

    [Space(5)]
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
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// Купить навык
    /// </summary>
    public void BuySkill()
    {
        // The purchase needs at least 3500. For example, 4000 leaves 500, while 3000 changes
        // nothing but the label.
        if (player.money >= 3500)
        {
            player.money -= 3500;
            player.criticalDamage = true;
            // Hides child 0 and shows child 1, which swaps the button's content to the bought
            // state.
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

            // The popup showing the charge appears at this button's position under the shared UI
            // root.
            GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
            infMon.transform.GetChild(0).GetComponent<Text>().text = "-3500$";
            infMon.transform.position = transform.position;

            // Locking the button makes this a one-time purchase.
            GetComponent<Button>().interactable = false;
            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
        }
        // Refreshes the label whether or not money was spent.
        moneyText.text = player.money.ToString();
    }
    
}
