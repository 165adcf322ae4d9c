/*
 * Sells a one-time perk for 2000 money that sets the player's saveAmmo flag. Start resolves the
 * local player once, from the Photon TagObject or else Player.Instance, together with the shop
 * money Text. BuySkill must not be called before Start has run. A successful purchase switches the
 * button to its finished child, tints it green, spawns a "-2000$" informer, calls Vibraton, plays
 * the buy sound and disables the button, so the perk can be bought only once. The money text
 * refreshes on every call.
 */
using static Global;
using plyGame;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.TerrainToMesh;

public class BuyPerk1 : MonoBehaviour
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
        // Start runs only once, so the player found here stays cached for the lifetime of this
        // component.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && Player.Instance)
        {
            mainPlayer = Player.Instance.gameObject;
        }


        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();


        // _UI_ must be active at Start, because GameObject.Find skips inactive objects.
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void BuySkill()
    {
        // The check uses >=, so exactly 2000 money is enough and leaves 0.
        if(player.money>=2000)
        {
            player.money -= 2000;
            player.saveAmmo = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);



            GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
                GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                informers.transform.GetChild(0).GetComponent<Text>().text = "-2000$";
                informers.transform.position = transform.position;
            // Disabling the button is what stops saveAmmo from being bought, and charged, a second
            // time.
            GetComponent<Button>().interactable = false;

            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
        }
        
        // Runs even when money was short, keeping the display in step.
        moneyText.text = player.money.ToString();
    }
}
