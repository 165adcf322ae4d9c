/*
 * Shop button for an 800-money skill. Start resolves the local player, caches its GamePlayer,
 * restores the bought state and caches the money label. BuySkill charges the price, reveals
 * skillButton and locks this button. It then spawns a "-800$" informer at the button, vibrates and
 * plays the buy sound, and rewrites the label from player.money.
 */
using UnityEngine;

public class BuySkill2 : MonoBehaviour
{
    public UnityEngine.UI.Text priceText;

    [Space(5)]

    public GameObject skillButton;

    public UnityEngine.UI.Text shotgunAmmo;
    public UnityEngine.UI.Image shotgunAmmoButton;

    private GameObject mainPlayer;
    private GamePlayer player;
    private Weapon weapon;
    private UnityEngine.UI.Text moneyText;

    void Start()
    {
        // Photon's TagObject holds the local player object. When it is null, the plyGame Player
        // instance is taken instead.
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;

        if (mainPlayer == null && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }

        player = mainPlayer.GetComponent<GamePlayer>();
        weapon = mainPlayer.GetComponent<Weapon>();

        // An already bought skill gets the bought look here, and the button is made
        // non-interactable like the other shop buttons.
        if (skillButton.activeInHierarchy)
        {
            transform.GetComponent<UnityEngine.UI.Button>().interactable = false;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetComponent<UnityEngine.UI.Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
        
        }
        // This label lives at Shop/BackMoney/CountDollar under the _UI_ object, and BuySkill
        // writes to it on every click.
        moneyText = (GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar")).GetComponent<UnityEngine.UI.Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void BuySkill()
    {
        // The check allows money equal to the price, so 800 becomes 0, while 799 leaves everything
        // unchanged.
        if (player.money >= 800)
        {
            player.money = player.money - 800;

            skillButton.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetComponent<UnityEngine.UI.Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
            // The informer goes under Global.Var.ui and takes this button's world position.
            var obj = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
            obj.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "-800$";
            obj.transform.position = transform.position;

            transform.GetComponent<UnityEngine.UI.Button>().interactable = false;

            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
        }
        // The label is refreshed after both an accepted and a refused click.
        moneyText.text = player.money.ToString();
    }
}
