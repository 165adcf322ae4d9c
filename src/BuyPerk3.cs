/*
 * Sells a one-time perk for 1500 money that sets the player's mpRegen flag. Start caches the local
 * player, from the Photon TagObject or else Player.Instance, and the shop money Text, and BuySkill
 * relies on both. A successful purchase swaps the button to its finished child, tints it green,
 * spawns a "-1500$" informer, calls Vibraton, plays the buy sound and disables the button, so it
 * can't be bought again. The money text is refreshed whatever the outcome.
 */
using static Global;
using plyGame;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.TerrainToMesh;

public class BuyPerk3 : MonoBehaviour
{


    public Text priceText;

    [Space(5)]

    GameObject mainPlayer;
    GamePlayer player;
    Weapon weapon;

    Text moneyText;



    // Start is called before the first frame update
    void Start()
    {
        // Start runs only once, so this player reference is fixed for the life of this component.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && Player.Instance)
        {
            mainPlayer = Player.Instance.gameObject;
        }


        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();


        // GameObject.Find skips inactive objects, so _UI_ must be active at Start.
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void BuySkill()
    {
        // The check uses >=, so exactly 1500 money buys the perk and leaves 0.
        if (player.money >= 1500)
        {
            player.money -= 1500;
            player.mpRegen = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);



            GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
                GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                informers.transform.GetChild(0).GetComponent<Text>().text = "-1500$";
                informers.transform.position = transform.position;
            // Disabling the button is what stops mpRegen from being charged a second time.
            GetComponent<Button>().interactable = false;
            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
        }

        // Runs even when the balance was too low, keeping the shown money in step.
        moneyText.text = player.money.ToString();
    }
}
