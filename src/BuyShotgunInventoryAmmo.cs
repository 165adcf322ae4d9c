/*
 * Sells shotgun reserve ammo with either money or credit. OnEnable caches the local player's
 * GamePlayer and Weapon components and the money and credit Texts each time the object is enabled.
 * Each purchase adds one full magazine, shotgunMaxAmmo, to shotgunInventoryAmmo. The two buy
 * methods act only while the UI's Weapon/Shotgun object is active in the hierarchy.
 */
using plyGame;
using UnityEngine;
using UnityEngine.UI;

public class BuyShotgunInventoryAmmo : MonoBehaviour
{
    public Text priceText, statusText, statusTextShop;
    private GameObject mainPlayer;
    private GamePlayer player;
    private Weapon weapon;
    private Text moneyText, jemText;

    /// <summary>
    /// This runs on every enable rather than once, so the cached references and the shop status are
    /// refreshed each time the shop is reopened.
    /// </summary>
    private void OnEnable()
    {
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && Player.Instance)
            mainPlayer = Player.Instance.gameObject;
        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();

        // The status is written only when the shotgun weapon UI is active; otherwise it keeps its
        // previous text.
        if (GameObject.Find("_UI_").transform.Find("Weapon/Shotgun").gameObject.activeInHierarchy)
        {
            statusTextShop.text = weapon.shotgunInventoryAmmo.ToString();
        }

        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
        jemText = GameObject.Find("_UI_").transform.Find("Shop/BackCredit/CountJem").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BuyShotgunAmmoDmg()
    {
        // Unlike the upgrade scripts, the texts here change only on a successful purchase. A
        // failed check leaves every display untouched.
        if (GameObject.Find("_UI_").transform.Find("Weapon/Shotgun").gameObject.activeInHierarchy)
        {
            if (player.money >= 150)
            {
                player.money -= 150;
                // Adds one magazine to the reserve. Example: with 200 money, inventory 12 and a
                // magazine size of 6, the result is 50 money and inventory 18.
                weapon.shotgunInventoryAmmo += weapon.shotgunMaxAmmo;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton() ;
                moneyText.text = player.money.ToString();
                if (statusText)
                {
                    // Shows loaded ammo and reserve as "loaded/reserve".
                    statusText.text = weapon.shotgunAmmo + "/" + weapon.shotgunInventoryAmmo.ToString();
                }
                statusTextShop.text = weapon.shotgunInventoryAmmo.ToString();

                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-150$";
                infBuy.transform.position = this.transform.position;
                vibra.Plugin.Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
    }

    public void BuyShotgunAmmoJem()
    {
        if (GameObject.Find("_UI_").transform.Find("Weapon/Shotgun").gameObject.activeInHierarchy)
        {
            // The same purchase paid with 8 credit from AccountProvider.Data. The credit Text is
            // refreshed after MinusCredit, so it shows the reduced balance.
            if (AccountProvider.Data.credit >= 8)
            {
                AccountProvider.Data.MinusCredit(8);
                weapon.shotgunInventoryAmmo += weapon.shotgunMaxAmmo;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                jemText.text = AccountProvider.Data.credit.ToString();
                if (statusText)
                {
                    statusText.text = weapon.shotgunAmmo + "/" + weapon.shotgunInventoryAmmo.ToString();
                }
                statusTextShop.text = weapon.shotgunInventoryAmmo.ToString();

                GameObject infBuy = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
                infBuy.transform.GetChild(0).GetComponent<Text>().text = "-8";
                infBuy.transform.position = this.transform.position;
                vibra.Plugin.Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
    }

}
