/*
 * Sells max-mana upgrades with the same flow as the health shop. Twelve tiers are keyed on maxMp
 * from 10 to 65 in steps of 5; each adds 5 to maxMp and mp at prices rising from 50 to 5000. The
 * last tier swaps the button's children, tints it and disables it. After the tier logic, Buyhp
 * turns on skill buttons under _UI_/Skill according to the player's current mp, then refreshes the
 * money text, the mana texts and the slider. OnEnable must run first to resolve the player and the
 * money Text.
 */
using static Global;
using plyGame;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.TerrainToMesh;


public class BuyMp : MonoBehaviour
{

    /// <summary>
    /// Holds the price of the next mana tier. Buyhp writes it after each purchase except the last.
    /// </summary>
    public Text priceText;


    /// <summary>
    /// statusText and statusTextShop both receive "mp/maxMp" after each Buyhp call. OnEnable also
    /// fills statusTextShop.
    /// </summary>
    public Text statusText;
    public Text statusTextShop;
    public Slider statusSlider;

    /// <summary>
    /// Resolved again on every enable, in the same way as the health shop.
    /// </summary>
    GameObject mainPlayer;
    GamePlayer player;


    /// <summary>
    /// The same shop money Text the other purchase buttons update. It is located by path in
    /// OnEnable.
    /// </summary>
    Text moneyText;



    /// <summary>
    /// Prefers the Photon player's TagObject and falls back to Player.Instance when that is null.
    /// The chosen object must carry a GamePlayer.
    /// </summary>
    void OnEnable()
    {
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if (mainPlayer == null && Player.Instance)
        {
            mainPlayer = Player.Instance.gameObject;
        }


        player = mainPlayer.GetComponent<GamePlayer>();

        // Shows the current mana as soon as the shop opens.
        statusTextShop.text = player.mp + "/" + player.maxMp;

        // GameObject.Find returns only active objects, so _UI_ must be active when the button is
        // enabled.
        moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();

    }



    void Update()
    {






    }




    /// <summary>
    /// This method is named Buyhp even though it buys mana, so a button wired to it calls this mana
    /// version. Example: maxMp 20 and money 400 matches the 20 tier, so money drops to 50, maxMp
    /// becomes 25, mp rises by 5 and the price shows "600 $". A maxMp of 70 or any value off the
    /// 5-step grid buys nothing.
    /// </summary>
    public void Buyhp()
    {
        


        // Branches compare the maxMp value from before the increment and form an else-if chain, so
        // at most one tier is bought per call.
        if (player.maxMp == 10)
        {
            // The check uses >=, so an exact balance is accepted and leaves 0.
            if (player.money >= 50)
            {
                player.money -= 50;
                player.maxMp += 5;
                player.mp += 5;
                // Shows the cost of the 15 tier that the new maxMp will match.
                priceText.text = "150 $";
                // Created under Var.ui and then placed at this button's position to show the
                // amount spent.
                GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                informers.transform.GetChild(0).GetComponent<Text>().text = "-50$";
                informers.transform.position = transform.position;
                // Requires an active _ENGINE_ with a vibra component and a "buy" child that has an
                // AudioSource.
                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();

            }


        }
        else if (player.maxMp == 15)
        {
            if (player.money >= 150)
            {
                player.money -= 150;
                player.maxMp += 5;
                player.mp += 5;
                priceText.text = "350 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-150$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 20)
        {
            if (player.money >= 350)
            {
                player.money -= 350;
                player.maxMp += 5;
                player.mp += 5;
                priceText.text = "600 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-350$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 25)
        {
            if (player.money >= 600)
            {
                player.money -= 600;
                player.maxMp += 5;
                player.mp += 5;
                priceText.text = "1000 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-600$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 30)
        {
            if (player.money >= 1000)
            {
                player.money -= 1000;
                player.maxMp += 5;
                player.mp += 5;
                priceText.text = "1400 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-1000$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 35)
        {
            if (player.money >= 1400)
            {
                player.money -= 1400;
                player.maxMp += 5;
                player.mp += 5;
                priceText.text = "1800 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-1400$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 40)
        {
            if (player.money >= 1800)
            {
                player.money -= 1800;
                player.maxMp += 5;
                player.mp += 5;
                priceText.text = "2300 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-1800$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 45)
        {
            if (player.money >= 2300)
            {
                player.money -= 2300;
                player.maxMp += 5;
                player.mp += 5;
                priceText.text = "2800 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-2300$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 50)
        {
            if (player.money >= 2800)
            {
                player.money -= 2800;
                player.maxMp += 5;
                player.mp += 5;
                priceText.text = "3300 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-2800$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 55)
        {
            if (player.money >= 3300)
            {
                player.money -= 3300;
                player.maxMp += 5;
                player.mp += 5;
                priceText.text = "3800 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-3300$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 60)
        {
            if (player.money >= 3800)
            {
                player.money -= 3800;
                player.maxMp += 5;
                player.mp += 5;
                // The step to the final tier jumps from 3800 to 5000.
                priceText.text = "5000 $";
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-3800$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                }


        }
        else if (player.maxMp == 65)
        {
            // Final tier. Afterwards maxMp is 70, which no branch matches.
            if (player.money >= 5000)
            {
                player.money -= 5000;
                player.maxMp +=5;
                player.mp += 5;
                // Switches to the button's second child to show the finished state, instead of
                // writing a new price.
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);

                // The same green translucent tint the other shop buttons use once they are fully
                // bought.
                GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
                    GameObject informers = Instantiate(Var.shopInformer, Var.ui.transform);
                    informers.transform.GetChild(0).GetComponent<Text>().text = "-5000$";
                    informers.transform.position = transform.position;
                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
                    GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
                    // Locks the button so no further mana purchase can be attempted.
                    GetComponent<Button>().interactable = false;

                }

        }

        // The skill unlocks below read current mp, not maxMp, and run on every call, including
        // when nothing was bought. They only ever set interactable to true and never disable a
        // skill. Example: with mp 12, Skill/3, Skill/1 and Skill/2 are enabled, while Skill/4,
        // Skill/5 and Skill/6 are left as they were.
        if(player.mp>=5)
        {
            // Skill/3 needs at least 5 mp.
            GameObject.Find("_UI_").transform.Find("Skill/3").gameObject.GetComponent<Button>().interactable = true;
        }

        // Skill/1 and Skill/2 need at least 10 mp.
        if(player.mp >= 10)
        {
            GameObject.Find("_UI_").transform.Find("Skill/1").gameObject.GetComponent<Button>().interactable = true;
            GameObject.Find("_UI_").transform.Find("Skill/2").gameObject.GetComponent<Button>().interactable = true;

        }

        // Skill/4 needs at least 15 mp.
        if (player.mp >= 15)
        {
            GameObject.Find("_UI_").transform.Find("Skill/4").gameObject.GetComponent<Button>().interactable = true;
   
        }
        // Skill/5 and Skill/6 need at least 20 mp.
        if (player.mp >= 20)
        {

            GameObject.Find("_UI_").transform.Find("Skill/5").gameObject.GetComponent<Button>().interactable = true;
            GameObject.Find("_UI_").transform.Find("Skill/6").gameObject.GetComponent<Button>().interactable = true;
        }





        // Refreshed even after a failed purchase, which keeps the display in step with
        // player.money.
        moneyText.text = player.money.ToString();

        statusText.text = player.mp + "/" + player.maxMp;
        statusTextShop.text = player.mp + "/" + player.maxMp;
        // Calculated after the purchase, so the slider uses the updated mp and maxMp.
        statusSlider.value = player.mp / player.maxMp;
    }
}
