/*
 * Lets the player buy reserve ammunition for the automat, either for 300 money or for 15 account
 * credit; each purchase adds automatMaxAmmo to automatInventoryAmmo. OnEnable re-resolves the
 * player and the labels every time the panel is shown, so the cached references follow the current
 * player. Both purchases are refused unless the _UI_ path Weapon/Automat is active in the
 * hierarchy, and neither has a tier limit.
 */
using UnityEngine.SceneManagement;
using Prototype.NetworkLobby;
using static Global;
using UniRx;
using UnityEngine.UI;
using UnityEngine;

public class BuyAutomatInventoryAmmo : MonoBehaviour
{

    GameObject mainPlayer;
    GamePlayer player;
    Weapon weapon;

    public Text priceText;
    public Text statusText;
    public Text statusTextShop;
    Text moneyText;
    Text jemText;

    // Use this for initialization
    void OnEnable()
    {
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if ((mainPlayer == null) && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }
        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();
        // The shop count is refreshed only while the automat weapon UI is active; otherwise the
        // label keeps its previous text.
        if (GameObject.Find("_UI_").transform.Find("Weapon/Automat").gameObject.activeInHierarchy)
        {
            statusTextShop.text = weapon.automatInventoryAmmo.ToString();
        }
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
        jemText = GameObject.Find("_UI_").transform.Find("Shop/BackCredit/CountJem").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BuyAutomatAmmo()
    {
        // Example: with automatAmmo 20, automatInventoryAmmo 60, automatMaxAmmo 30 and 500 money,
        // money drops to 200, the reserve becomes 90 and statusText reads 20/90.
        if (GameObject.Find("_UI_").transform.Find("Weapon/Automat").gameObject.activeInHierarchy && player.money >= 300)
        {
            player.money -= 300;
            weapon.automatInventoryAmmo += weapon.automatMaxAmmo;
            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            moneyText.text = player.money.ToString();
            if (statusText)
            {
                statusText.text = weapon.automatAmmo.ToString() + "/" + weapon.automatInventoryAmmo.ToString();
            }
            statusTextShop.text = weapon.automatInventoryAmmo.ToString();

            var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
            Informer.transform.GetChild(0).GetComponent<Text>().text = "-300$";
            Informer.transform.position = transform.position;
            vibra.Plugin.Vibraton();
            GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
        }
    }
    /// <summary>
    /// Credit path: spends 15 from AccountProvider.Data through MinusCredit and refreshes only the
    /// credit label, leaving the dollar label untouched. If the check fails, nothing is updated.
    /// </summary>
    public void BuyAutomatAmmoJem()
    {
        if (GameObject.Find("_UI_").transform.Find("Weapon/Automat").gameObject.activeInHierarchy && AccountProvider.Data.credit >= 15)
        {
            AccountProvider.Data.MinusCredit(15);
            weapon.automatInventoryAmmo += weapon.automatMaxAmmo;
            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            jemText.text = AccountProvider.Data.credit.ToString();
            if (statusText)
            {
                statusText.text = weapon.automatAmmo.ToString() + "/" + weapon.automatInventoryAmmo.ToString();
            }
            statusTextShop.text = weapon.automatInventoryAmmo.ToString();

            var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
            Informer.transform.GetChild(0).GetComponent<Text>().text = "-15";
            Informer.transform.position = transform.position;
            vibra.Plugin.Vibraton();
            GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
        }
    }
}
