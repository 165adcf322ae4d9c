/*
 * Sells a single extra life for 150 account credit. Start caches the player and the credit label.
 * OnEnable re-resolves the player each time the panel is shown and sets the count label from
 * player.extraLife. A successful BuyExtrLife sets the flag, changes the button's visible children,
 * and tints and disables the button.
 */
using UnityEngine.SceneManagement;
using Prototype.NetworkLobby;
using static Global;
using UniRx;
using UnityEngine.UI;
using UnityEngine;

public class BuyExtraLife : MonoBehaviour
{

    public Text priceText;
    public Text countText;

    [Space(5)]
    GameObject mainPlayer;
    GamePlayer player;

    Text jemText;


    // Use this for initialization
    void Start()
    {
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if ((mainPlayer == null) && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }
        player = mainPlayer.GetComponent<GamePlayer>();
        jemText = GameObject.Find("_UI_").transform.Find("Shop/BackCredit/CountJem").GetComponent<Text>();
    }

    /// <summary>
    /// Unity calls OnEnable before the first Start, so this method repeats the player lookup itself
    /// instead of relying on Start.
    /// </summary>
    void OnEnable()
    {
        mainPlayer = (GameObject)PhotonNetwork.player.TagObject;
        if ((mainPlayer == null) && plyGame.Player.Instance)
        {
            mainPlayer = plyGame.Player.Instance.gameObject;
        }
        player = mainPlayer.GetComponent<GamePlayer>();
        if (player.extraLife)
        {
            countText.text = "1";
        }
        else
        {
            countText.text = "0";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BuyExtrLife()
    {
        // Charges through AccountProvider.Data only when at least 150 credit is held; with less,
        // the flag and the button stay as they are.
        if (AccountProvider.Data.credit >= 150)
        {
            AccountProvider.Data.MinusCredit(150);
            player.extraLife = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);
            GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

            var Informer = Instantiate(Var.shopInformer, Var.ui.transform);
            Informer.transform.GetChild(0).GetComponent<Text>().text = "-150";
            Informer.transform.position = transform.position;
            GetComponent<Button>().interactable = false;
            countText.text = "1";
            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
            GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
        }
        // Refreshed whether or not the purchase went through.
        jemText.text = AccountProvider.Data.credit.ToString();
    }
}
