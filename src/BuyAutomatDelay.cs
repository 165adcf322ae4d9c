/*
 * Sells two reductions of the local player's automatDelay for in-game money: 0.25 to 0.2 for 1000,
 * then 0.2 to 0.15 for 2500, after which the button is locked. Start caches the player's
 * components and the dollar label. BuyPistolDly, bound to the button, picks the step from the
 * current delay, charges for it, plays feedback and refreshes the labels.
 */
using UnityEngine.SceneManagement;
using Prototype.NetworkLobby;
using static Global;
using UniRx;
using UnityEngine.UI;
using UnityEngine;

public class BuyAutomatDelay : MonoBehaviour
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
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if ((mainPlayer == null) && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }
        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();
        statusTextShop.text = weapon.automatDelay.ToString();
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Branches on exact float equality, which matches because each branch compares against the
    /// same literal the previous step stored. Any other delay value, including 0.15 after the last
    /// step, changes nothing, but the labels are still refreshed.
    /// </summary>
    public void BuyPistolDly()
    {
        if (weapon.automatDelay == 0.25f)
        {
            if (player.money >= 1000)
            {
                player.money -= 1000;
                weapon.automatDelay = 0.2f;
                priceText.text = "2500 $";

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-1000$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                // Plays the AudioSource on the child named buy under _ENGINE_ after a successful
                // purchase.
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
            }
        }
        else if (weapon.automatDelay == 0.2f)
        {
            if (player.money >= 2500)
            {
                player.money -= 2500;
                weapon.automatDelay = 0.15f;
                // Final step: swaps the visible child, tints the button and disables it, so the
                // delay cannot be bought below 0.15 through this button.
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

                var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
                Informer.transform.GetChild(0).GetComponent<Text>().text = "-2500$";
                Informer.transform.position = transform.position;
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                GetComponent<Button>().interactable = false;
            }
        }
        moneyText.text = player.money.ToString();
        if (statusText)
        {
            statusText.text = weapon.automatDelay.ToString();
        }
        statusTextShop.text = weapon.automatDelay.ToString();
    }
}
