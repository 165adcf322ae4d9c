/*
 * Opens and closes the in-match shop panel for the local player and grants ad reward money.
 * ShowShop finds and caches the player, so it must run before HideShop or GetDollarReward, which
 * use that cache. When the shop closes, HideShop sends the player's current stats to other clients
 * through the SyncPlayer RPC. GetDollarReward scales its payout with LevelEngine's current wave.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
	public GameObject shopPanel;
	public Text PlayerMoneyText;
	public Text ShopMoneyText;
	public Text ShopCreditText;

	public GameObject helpPanel;

	private GameObject mainPlayer;
	private GamePlayer player;
	private LevelEngine lEngine;

	void Start()
	{
		lEngine = GameObject.Find("_ENGINE_").GetComponent<LevelEngine>();
	}

	void Update()
	{

	}

	public void ShowShop()
	{
		// The help panel keeps appearing until HideHelpPanel stores ShopHelp = 1.
		if (PlayerPrefs.GetInt("ShopHelp", 0) == 0)
		{
			helpPanel.SetActive(true);
		}

		mainPlayer = PhotonNetwork.player.TagObject as GameObject;
		if (mainPlayer == null && plyGame.Player.Instance)
		{
			mainPlayer = plyGame.Player.Instance.gameObject;
		}

		player = mainPlayer.GetComponent<GamePlayer>();

		ShopMoneyText.text = player.money.ToString();
		ShopCreditText.text = AccountProvider.Data.credit.ToString();

		GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
		shopPanel.SetActive(true);
	}

	public void HideShop()
	{
		PlayerMoneyText.text = player.money.ToString();

		shopPanel.SetActive(false);
		GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();

		// Sends the listed player stats to every other client in one SyncPlayer call. The argument
		// order must match that RPC's parameter list.
		PhotonView.Get(mainPlayer).photonView.RPC("SyncPlayer", PhotonTargets.Others,
			player.hp, 
			player.maxHp,
			player.mp,
			player.maxMp,
			player.shield,
			player.GetComponent<Inventory>().currSlots, 		
			player.saveAmmo,
			player.hpRegen,
			player.mpRegen, 
			player.ignoreShield,
			player.fullShield,
			player.criticalDamage);
	}

	public void OnClickRewardButton()
	{
		GoogleServices.Plugin.ShowInterstitialShopAd();
	}

	public void GetDollarReward()
	{
		// Payout by wave: up to 5 gives 50, over 5 up to 10 gives 75, up to 15 gives 100, up to 20
		// gives 150, up to 30 gives 200, and above 30 gives 250. For example, wave 12 adds 100.
		if (lEngine.currWave <= 5)
		{
			player.money += 50;
		}
		else if (lEngine.currWave > 5 && lEngine.currWave <= 10)
		{
			player.money += 75;
		}
		else if (lEngine.currWave > 10 && lEngine.currWave <= 15)
		{
			player.money += 100;
		}
		else if (lEngine.currWave > 15 && lEngine.currWave <= 20)
		{
			player.money += 150;
		}
		else if (lEngine.currWave > 20 && lEngine.currWave <= 30)
		{
			player.money += 200;
		}
		else if (lEngine.currWave > 30)
		{
			player.money += 250;
		}

		ShopMoneyText.text = player.money.ToString();

		GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().rewardDollarButton.SetActive(false);
	}

	public void HideHelpPanel()
	{
		PlayerPrefs.SetInt("ShopHelp", 1);
		helpPanel.SetActive(false);
	}
}
