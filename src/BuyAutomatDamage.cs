/*
 * Sells step upgrades of the local player's automatDamage for in-game money from a shop button.
 * Start resolves the player object once and caches its GamePlayer and Weapon components and the
 * shared dollar label. BuyAutomatDmg, bound to the button, reads the current damage to choose a
 * tier, charges the price, raises the value and then refreshes the money and status labels. The
 * tiers run 16, 18, 21, 25, 30 and 34, and end at 38, where the button is locked.
 */
using UnityEngine.SceneManagement;
using Prototype.NetworkLobby;
using static Global;
using UniRx;
using UnityEngine.UI;
using UnityEngine;

public class BuyAutomatDamage : MonoBehaviour
{

    GameObject mainPlayer;
    GamePlayer player;
    Weapon weapon;

    public Text priceText;
    public Text statusText;
    public Text statusTextShop;
    Text moneyText;


    // Use this for initialization
    void Start()
    {
        // The networked player's TagObject is tried first, and plyGame.Player.Instance is used
        // when it is null. If neither yields an object, the GetComponent calls below throw, so a
        // player must exist before this button starts.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if ((mainPlayer == null) && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }
        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();
        statusTextShop.text = weapon.automatDamage.ToString();
        // If any segment of this path is missing, Transform.Find returns null and this line
        // throws, so the shop hierarchy must keep this exact layout.
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Matches the current damage against exact tier values. A value outside the chain, including
    /// 38 after the last tier, selects no branch, and only the labels are rewritten. Example: at 21
    /// with 2000 money, the 1800 tier runs, leaving 200 money and damage 25, and the price label
    /// advances to 2800 $.
    /// </summary>
    public void BuyAutomatDmg()
    {
        if (weapon.automatDamage == 16)
        {
            // With too little money the tier is skipped silently: nothing is charged and priceText
            // stays unchanged.
            if (player.money >= 500)
            {
                player.money -= 500;
                weapon.automatDamage += 2;
                priceText.text = "950 $";

                // Spawns a copy of Var.shopInformer under Var.ui, sets its first child's Text to
                // the amount spent and places it at this button's position.
                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-500$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            }
        }
        else if (weapon.automatDamage == 18)
        {
            if (player.money >= 950)
            {
                player.money -= 950;
                weapon.automatDamage += 3;
                priceText.text = "1800 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-950$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            }
        }
        else if (weapon.automatDamage == 21)
        {
            if (player.money >= 1800)
            {
                player.money -= 1800;
                weapon.automatDamage += 4;
                priceText.text = "2800 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-1800$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            }
        }
        else if (weapon.automatDamage == 25)
        {
            if (player.money >= 2800)
            {
                player.money -= 2800;
                weapon.automatDamage += 5;
                priceText.text = "3500 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-2800$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            }
        }
        else if (weapon.automatDamage == 30)
        {
            if (player.money >= 3500)
            {
                player.money -= 3500;
                weapon.automatDamage += 4;
                priceText.text = "5000 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-3500$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            }
        }
        else if (weapon.automatDamage == 34)
        {
            // Last tier: once 34 becomes 38, child 0 is hidden, child 1 is shown, the image is
            // tinted with a translucent colour and the button is made non-interactable, so no
            // further click reaches this method.
            if (player.money >= 5000)
            {
                player.money -= 5000;
                weapon.automatDamage += 4;
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-5000$";
                Informer.transform.position = transform.position;

                GetComponent<Button>().interactable = false;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            }
        }
        // Runs whether or not a purchase happened, so the shared labels keep showing the stored
        // money and damage.
        moneyText.text = player.money.ToString();
        // statusText is optional; an unassigned or destroyed Text converts to false and is
        // skipped.
        if (statusText)
        {
            statusText.text = weapon.automatDamage.ToString();
        }
        statusTextShop.text = weapon.automatDamage.ToString();
    }
}
