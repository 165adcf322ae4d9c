/*
 * Runs a shop button that buys the automat for 2000 money, shows the automat's ammo counts,
 * reveals its weapon button and locks this button. Start finds the local player and caches its
 * GamePlayer, its Weapon and the shop money label. BuyAut uses those cached references, so Start
 * must have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyAutomat : MonoBehaviour
{
	public Text priceText;

	[Space(5)]
	public GameObject weaponButton;

	public Text automatAmmo;
	public Image automatAmmoButton;
	public Image automatAmmoButtonJem;

	private GameObject mainPlayer;
	private GamePlayer player;
	private Weapon weapon;
	private Text moneyText;

	void Start()
	{
		// The networked player's TagObject is tried first, and the plyGame singleton is the
		// fallback. The lines below assume one of the two exists.
		mainPlayer = PhotonNetwork.player.TagObject as GameObject;
		if (mainPlayer == null && plyGame.Player.Instance)
		{
			mainPlayer = plyGame.Player.Instance.gameObject;
		}

		player = mainPlayer.GetComponent<GamePlayer>();
		weapon = mainPlayer.GetComponent<Weapon>();
		moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
	}

	void Update()
	{

	}

	public void BuyAut()
	{
		// With less than 2000 nothing is bought, but the money label at the end is still
		// refreshed.
		if (player.money >= 2000)
		{
			player.money = player.money - 2000;

			GameObject.Find("_UI_").transform.Find("Weapon/Automat/Text").GetComponent<Text>().text = weapon.automatAmmo.ToString() + "/" + weapon.automatInventoryAmmo.ToString();
			weaponButton.SetActive(true);

			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(true);
			transform.GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);

			automatAmmo.text = weapon.automatInventoryAmmo.ToString();

			automatAmmoButton.color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
			automatAmmoButtonJem.color = new Color(0.0f, 0.0f, 0.0f, 0.6f);

			var newObject = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
			newObject.transform.GetChild(0).GetComponent<Text>().text = "-" + "2000" + "$";
			newObject.transform.position = transform.position;

			transform.GetComponent<Button>().interactable = false;
			GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
			GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
		}
		moneyText.text = player.money.ToString();
	}
}
