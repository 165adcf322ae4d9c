/*
 * Sells automat capacity upgrades in a fixed ladder. Each purchase raises weapon.automatMaxAmmo by
 * 3 and sets the price label to the cost of the next step. The current value picks the step: 25
 * costs 300, 28 costs 500, 31 costs 800, 34 costs 1200 and 37 costs 2000, and after the last step
 * the button is locked. Start finds the local player the same way the other shop buttons do and
 * shows the starting capacity. BuyPistolAmm refreshes the money and capacity labels on every
 * click, whether or not anything was bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyAutomatAmmo : MonoBehaviour
{
	public Text priceText;
	public Text statusText;
	public Text statusTextShop;

	private GameObject mainPlayer;
	private GamePlayer player;
	private Weapon weapon;
	private Text moneyText;

	void Start()
	{
		mainPlayer = PhotonNetwork.player.TagObject as GameObject;
		if (mainPlayer == null && plyGame.Player.Instance)
		{
			mainPlayer = plyGame.Player.Instance.gameObject;
		}

		player = mainPlayer.GetComponent<GamePlayer>();
		weapon = mainPlayer.GetComponent<Weapon>();
		statusTextShop.text = weapon.automatMaxAmmo.ToString();
		moneyText = GameObject.Find("_UI_").transform.Find("Shop/BackMoney/CountDollar").GetComponent<Text>();
	}

	void Update()
	{

	}

	public void BuyPistolAmm()
	{
		// Matching is by exact value. A capacity outside 25, 28, 31, 34 and 37, such as 40 after
		// the final purchase, falls through every branch, and then only the labels are refreshed.
		if (weapon.automatMaxAmmo == 25)
		{
			if (player.money >= 300)
			{
				player.money = player.money - 300;
				weapon.automatMaxAmmo += 3;
				// The label shows the price of the branch that the new value, 28, will select on
				// the next click.
				priceText.text = "500 $";

				var newObject = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
				newObject.transform.GetChild(0).GetComponent<Text>().text = "-" + "300" + "$";
				newObject.transform.position = transform.position;

				GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
				GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
			}
		}
		else if (weapon.automatMaxAmmo == 28)
		{
			if (player.money >= 500)
			{
				player.money = player.money - 500;
				weapon.automatMaxAmmo += 3;
				priceText.text = "800 $";

				var newObject = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
				newObject.transform.GetChild(0).GetComponent<Text>().text = "-" + "500" + "$";
				newObject.transform.position = transform.position;

				GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
				GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
			}
		}
		else if (weapon.automatMaxAmmo == 31)
		{
			if (player.money >= 800)
			{
				player.money = player.money - 800;
				weapon.automatMaxAmmo += 3;
				priceText.text = "1200 $";

				var newObject = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
				newObject.transform.GetChild(0).GetComponent<Text>().text = "-" + "800" + "$";
				newObject.transform.position = transform.position;

				GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
				GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
			}
		}
		else if (weapon.automatMaxAmmo == 34)
		{
			if (player.money >= 1200)
			{
				player.money = player.money - 1200;
				weapon.automatMaxAmmo += 3;
				priceText.text = "2000 $";

				var newObject = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
				newObject.transform.GetChild(0).GetComponent<Text>().text = "-" + "1200" + "$";
				newObject.transform.position = transform.position;

				GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
				GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
			}
		}
		else if (weapon.automatMaxAmmo == 37)
		{
			// On the final step 37 becomes 40, which matches no branch. So instead of setting a
			// new price, the button swaps its child visuals, turns green and is made
			// non-interactable.
			if (player.money >= 2000)
			{
				player.money = player.money - 2000;
				weapon.automatMaxAmmo += 3;

				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetChild(1).gameObject.SetActive(true);
				transform.GetComponent<Image>().color = new Color(0.08f, 0.6f, 0.05f, 0.6f);
				transform.GetComponent<Button>().interactable = false;

				var newObject = Instantiate(Global.Var.shopInformer, Global.Var.ui.transform);
				newObject.transform.GetChild(0).GetComponent<Text>().text = "-" + "2000" + "$";
				newObject.transform.position = transform.position;

				GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
				GameObject.Find("_ENGINE_").transform.Find("buy").GetComponent<AudioSource>().Play();
			}
		}
		moneyText.text = player.money.ToString();

		// statusText is optional and is skipped when it is unassigned. statusTextShop is not
		// checked, so it must be set.
		if (statusText)
		{
			statusText.text = weapon.automatMaxAmmo.ToString();
		}

		statusTextShop.text = weapon.automatMaxAmmo.ToString();
	}
}
