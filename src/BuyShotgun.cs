/*
 * Sells the shotgun itself as a single purchase for 750. Start caches the player's GamePlayer and
 * Weapon and the money label. BuyShot takes the money, reveals the shotgun's weapon button and
 * ammo readouts, dims the ammo purchase buttons and locks this button. The money label is
 * refreshed on every click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Purchasing;
using TMPro;
using Stores;
using static Global;

public class BuyShotgun : MonoBehaviour
{

    public Text priceText;
    [Space(5)]
    public GameObject weaponButton;
    public Text shotgunAmmo;
    public Image shotgunAmmoButton;
    public Image shotgunAmmoButtonJem;
    GameObject mainPlayer;
    GamePlayer player;
    Weapon weapon;
    Text moneyText;


    // Use this for initialization
    void Start()
    {
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }

        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();

    }


    // Update is called once per frame
    void Update()
    {

    }
    public void BuyShot()
    {

        // BuyShot itself does not check whether the shotgun was already bought. Repeat purchases
        // are blocked only by making the button non-interactable below.
        if (player.money >= 750)
        {
            player.money -= 750;
            // Writes magazine and reserve ammo as "current/inventory" on the shotgun weapon label,
            // for example "6/12".
            GameObject.Find("_UI_").transform.Find("Weapon/Shotgun/Text").GetComponent<Text>().text = weapon.shotgunAmmo + "/" + weapon.shotgunInventoryAmmo;
            weaponButton.SetActive(true);

            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetComponent<Image>().color = new Color(0.08F, 0.6F, 0.05F, 0.6F);

            shotgunAmmo.text = weapon.shotgunInventoryAmmo.ToString();
            // Both ammo button images get the same dark, half-transparent tint.
            shotgunAmmoButton.color = new Color(0F, 0F, 0F, 0.6F);
            shotgunAmmoButtonJem.color = new Color(0F, 0F, 0F, 0.6F);

            GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
            shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-750$";
            shopInformer.transform.position = transform.position;

            transform.GetComponent<Button>().interactable = false;

            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();

        }

        // Runs even when the player had less than 750, so the label always shows the current
        // money.
        moneyText.text = player.money.ToString();
    }
}
