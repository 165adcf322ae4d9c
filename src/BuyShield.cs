/*
 * Sells shield upgrades for the local player in fourteen paid steps, driven by button clicks.
 * Start finds the player object, caches its GamePlayer and the shared money label, and shows the
 * current shield. Buyhp matches the current shield value to a tier. On a purchase, it deducts that
 * tier's price from player.money, adds a fixed shield amount, shows the next price and plays the
 * same popup, vibration and sound feedback as the other shop buttons. The money and shield labels
 * are rewritten after every click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Purchasing;
using TMPro;
using Stores;
using static Global;

public class BuyShield : MonoBehaviour
{

    /// <summary>
    /// Price label for the next shield step. Start does not set it.
    /// </summary>
    public Text priceText;
    /// <summary>
    /// Written without a null check at the end of Buyhp, so it must be assigned.
    /// </summary>
    public Text statusText;
    public Text statusTextShop;
    GameObject mainPlayer;
    GamePlayer player;
    Text moneyText;

    // Use this for initialization
    void Start()
    {
        // Player lookup tries the networked TagObject first, then the plyGame player instance. If
        // neither is found, the GetComponent call below throws on a null mainPlayer.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }

        player = mainPlayer.GetComponent<GamePlayer>();
        // Shows the starting shield, so the shop readout matches the player before any purchase.
        statusTextShop.text = player.shield.ToString();
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each branch adds exactly enough shield to land on the next branch's value, giving the chain
    /// 0, 2, 5, 8, 12, 15, 18, 20, 23, 26, 29, 32, 35, 38 and then 40, at prices from 100 to 8000.
    /// Because the chain is else-if, one click buys one step. Example: at shield 12 with 600 money,
    /// the 500 tier adds 3, leaving shield 15, money 100 and the label "900 $". Any shield value
    /// outside the chain, such as 40 or a value changed elsewhere, matches no branch, and only the
    /// labels update.
    /// </summary>
    public void Buyhp()
    {
        // Exact float equality holds across steps because sums of whole numbers, such as 2f + 3f,
        // are exact in float.
        if (player.shield == 0f)
        {
            // Inclusive check: exactly 100 money buys the first step and leaves 0.
            if (player.money >= 100)
            {
                player.money -= 100;
                // The shield is increased rather than set, so reaching 2 depends on it having been
                // exactly 0.
                player.shield += 2f;
                // Shows the price of the step now on offer: 200 to go from 2 to 5.
                priceText.text = "200 $";

                // The popup is created under Var.ui, shows the amount paid and is placed at this
                // button's position.
                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-100$";
                shopInformer.transform.position = transform.position;

                // Feedback runs only when money is taken.
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 2f)
        {
            if (player.money >= 200)
            {
                player.money -= 200;
                player.shield += 3f;
                priceText.text = "300 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-200$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 5f)
        {
            if (player.money >= 300)
            {
                player.money -= 300;
                player.shield += 3f;
                priceText.text = "400 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-300$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 8f)
        {
            if (player.money >= 400)
            {
                player.money -= 400;
                // This step adds 4, the largest increment, taking shield from 8 to 12.
                player.shield += 4f;
                priceText.text = "500 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-400$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 12f)
        {
            if (player.money >= 500)
            {
                player.money -= 500;
                player.shield += 3f;
                // From here, prices rise faster than the shield gained: 500 buys 3 points, and the
                // next 900 buys 3 more.
                priceText.text = "900 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-500$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 15f)
        {
            if (player.money >= 900)
            {
                player.money -= 900;
                player.shield += 3f;
                priceText.text = "1300 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-900$";
                shopInformer.transform.position = transform.position;


                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 18f)
        {
            if (player.money >= 1300)
            {
                player.money -= 1300;
                // Adds only 2 points, landing on 20 so that the next branch can match.
                player.shield += 2f;
                priceText.text = "1800 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-1300$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 20f)
        {
            if (player.money >= 1800)
            {
                player.money -= 1800;
                player.shield += 3f;
                priceText.text = "2300 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-1800$";
                shopInformer.transform.position = transform.position;


                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 23f)
        {
            if (player.money >= 2300)
            {
                player.money -= 2300;
                player.shield += 3f;
                priceText.text = "3000 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-2300$";
                shopInformer.transform.position = transform.position;


                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 26f)
        {
            if (player.money >= 3000)
            {
                player.money -= 3000;
                player.shield += 3f;
                priceText.text = "3800 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-3000$";
                shopInformer.transform.position = transform.position;


                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 29f)
        {
            if (player.money >= 3800)
            {
                player.money -= 3800;
                player.shield += 3f;
                priceText.text = "4900 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-3800$";
                shopInformer.transform.position = transform.position;


                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 32f)
        {
            if (player.money >= 4900)
            {
                player.money -= 4900;
                player.shield += 3f;
                priceText.text = "6000 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-4900$";
                shopInformer.transform.position = transform.position;


                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 35f)
        {
            if (player.money >= 6000)
            {
                player.money -= 6000;
                player.shield += 3f;
                priceText.text = "8000 $";

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-6000$";
                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (player.shield == 38f)
        {
            // Last step: 8000 buys 2 points, reaching 40, which no branch tests.
            if (player.money >= 8000)
            {
                player.money -= 8000;
                player.shield += 2f;

                // Child 0 is swapped for child 1, the button is tinted green, and further down it
                // is made non-interactable, so Buyhp can no longer be triggered from this button.
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetComponent<Image>().color = new Color(0.08F, 0.6F, 0.05F, 0.6F);

                GameObject shopInformer = Instantiate(Var.shopInformer, Var.ui.transform);
                shopInformer.transform.GetChild(0).GetComponent<Text>().text = "-8000$";

                shopInformer.transform.position = transform.position;

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                transform.GetComponent<Button>().interactable = false;
            }
        }

        // Runs on every call, so a failed click still rewrites the labels with unchanged values.
        moneyText.text = player.money.ToString();
        // Both shield readouts show the same value. float.ToString prints whole numbers without
        // decimals, for example "40".
        statusText.text = player.shield.ToString();
        statusTextShop.text = player.shield.ToString();

    }
}
