/*
 * Sells a one-time perk for 2500 money that sets the player's ignoreShield flag. Start finds the
 * player's GamePlayer and Weapon and the shop's money label. If the perk is already owned, Start
 * shows the bought look straight away. BuySkill is the button handler. It charges the player, sets
 * the flag, switches the button to its bought look and locks it, then refreshes the money label.
 */
using DiaQ;
using static Global;
using plyGame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Покупка навыка
/// </summary>
public class BuyPerk4 : MonoBehaviour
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

        // The networked player's TagObject is tried first; a null TagObject casts to null and
        // triggers the fallback below.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;

        // Player.Instance is tested with Unity's object-to-bool check, so the fallback is used
        // only when that object still exists.
        if (mainPlayer == null && Player.Instance)
        {
            mainPlayer = Player.Instance.gameObject;
        }

        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();

        // Shows the bought look for a perk that is already owned, using the same visuals as
        // BuySkill but without charging, a popup or a sound.
        if (player.ignoreShield)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
            GetComponent<Button>().interactable = false;
        }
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
        // Nothing changes unless the player has at least 2500. For example, 3000 leaves 500, while
        // 2400 leaves the perk unbought.
        if (player.money >= 2500)
        {
            player.money -= 2500;
            player.ignoreShield = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

            GameObject infMon = Instantiate(Var.shopInformer, Var.ui.transform);
            infMon.transform.GetChild(0).GetComponent<Text>().text = "-2500$";
            infMon.transform.position = transform.position;

            GetComponent<Button>().interactable = false;
            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
        }
        // Runs whether or not the purchase succeeded, so the label always shows current money.
        moneyText.text = player.money.ToString();
    }
    
}
