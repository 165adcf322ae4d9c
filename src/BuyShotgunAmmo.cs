/*
 * Sells increases to the shotgun's maximum ammo in four paid steps. Start caches the player's
 * GamePlayer and Weapon plus the money label, and shows the current maximum. Each click of
 * BuyPistolAmm matches shotgunMaxAmmo to a tier, deducts its price, adds one and shows the next
 * price. The last step locks the button, and every click ends by refreshing the money and ammo
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Purchasing;
using TMPro;
using Stores;
using static Global;

public class BuyShotgunAmmo : MonoBehaviour
{

    public Text priceText;
    /// <summary>
    /// Optional readout, checked before it is written.
    /// </summary>
    public Text statusText;
    /// <summary>
    /// Written unchecked in Start and BuyPistolAmm, so it must be assigned.
    /// </summary>
    public Text statusTextShop;

    GameObject mainPlayer;
    GamePlayer player;
    Weapon weapon;
    Text moneyText;



    // Use this for initialization
    void Start()
    {
        // Uses the networked player's TagObject, falling back to the plyGame player instance. If
        // neither is found, GetComponent below throws.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }

        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();
        statusTextShop.text = weapon.shotgunMaxAmmo.ToString();
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// The ladder runs from 6 to 7, 8, 9 and 10 at prices of 100, 300, 700 and 1800. The else-if
    /// chain allows only one step per click, even though the incremented value matches the next
    /// branch. Example: at 8 with 1000 money, the 700 tier leaves 300 money, a maximum of 9 and the
    /// label "1800 $". At 10, or any value outside 6 to 9, nothing is bought.
    /// </summary>
    public void BuyPistolAmm()
    {
        if (weapon.shotgunMaxAmmo == 6)
        {
            // Inclusive check: exactly 100 money buys the step.
            if (player.money >= 100)
            {
                player.money -= 100;
                weapon.shotgunMaxAmmo += 1;
                // Shows the price of the next step, from 7 to 8.
                priceText.text = "300 $";
                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-100$";
                shopInformer.transform.position = transform.position;


                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunMaxAmmo == 7)
        {
            if (player.money >= 300)
            {
                player.money -= 300;
                weapon.shotgunMaxAmmo += 1;
                priceText.text = "700 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-300$";
                shopInformer.transform.position = transform.position;


                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunMaxAmmo == 8)
        {
            if (player.money >= 700)
            {
                player.money -= 700;
                weapon.shotgunMaxAmmo += 1;
                priceText.text = "1800 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-700$";
                shopInformer.transform.position = transform.position;


                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.shotgunMaxAmmo == 9)
        {
            // Final step, to 10. Instead of showing a new price, the button swaps child 0 for
            // child 1, turns green and is disabled.
            if (player.money >= 1800)
            {
                player.money -= 1800;
                weapon.shotgunMaxAmmo += 1;

                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetComponent<Image>().color = new Color(0.08F, 0.6F, 0.05F, 0.6F);
                transform.GetComponent<Button>().interactable = false;

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-1800$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }


        // Labels refresh even when the click bought nothing.
        moneyText.text = player.money.ToString();
        if (statusText)
        {
            statusText.text = weapon.shotgunMaxAmmo.ToString();
        }
        statusTextShop.text = weapon.shotgunMaxAmmo.ToString();


    }


}
