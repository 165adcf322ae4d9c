/*
 * Sells max-health upgrades from a shop button. Each call to Buyhp reads the local player's maxHp,
 * picks the tier that value matches and, if money covers that tier's price, takes the money, adds
 * 10 to both maxHp and hp, and shows the next tier's price. OnEnable must run before Buyhp,
 * because it resolves the GamePlayer and the shop's money Text that Buyhp uses. Each successful
 * purchase spawns a shopInformer showing the amount spent, calls Vibraton and plays the "buy"
 * sound. Whether or not anything was bought, Buyhp then refreshes the money text, both hp texts
 * and the slider.
 */
using static Global;
using plyGame;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.TerrainToMesh;


public class BuyHp : MonoBehaviour
{

    /// <summary>
    /// Holds the price of the next tier. Only Buyhp writes it, so the first price shown comes from
    /// whatever the scene puts in this Text.
    /// </summary>
    public Text priceText;


    /// <summary>
    /// statusText and statusTextShop both get "hp/maxHp" after every Buyhp call, but only
    /// statusTextShop is also refreshed in OnEnable.
    /// </summary>
    public Text statusText;
    public Text statusTextShop;
    public Slider statusSlider;

    /// <summary>
    /// Re-resolved each time the component is enabled, so reopening the shop picks up the current
    /// local player object.
    /// </summary>
    GameObject mainPlayer;
    GamePlayer player;


    /// <summary>
    /// Found by its path under _UI_ rather than assigned in the scene; shared with the other shop
    /// buttons, which look up the same path.
    /// </summary>
    Text moneyText;

   

    /// <summary>
    /// Runs every time this button's object becomes active. It prefers the Photon player's
    /// TagObject and falls back to Player.Instance when that is null. A player object must exist by
    /// then, otherwise GetComponent is called on null.
    /// </summary>
    void OnEnable()
    {
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && Player.Instance)
        {
            mainPlayer = Player.Instance.gameObject;
        }


        player = mainPlayer.GetComponent<GamePlayer>();

        // Shows the current hp as soon as the shop opens, before any purchase.
        statusTextShop.text = player.hp + "/" + player.maxHp;

        // GameObject.Find only returns active objects, so _UI_ must be active and must contain
        // Shop/BackMoney/CountDollar when this runs.
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();

    }



    void Update()
    {






    }




    /// <summary>
    /// The tier is keyed on the exact maxHp value, from 100 up to 190 in steps of 10. Example:
    /// maxHp 130 and money 300 matches the 130 tier, so money drops to 100, maxHp becomes 140, hp
    /// rises by 10 and the price shows "250 $". With money 150 nothing is bought, but the texts
    /// below still refresh. A maxHp outside that set, such as 105 or 200, matches no branch.
    /// </summary>
    public void Buyhp()
    {


        

        // Each branch tests the maxHp value from before the increment and the branches are an
        // else-if chain, so one call buys at most one tier.
        if (player.maxHp == 100)
        {
            // The check uses >=, so exactly 50 money is enough and leaves 0.
            if (player.money >= 50) { 
            player.money -= 50;
            player.maxHp += 10;
            player.hp += 10;
            // Shows the cost of the tier that the new maxHp of 110 will match.
            priceText.text = "100 $";
                    // The informer is created under Var.ui and then moved to this button's world
                    // position, so it appears over the button that was pressed.
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-50$";
                    informers.transform.position = transform.position;
                    // _ENGINE_ is looked up again on every purchase. It must be active and must
                    // have a vibra component and a child named "buy" with an AudioSource.
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }
            

        }
        else if (player.maxHp == 110)
        {
                if (player.money >= 100)
                {
                    player.money -= 100;
            player.maxHp += 10;
            player.hp += 10;
            priceText.text = "150 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-100$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }
            

        }  else if (player.maxHp == 120)
        {
                if (player.money >= 150)
                {
                    player.money -= 150;
            player.maxHp += 10;
            player.hp += 10;
            priceText.text = "200 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-150$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }
            

        }
        else if (player.maxHp == 130)
        {
                if (player.money >= 200)
                {
                    player.money -= 200;
            player.maxHp += 10;
            player.hp += 10;
            priceText.text = "250 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-200$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }
            

        }
        else if (player.maxHp == 140)
        {
                if (player.money >= 250)
                {
                    player.money -= 250;
            player.maxHp += 10;
            player.hp += 10;
            // From here the prices climb faster: 250 is followed by 500, 800, 1200, 1500 and 2500.
            priceText.text = "500 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-250$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }
            

        }
        else if (player.maxHp == 150)
        {
                if (player.money >= 500)
                {
                    player.money -= 500;
            player.maxHp += 10;
            player.hp += 10;
            priceText.text = "800 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-500$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }
            

        }
        else if (player.maxHp == 160)
        {
                if (player.money >= 800)
                {
                    player.money -= 800;
            player.maxHp += 10;
            player.hp += 10;
            priceText.text = "1200 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-800$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }
            

        }
        else if (player.maxHp == 170)
        {
                if (player.money >= 1200)
                {
                    player.money -= 1200;
            player.maxHp += 10;
            player.hp += 10;
            priceText.text = "1500 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-1200$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }
            

        }
        else if (player.maxHp == 180)
        {
                if (player.money >= 1500)
                {
                    player.money -= 1500;
            player.maxHp += 10;
            player.hp += 10;
            priceText.text = "2500 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-1500$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }
            
            

        }

           
        else if (player.maxHp == 190)
        {
                // Last tier. After it maxHp is 200, which matches no branch, so later calls change
                // nothing but the texts.
                if (player.money >= 2500)
                {
                    player.money -= 2500;
            player.maxHp += 10;
            player.hp += 10;
            // Switches the button's first child off and its second child on to show the finished
            // state, instead of writing a new price.
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);

            // Tints the button's Image green and partly transparent to mark it as bought out.
            GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-2500$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                    // Disables the button so it can't be clicked again once the top tier is
                    // bought.
                    GetComponent<Button>().interactable = false;

                }
            
        }
        
            



        // Runs whether or not a purchase happened, so a failed click still resyncs the money
        // display with player.money.
        moneyText.text = player.money.ToString();

        statusText.text = player.hp + "/" + player.maxHp;
        statusTextShop.text = player.hp + "/" + player.maxHp;
        // Computed after any purchase, so the slider reflects the raised hp and maxHp.
        statusSlider.value = player.hp / player.maxHp;
    }
}
