// The level, through the host's level scene: ready, waves, wave end and victory; the shop and its upgrades;
// firing, switching and reloading; player damage, death, extra life and the spectator camera.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class LevelTests
	{
		/// <summary>
		/// Read fresh on every use, so after the skin test reloads the level scene it returns the
		/// newly spawned player object.
		/// </summary>
		static GameObject Me { get { return (GameObject)PhotonNetwork.player.TagObject; } }
		static GamePlayer Player { get { return Me.GetComponent<GamePlayer>(); } }
		/// <summary>
		/// Looks up the object named "_ENGINE_" on each access. If the scene has no such object,
		/// Find returns null and the GetComponent call throws.
		/// </summary>
		static LevelEngine Level { get { return GameObject.Find("_ENGINE_").GetComponent<LevelEngine>(); } }

		// The level with the player spawned and started, and this much money.
		static void Start(int money = 0)
		{
			// Money is overwritten only after the 0.1 s wait, so it replaces whatever amount the
			// level gave the player on spawn.
			Play.Start("level");
			Play.Do("wait 0.1");
			Player.money = money;
		}

		/// <summary>
		/// Re-queried on every read, so after KillAll it holds only the enemies still alive.
		/// FindObjectsOfType skips inactive objects.
		/// </summary>
		static Enemy[] Enemies { get { return Object.FindObjectsOfType<Enemy>(); } }

		// Ready, then the wave's enemies spawn (spawnTimer 2 s).
		static void Ready(float wait)
		{
			// Callers pass 2.1 s when one spawned enemy is enough. The full-wave test passes 10.1
			// s, after which it counts five enemies.
			Play.Do("click _UI_/ButtonReady", "wait " + wait);
		}

		static void KillAll()
		{
			// The Hit RPC carries the local player's ID, so the kills count for this player; the
			// wave test checks this through Player.kill reaching 5.
			foreach (Enemy e in Enemies)
				PhotonView.Get(e).RPC("Hit", PhotonTargets.All, 1000f, "Guest", PhotonNetwork.player.ID, false, false, Quaternion.identity);
			// The short wait gives the Hit RPCs and the resulting wave-end handling a frame to run
			// before the caller asserts.
			Play.Do("wait 0.1");
		}

		[Fact]
		public void ReadyAsTheFirstCommandAfterTheHostLoadsTheLevelStartsTheWave()
		{
			// Skips Start(), so there is no settling wait and no money change, and the ready click
			// is the first command the level sees.
			Play.Start("level");
			Ready(2.1f);
			Assert.Equal(1, Level.currWave);
			Assert.NotEmpty(Enemies);
		}

		// The account the level is loaded with carries the skin, as the menu leaves it behind.
		[Fact]
		public void APlayerInThePoliceM3SkinGetsTheModelAndItsWeapons()
		{
			Start();
			// The skin is set after the first load and takes effect only through the "scene level"
			// reload that follows.
			AccountProvider.Data.Skin = "policeM3";
			Play.Do("scene level", "wait 0.1");
			Assert.NotNull(Me.transform.Find("model"));
			Assert.True(Me.GetComponent<Weapon>().pistol.activeSelf);
		}

		[Fact]
		public void ReadyStartsTheWaveAndKillingItEndsTheWaveWithAWinner()
		{
			Start();
			Ready(10.1f);
			LevelAudioEngine music = Level.GetComponent<LevelAudioEngine>();
			Assert.Equal(1, Level.currWave);
			Assert.Equal(5, Enemies.Length);
			Assert.All(Enemies, e => Assert.Equal("Enemy1(Clone)", e.name));
			// Being ready is cleared once the wave starts, which lets the later Ready call be
			// accepted for wave 2.
			Assert.False(Player.readyToBattle);
			Assert.Equal(LevelAudioEngine.Music.attack1, music.music);
			Assert.Contains("Player Guest confirmed that he is ready", Play.Do("show _UI_/Notifications/Notification(Clone)/Text"));
			KillAll();
			Assert.Equal(5, Level.kill);
			Assert.Equal(5, Player.kill);
			// A lower bound of 100 money rather than an exact sum, so other amounts paid during
			// the wave don't break the test.
			Assert.True(Player.money >= 5 * 10 + 50);
			Assert.True(Player.firstBlood);
			Assert.Equal("5", Me.transform.Find("HUD/Canvas/Nick/kill/text").GetComponent<Text>().text);
			Assert.StartsWith("Player  <b>Guest</b>  killed more monsters per attack  <b>[5]</b>", Play.Do("show _UI_/NotificationWinner/Text"));
			Assert.Equal(LevelAudioEngine.Music.waiting, music.music);
			Ready(2.1f);
			Assert.Equal(2, Level.currWave);
			// After the second Ready (2.1 s), the most recently spawned enemy belongs to wave 2.
			Assert.Equal("Enemy2(Clone)", Enemies.Last().name);
		}

		[Fact]
		public void TheFiftiethWaveEndsInVictory()
		{
			Start();
			// Starting from wave 49 makes this Ready start wave 50. Once victory is reached, a
			// further Ready leaves currWave at 50.
			Level.currWave = 49;
			Level.wave50 = 1;
			Ready(2.1f);
			Assert.Equal(50, Level.currWave);
			KillAll();
			Assert.True(Level.victory);
			Assert.Equal("Victory!", Play.Do("show _UI_/Statistics/VictoryHead"));
			// One kill is expected, since only the enemies spawned within the 2.1 s wait were
			// alive for KillAll.
			Assert.Equal("1", Play.Do("show _UI_/Statistics/Stat/PlayerStat(Clone)/Kill"));
			Ready(2.1f);
			Assert.Equal(50, Level.currWave);
		}

		[Fact]
		public void ShopShowsItsHelpOnceAndTheAdRewardPaysOnce()
		{
			Start(20);
			Assert.Equal("20", Play.Do("click _UI_/ButtonShop", "show _UI_/Shop/BackMoney/CountDollar"));
			Assert.True(GameObject.Find("_UI_/Shop/Help"));
			Assert.Equal("Shop", Play.Do("click _UI_/Shop/Help/Close", "click _UI_/Shop/Info", "show _UI_/Shop/Helper/Head"));
			// The ad reward raises 20 to 70. The Reward button is gone afterwards, so it cannot
			// pay a second time.
			Assert.Equal("70", Play.Do("click _UI_/Shop/Reward", "show _UI_/Shop/BackMoney/CountDollar"));
			Assert.Null(GameObject.Find("_UI_/Shop/Reward"));
			Assert.Equal("70", Play.Do("click _UI_/Shop/Close", "show _UI_/Status/CountDollar"));
			Assert.Null(GameObject.Find("_UI_/Shop"));
			Play.Do("click _UI_/ButtonShop");
			Assert.Null(GameObject.Find("_UI_/Shop/Help"));
			// The help panel stays closed on the second opening. The stored ShopHelp value of 1 is
			// what the test checks for that.
			Assert.Equal(1, PlayerPrefs.GetInt("ShopHelp"));
		}

		[Fact]
		public void WeaponUpgradesChargeEachTierUntilTheLastLocksTheButton()
		{
			Start(3000);
			Weapon weapon = Me.GetComponent<Weapon>();
			Play.Do("click _UI_/ButtonShop", "click _UI_/Shop/Pistol/Delay");
			// The first delay tier costs 100 (shown by the informer) and lowers pistolDelay to
			// 0.9; the button then shows the next tier's price of 220.
			Assert.Equal(0.9f, weapon.pistolDelay);
			Assert.Equal("220 $", Play.Do("show _UI_/Shop/Pistol/Delay/Text"));
			Assert.Equal("-100$", Play.Do("show _UI_/ShopInformer(Clone)/Text"));
			Play.Do("click _UI_/Shop/Pistol/Delay", "click _UI_/Shop/Pistol/Delay", "click _UI_/Shop/Pistol/Delay", "click _UI_/Shop/Pistol/Delay");
			// Five tiers in all, each 0.1 lower, take the delay from 0.9 to 0.5. The whole run
			// spends 3000 − 80 = 2920.
			Assert.Equal(0.5f, weapon.pistolDelay);
			Assert.Equal(80, Player.money);
			Assert.False(GameObject.Find("_UI_/Shop/Pistol/Delay").GetComponent<Button>().interactable);
			Assert.Equal("active", Play.Do("show _UI_/Shop/Pistol/Delay/Bought"));
			// With only 80 left, clicking Damage charges nothing; pistolDamage reads 4.
			Assert.Equal("80", Play.Do("click _UI_/Shop/Pistol/Damage", "show _UI_/Shop/BackMoney/CountDollar"));
			Assert.Equal(4, weapon.pistolDamage);
		}

		[Fact]
		public void TheShotgunUnlocksAndTakesReserveAmmoForMoneyOrCredits()
		{
			Start(1000);
			Weapon weapon = Me.GetComponent<Weapon>();
			AccountProvider.Data.credit = 10;
			Play.Do("click _UI_/ButtonShop", "click _UI_/Shop/Shotgun/Reserve/Buy");
			// A reserve bought before owning the shotgun adds no ammo.
			Assert.Equal(0, weapon.shotgunInventoryAmmo);
			Assert.Equal("6/0", Play.Do("click _UI_/Shop/Shotgun/Buy", "show _UI_/Weapon/Shotgun/Text"));
			// The shotgun costs 750 (1000 → 250), and its magazine starts at 6 with an empty
			// reserve.
			Assert.Equal(250, Player.money);
			Play.Do("click _UI_/Shop/Shotgun/Reserve/Buy", "click _UI_/Shop/Shotgun/Reserve/BuyJem", "click _UI_/Shop/Shotgun/Reserve/BuyJem");
			Assert.Equal(12, weapon.shotgunInventoryAmmo);
			// The money buy costs 150 (250 → 100). The two credit buys cost 4 each (10 → 2), and
			// SingleCredit records the −8 spent. The three buys together bring the reserve to 12.
			Assert.Equal(100, Player.money);
			Assert.Equal(2, AccountProvider.Data.credit);
			Assert.Equal(-8, PlayerPrefs.GetInt("SingleCredit"));
			Assert.Equal("12", Play.Do("show _UI_/Shop/Shotgun/Reserve/Status"));
			Assert.Equal("6/12", Play.Do("show _UI_/Weapon/Shotgun/Text"));
		}

		[Fact]
		public void PlayerUpgradesRaiseStatsAndUnlockPerksSkillsAndAnExtraLife()
		{
			Start(800);
			AccountProvider.Data.credit = 150;
			Play.Do("click _UI_/ButtonShop", "click _UI_/Shop/Player/Hp", "click _UI_/Shop/Player/Mp", "click _UI_/Shop/Player/Shield", "click _UI_/Shop/Player/Bag",
				"click _UI_/Shop/Skills/1", "click _UI_/Shop/Player/ExtraLife", "click _UI_/Shop/Perks/1");
			// Starting from 800 money and 150 credits, the run ends with 0 of each. Hp goes from
			// 100 to 110 for both current and max, mp is 15 and the shield is 2.
			Assert.Equal(new[] { 110f, 110f, 15f, 15f, 2f }, new[] { Player.hp, Player.maxHp, Player.mp, Player.maxMp, Player.shield });
			Assert.Equal(1, Me.GetComponent<Inventory>().currSlots);
			Assert.Equal("110/110", Play.Do("show _UI_/Status/CountHP"));
			Assert.Equal("2", Play.Do("show _UI_/Status/CountShield"));
			Assert.True(GameObject.Find("_UI_/Skill/1"));
			Assert.False(GameObject.Find("_UI_/Shop/Skills/1").GetComponent<Button>().interactable);
			Assert.True(Player.extraLife);
			Assert.Equal("1", Play.Do("show _UI_/Status/CountLife"));
			Assert.Equal("0", Play.Do("show _UI_/Shop/BackCredit/CountJem"));
			Assert.False(Player.saveAmmo);
			Assert.Equal(0, Player.money);
		}

		[Fact]
		public void APerkOwnedBeforeTheShopFirstOpensCannotBeBoughtAgain()
		{
			Start(3000);
			// Setting the perk before the shop's first opening shows that the shop reads ownership
			// when it opens: the button is disabled and the 3000 stays untouched.
			Player.ignoreShield = true;
			Play.Do("click _UI_/ButtonShop", "click _UI_/Shop/Perks/4");
			Assert.False(GameObject.Find("_UI_/Shop/Perks/4").GetComponent<Button>().interactable);
			Assert.Equal(3000, Player.money);
		}

		[Fact]
		public void PistolFiresABulletThatHitsAnEnemyThenReloadsAndSwitches()
		{
			// 750 is exactly the shotgun's price, so buying it later leaves the reserve at 0.
			Start(750);
			Weapon weapon = Me.GetComponent<Weapon>();
			Ready(2.1f);
			Enemy enemy = Enemies.Single();
			// The second click does not fire a shot, since the magazine goes only from 8 to 7.
			Assert.Equal("7/∞", Play.Do("mouse Enemy1(Clone)", "mouse Enemy1(Clone)", "show _UI_/Weapon/Pistol/Text"));
			Assert.Equal(8f, enemy.hp);
			Play.Do("wait 1.2");
			// The hit lands during the 1.2 s wait, cutting hp from 8 to 4, and the bullet object
			// is gone by then.
			Assert.Equal(4f, enemy.hp);
			Assert.Null(GameObject.Find("Bullet(Clone)"));
			Assert.Equal(100, Player.accuracy);
			// Clicking the selected pistol's icon reloads the magazine from 7 back to 8 and shows
			// the Reloaded marker.
			Assert.Equal("8/∞", Play.Do("click _UI_/Weapon/Pistol", "show _UI_/Weapon/Pistol/Text"));
			Assert.Equal("active", Play.Do("show _UI_/Reloaded"));
			Play.Do("click _UI_/ButtonShop", "click _UI_/Shop/Shotgun/Buy", "click _UI_/Shop/Close", "click _UI_/Weapon/Shotgun", "wait 3");
			Assert.Equal(GamePlayer.Wpn.shotgun, Player.currWeapon);
			Assert.True(weapon.shotgun.activeSelf);
			Assert.False(weapon.pistol.activeSelf);
			// Attack is called directly, with no input, to fire the shotgun. Its projectile
			// carries 25 damage, and the magazine drops from 6 to 5.
			weapon.Attack(enemy.transform.position);
			Assert.Equal(25f, Object.FindObjectOfType<AmmoScript>().damage);
			Assert.Equal("5/0", Play.Do("show _UI_/Weapon/Shotgun/Text"));
		}

		[Fact]
		public void OneHitAndOneMissMakeFiftyPercentAccuracy()
		{
			Start();
			Ready(2.1f);
			// Clicking screen point 0,0 is meant to miss. One hit out of two shots gives the 50
			// accuracy asserted below.
			Play.Do("mouse Enemy1(Clone)", "wait 1.2", "mouse 0 0", "wait 3.5");
			Assert.Equal(50, Player.accuracy);
		}

		[Fact]
		public void TheHpRegenerationPerkHealsAtTheNextWave()
		{
			Start(1500);
			Play.Do("click _UI_/ButtonShop", "click _UI_/Shop/Perks/2", "click _UI_/Shop/Close");
			// Hp drops from 100 to 50. Starting the wave then restores 15, giving 65/100.
			PhotonView.Get(Me).RPC("Hit", PhotonTargets.All, 50f, false);
			Ready(0.1f);
			Assert.Equal(1, Level.currWave);
			Assert.Equal("65/100", Play.Do("show _UI_/Status/CountHP"));
		}

		[Theory]
		[InlineData(0f, 30f, false, 70f)]
		[InlineData(10f, 30f, false, 80f)]
		[InlineData(10f, 8f, false, 100f)]
		[InlineData(0f, 30f, true, 100f)]
		public void ShieldTakesItsShareOfEachHit(float shield, float damage, bool fullShield, float hp)
		{
			Start();
			Player.shield = shield;
			PhotonView.Get(Me).RPC("Hit", PhotonTargets.All, damage, fullShield);
			Assert.Equal(hp, Player.hp);
			// The float hp formats with no decimals, such as "70/100".
			Assert.Equal(hp + "/100", Play.Do("show _UI_/Status/CountHP"));
		}

		[Fact]
		public void AnExtraLifeRevivesOnceThenDeathHandsOverToTheSpectatorCamera()
		{
			Start();
			Player.extraLife = true;
			// A 150 hit exceeds the 100 hp. The extra life revives the player at full hp with
			// SkillShield raised.
			PhotonView.Get(Me).RPC("Hit", PhotonTargets.All, 150f, false);
			Play.Do("wait 0.1");
			Assert.Equal(100f, Player.hp);
			Assert.True(Player.SkillShield);
			Assert.Contains("was resurrected", Play.Do("show _UI_/Notifications/Notification(Clone)/Text"));
			// The 6 s wait comes before the second hit, which kills for good: the level UI is
			// removed and the death UI watches this player.
			Play.Do("wait 6");
			PhotonView.Get(Me).RPC("Hit", PhotonTargets.All, 150f, false);
			Play.Do("wait 0.1");
			Assert.True(Player.isDead);
			Assert.Null(GameObject.Find("_UI_"));
			Assert.Equal("Watching of: <b>Guest</b>", Play.Do("show DeathUI/Watching"));
			// The spectator camera sits 12 above and 8 behind the player.
			Assert.Equal(Me.transform.position + new Vector3(0, 12, -8), Camera.main.transform.position);
		}
	}
}
