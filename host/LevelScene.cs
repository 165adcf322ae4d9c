// The level scene: the engine, the wave master, the HUD and shop, the camera, and the prefabs the level spawns.
using System;
using PhotonBlox;
using plyBloxKit;
using plyGame;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		// The local player's object (its PhotonCharacter makes it the Photon player's TagObject).
		static GameObject Me { get { return PhotonNetwork.player.TagObject as GameObject; } }

		/// <summary>
		/// Builds the level in dependency order: BuildShop looks up the "Status" and "Weapon"
		/// objects that BuildHud made, so BuildHud must run first. BuildPrefabs needs the popup
		/// made at the top. The PlayerSpawn object comes last because AddComponent on an active
		/// object runs LevelStart.Awake at once, and that Awake finds the LevelEngine with
		/// FindObjectOfType.
		/// </summary>
		static void BuildLevel()
		{
			// The menu leaves the account behind; a level started on its own plays offline.
			if (AccountProvider._instance == null)
			{
				// Fields are set directly on the new provider; credit comes from the PlayerPrefs
				// key "SingleCredit", and is 0 when that key was never saved.
				AccountProvider a = new GameObject("AccountProvider").AddComponent<AccountProvider>();
				a.NickName = "Guest";
				a.gameType = "offlineGame";
				a.credit = PlayerPrefs.GetInt("SingleCredit", 0);
				a.Skin = "policeUniversal";
				a.NickColor = "white";
				a.BulletColor = "yellow";
			}
			// Only set when undefined, so a value the menu already defined (BuildMenu sets it
			// false) is kept, while a level started alone gets true.
			if (!plyBloxGlobal.Instance.VariableDefined("Single"))
				plyBloxGlobal.Instance.SetVarValue("Single", true);
			// This popup prefab, given a Text, is handed to the player and every enemy as dmgFab.
			GameObject popup = Resources.CreatePrefab("UI/Popup");
			popup.AddComponent<Text>();

			GameObject ui = Canvas("_UI_");
			GameObject engineGo = new GameObject("_ENGINE_");
			LevelEngine engine = engineGo.AddComponent<LevelEngine>();
			// Reflection writes the public fields wave1 to wave50 with 4 + i, so wave1 = 5, wave2
			// = 6 and wave50 = 54; a missing field name makes GetField return null and SetValue
			// throw.
			for (int i = 1; i <= 50; i++)
				typeof(LevelEngine).GetField("wave" + i).SetValue(engine, 4 + i);
			engine.spawnTimer = 2f;
			engine.ui = ui;
			// The waiting track plays from the start; the three attack tracks are created silent.
			LevelAudioEngine music = engineGo.AddComponent<LevelAudioEngine>();
			music.waiting = Child(engineGo, "waiting").AddComponent<AudioSource>();
			music.waiting.Play();
			music.attack = Child(engineGo, "attack").AddComponent<AudioSource>();
			music.attack2 = Child(engineGo, "attack2").AddComponent<AudioSource>();
			music.attack3 = Child(engineGo, "attack3").AddComponent<AudioSource>();
			music.attack.volume = music.attack2.volume = music.attack3.volume = 0;
			// These three sources are created as named children but stored in no field here.
			foreach (string sound in new[] { "ready", "buy", "pickup" })
				Child(engineGo, sound).AddComponent<AudioSource>();
			engineGo.AddComponent<vibra>();
			engineGo.AddComponent<GoogleServices>();
			Global global = engineGo.AddComponent<Global>();
			global.ui = ui;
			global.shopInformer = Resources.CreatePrefab("UI/ShopInformer");
			Text(global.shopInformer, "Text");
			global.provocationFab = Resources.CreatePrefab("FX/Provocation");
			global.breakDefenceFab = Resources.CreatePrefab("FX/BreakDefence");
			global.iceFab = Resources.CreatePrefab("FX/Ice");
			global.fireFab = Resources.CreatePrefab("FX/Fire");
			global.bloodEffect = Resources.CreatePrefab("FX/Blood");
			// BloodFade removes each spawned blood effect one second after it starts.
			global.bloodEffect.AddComponent<BloodFade>();
			global.bloodExplosionEffect = Resources.CreatePrefab("FX/BloodExplosion");
			global.darkAura = Resources.CreatePrefab("FX/DarkAura");
			global.darkAura.tag = "DarkAura";
			// Trigger puts the aura on layer 2 with a trigger sphere, so mouse rays pass through
			// it.
			Trigger(global.darkAura);
			global.darkAura.AddComponent<DarkAura>();

			GameObject waves = new GameObject("Level01WaveMaster");
			Level01WaveMaster master = waves.AddComponent<Level01WaveMaster>();
			master.engine = engine;
			for (int i = 0; i < 4; i++)
			{
				// The index picks a corner: 0 gives (-1,0,-1), 1 gives (1,0,-1), 2 gives (-1,0,1),
				// 3 gives (1,0,1). SpawnPoint1 therefore sits at (-15,0,-15) and ItemPoint1 at
				// (-5,0,-5), and both lists are filled in the order 1 to 4.
				Vector3 corner = new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? -1 : 1);
				GameObject spawn = Child(waves, "SpawnPoint" + (i + 1));
				spawn.transform.position = corner * 15;
				master.spawnPoints.Add(spawn.transform);
				GameObject item = Child(waves, "ItemPoint" + (i + 1));
				item.transform.position = corner * 5;
				master.itemsSpawnPoints.Add(item.transform);
			}
			GameObject sun = new GameObject("Directional Light");
			sun.AddComponent<Light>();
			sun.AddComponent<DayOfTime>().speed = 0.5f;
			GameObject circle = new GameObject("circleTarget");
			// Trigger returns the SphereCollider, so its radius can be set to 2 in the same line;
			// the child "t" sits one unit along the circle's local z.
			Trigger(circle).radius = 2;
			circle.AddComponent<CircleTarget>();
			Child(circle, "t").transform.localPosition = new Vector3(0, 0, 1);
			circle.transform.position = new Vector3(-20, 0, -20);
			GameObject ground = new GameObject("Ground");
			ground.layer = 8;
			// A 100 x 1 x 100 box centred at y = -0.5 has its top face at y = 0, the height where
			// the spawn and item points stand.
			BoxCollider floor = ground.AddComponent<BoxCollider>();
			floor.size = new Vector3(100, 1, 100);
			floor.center = new Vector3(0, -0.5f, 0);

			// High over the arena's middle, looking straight down.
			GameObject cam = new GameObject("Main Camera");
			// The MainCamera tag is what Camera.main finds, and Commands.Mouse uses Camera.main to
			// turn an object's position into a screen point.
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0, 30, 0);
			cam.transform.rotation = Quaternion.Euler(90, 0, 0);
			// The death camera stays disabled while the player lives; its offset is (0,12,-8) from
			// the watched target.
			DeathCameraController death = cam.AddComponent<DeathCameraController>();
			death.enabled = false;
			death.offset = new Vector3(0, 12, -8);
			engine.mainCamera = cam;
			engine.deathUi = Canvas("DeathUI");
			death.informText = Text(engine.deathUi, "Watching");
			// Next and Previous call the death camera's target switching; the whole death canvas
			// is hidden until the engine shows it.
			Button(engine.deathUi, "Next", death.NextTarget);
			Button(engine.deathUi, "Previous", death.PreviousTarget);
			engine.deathUi.SetActive(false);

			BuildHud(ui, popup);
			// The Reward button that BuildShop returns becomes the engine's rewardDollarButton.
			engine.rewardDollarButton = BuildShop(ui);
			BuildPrefabs(popup);
			new GameObject("PlayerSpawn").AddComponent<LevelStart>();
		}

		/// <summary>
		/// Fills the HUD canvas. Every label and button the shop and the players' components later
		/// reach by name or by reference is made here.
		/// </summary>
		static void BuildHud(GameObject ui, GameObject popup)
		{
			UI notices = ui.AddComponent<UI>();
			ui.AddComponent<SkillConfirm>();
			notices.notificationPanel = Child(ui, "Notifications").transform;
			notices.notifcationPref = Resources.CreatePrefab("UI/Notification");
			Path(notices.notifcationPref, "Text/Image").AddComponent<Image>().gameObject.SetActive(false);
			notices.notifcationPref.transform.GetChild(0).gameObject.AddComponent<Text>();
			GameObject status = Child(ui, "Status");
			// Starting values: 0 dollars, 100/100 hp, 10/10 mp, no shield or extra lives, and both
			// bars full at 1.
			Text(status, "CountDollar", "0");
			Text(status, "CountHP", "100/100");
			Text(status, "CountMP", "10/10");
			Text(status, "CountShield", "0");
			Text(status, "CountLife", "0");
			Path(status, "BackHP/SliderHP").AddComponent<Slider>().value = 1;
			Path(status, "BackMP/SliderMP").AddComponent<Slider>().value = 1;
			// Me is resolved when the button is clicked, not when it is built, so Ready works only
			// once the local player exists and is the Photon player's TagObject; it sends
			// SetReadyToBattle with the nick to all players.
			Button(ui, "ButtonReady", () => PhotonView.Get(Me).RPC("SetReadyToBattle", PhotonTargets.All, PhotonNetwork.player.NickName));
			GameObject skills = Child(ui, "Skill");
			for (int i = 1; i <= 6; i++)
			{
				// The copy gives each lambda its own number; capturing the for variable i directly
				// would make every button call UseSkill(7), the value i has after the loop.
				int n = i;
				Button button = Button(skills, "" + n, () => Me.GetComponent<GamePlayer>().UseSkill(n));
				// As GamePlayer's mp thresholds leave them for the starting 10 mp: 4 needs 15, 5 and 6 need 20.
				button.interactable = n <= 3;
				GameObject skill = button.gameObject;
				Child(skill, "sel").SetActive(false);
				// Each skill button starts hidden; BuildShop hands these same buttons to the
				// BuySkill components as skillButton.
				skill.SetActive(false);
			}
			Button(ui, "ButtonStopSkill", () => Me.GetComponent<GamePlayer>().StopSkillTarget()).gameObject.SetActive(false);
			Text(ui, "SkillHelp", "Choose the place of the skill").gameObject.SetActive(false);
			GameObject weapons = Child(ui, "Weapon");
			foreach (string name in new[] { "Pistol", "Shotgun", "Automat" })
			{
				string wpn = name;
				GameObject button = Button(weapons, wpn, () => Me.GetComponent<Weapon>().ChangeWeapon(wpn)).gameObject;
				// Only the pistol starts selected, shown and labelled "8/∞", matching the 8 rounds
				// BuildPlayer loads; the Shotgun and Automat buttons are passed to BuyShotgun and
				// BuyAutomat as weaponButton.
				button.transform.GetChild(0).GetComponent<Text>().text = wpn == "Pistol" ? "8/∞" : "";
				Child(button, "select").SetActive(wpn == "Pistol");
				button.SetActive(wpn == "Pistol");
			}
			// The reload slider is made on its own child, and its parent "Reloaded" is hidden.
			Child(Child(ui, "Reloaded"), "Slider").AddComponent<Slider>().transform.parent.gameObject.SetActive(false);
			GameObject bag = Child(ui, "Inventory");
			for (int i = 1; i <= 5; i++)
			{
				int n = i;
				// Slots pass 1 to 5 to Inventory.UseItem; BuildPlayer starts all five inventory
				// slots as empty strings.
				GameObject slot = Button(bag, "Slot" + n, () => Me.GetComponent<Inventory>().UseItem(n)).gameObject;
				Child(slot, "Icon").AddComponent<Image>();
				slot.SetActive(false);
			}
			foreach (string name in new[] { "Confusion", "Slow", "Poison" })
			{
				// Each debuff panel lives at DeBuffPanel/Confusion, DeBuffPanel/Slow or
				// DeBuffPanel/Poison, with a timer Text, and starts hidden.
				GameObject debuff = Path(ui, "DeBuffPanel/" + name);
				Text(debuff, "timer");
				debuff.SetActive(false);
			}
			GameObject winner = Child(ui, "NotificationWinner");
			// The winner banner's image is made fully transparent (alpha 0).
			winner.AddComponent<Image>().color = new Color(0, 0, 0, 0);
			Text(winner, "Text");
			winner.AddComponent<FadeMainInfo>();
			winner.SetActive(false);
			GameObject stick = new GameObject("MobileJoystick", typeof(RectTransform));
			// SetParent with false keeps the joystick's local layout values under the canvas
			// instead of its world position.
			stick.transform.SetParent(ui.transform, false);
			JoystickFloating area = Child(ui, "JoystickArea").AddComponent<JoystickFloating>();
			// The joystick, its CanvasGroup and its RectTransform all sit on the one
			// MobileJoystick object, which the JoystickArea drives.
			area.targetJoystick = stick.AddComponent<Joystick>();
			area.targetCanvas = stick.AddComponent<CanvasGroup>();
			area.targetRect = stick.GetComponent<RectTransform>();
			BuildStatistics(ui);
		}

		static void BuildStatistics(GameObject ui)
		{
			// Stats starts as null so the lambda can capture the variable; it reads stats only
			// when clicked, by which time the component has been assigned.
			Statistics stats = null;
			stats = Button(Child(ui, "MiniMenu"), "ButtonStatistics", () => stats.ShowStatistics()).gameObject.AddComponent<Statistics>();
			GameObject panel = stats.statisticsPanel = Child(ui, "Statistics");
			stats.standartHead = Text(panel, "Head", "Statistics").gameObject;
			stats.victoryHead = Text(panel, "VictoryHead", "Victory!").gameObject;
			stats.victoryHead.SetActive(false);
			stats.standartButtonClose = Button(panel, "Close", stats.HideStatistics).gameObject;
			stats.buttonContinue = Button(panel, "Continue", stats.HideStatistics).gameObject;
			stats.buttonContinue.SetActive(false);
			// Exit leaves the Photon room and then loads the Menu scene.
			stats.buttonExit = Button(panel, "Exit", () => { PhotonNetwork.LeaveRoom(); SceneManager.LoadScene(Menu); }).gameObject;
			stats.buttonExit.SetActive(false);
			GameObject rows = new GameObject("Stat", typeof(RectTransform));
			rows.transform.SetParent(panel.transform, false);
			stats.playersStatParent = rows.transform;
			stats.itemCountText = Text(panel, "Items");
			Text clock = Text(panel, "GameTime");
			clock.gameObject.AddComponent<StatisticsGameTime>().gameTimeText = clock;
			// The per-player row prefab gets eight stat labels, and its three reward markers start
			// hidden.
			GameObject row = stats.playerStatFab = Resources.CreatePrefab("UI/PlayerStat");
			foreach (string name in new[] { "Name", "Kill", "Accuracy", "Damage", "Pickup", "Agression", "NoPain", "Evasion" })
				Text(row, name);
			foreach (string name in new[] { "FirstBlood", "100kill", "500kill" })
				Path(row, "Name/Reward/" + name).SetActive(false);
			panel.SetActive(false);
		}

		// The shop panel, its buttons and every Buy* button wired to its handler; returns the ad reward button.
		static GameObject BuildShop(GameObject ui)
		{
			GameObject panel = Child(ui, "Shop");
			Shop shop = ui.AddComponent<Shop>();
			shop.shopPanel = panel;
			// This lookup needs BuildHud's Status/CountDollar label; if that label does not exist,
			// Find returns null and GetComponent throws.
			shop.PlayerMoneyText = ui.transform.Find("Status/CountDollar").GetComponent<Text>();
			shop.ShopMoneyText = Text(Child(panel, "BackMoney"), "CountDollar", "0");
			shop.ShopCreditText = Text(Child(panel, "BackCredit"), "CountJem", "0");
			Button(ui, "ButtonShop", shop.ShowShop);
			Button(panel, "Close", shop.HideShop);
			shop.helpPanel = Child(panel, "Help");
			Button(shop.helpPanel, "Close", shop.HideHelpPanel);
			shop.helpPanel.SetActive(false);
			GameObject helper = Child(panel, "Helper");
			Text(helper, "Head");
			Text(helper, "Descr");
			helper.AddComponent<Animation>();
			helper.SetActive(false);
			ShopHelper help = null;
			// The same null-then-assign capture as for the statistics button: ShowHelper is called
			// on the ShopHelper added after the button was built.
			help = Button(panel, "Info", () => help.ShowHelper()).gameObject.AddComponent<ShopHelper>();
			help.engHead = "Shop";
			help.engDescr = "Buy weapons, upgrades, perks and skills with the money you earn.";
			help.ruHead = "Магазин";
			help.ruDescr = "Покупайте оружие, улучшения, перки и навыки за заработанные деньги.";
			GameObject reward = Button(panel, "Reward", shop.OnClickRewardButton).gameObject;

			GameObject pistol = Child(panel, "Pistol");
			Buy<BuyPistolDamage>(pistol, "Damage", "100 $", b => b.BuyPistolDmg);
			Buy<BuyPistolReload>(pistol, "Reload", "75 $", b => b.BuyPistolRld);
			Buy<BuyPistolDelay>(pistol, "Delay", "100 $", b => b.BuyPistolDly);
			Buy<BuyPistolAmmo>(pistol, "Ammo", "50 $", b => b.BuyPistolAmm);
			GameObject shotgun = Child(panel, "Shotgun");
			// The reserve item is built before the Buy button, because BuyShotgun takes its status
			// label and its two button images.
			BuyShotgunInventoryAmmo shotgunAmmo = Reserve<BuyShotgunInventoryAmmo>(shotgun, ui, "150 $", "8", b => b.BuyShotgunAmmoDmg, b => b.BuyShotgunAmmoJem);
			BuyShotgun buyShotgun = Buy<BuyShotgun>(shotgun, "Buy", "750 $", b => b.BuyShot);
			// Links the buy component to the HUD weapon button that BuildHud left hidden.
			buyShotgun.weaponButton = ui.transform.Find("Weapon/Shotgun").gameObject;
			buyShotgun.shotgunAmmo = shotgunAmmo.statusTextShop;
			buyShotgun.shotgunAmmoButton = shotgunAmmo.transform.Find("Buy").GetComponent<Image>();
			buyShotgun.shotgunAmmoButtonJem = shotgunAmmo.transform.Find("BuyJem").GetComponent<Image>();
			Buy<BuyShotgunDamage>(shotgun, "Damage", "200 $", b => b.BuyShotgunDmg);
			Buy<BuyShotgunReload>(shotgun, "Reload", "150 $", b => b.BuyPistolRld);
			Buy<BuyShotgunDelay>(shotgun, "Delay", "200 $", b => b.BuyShotgunDly);
			Buy<BuyShotgunAmmo>(shotgun, "Ammo", "100 $", b => b.BuyPistolAmm);
			GameObject automat = Child(panel, "Automat");
			BuyAutomatInventoryAmmo automatAmmo = Reserve<BuyAutomatInventoryAmmo>(automat, ui, "300 $", "15", b => b.BuyAutomatAmmo, b => b.BuyAutomatAmmoJem);
			BuyAutomat buyAutomat = Buy<BuyAutomat>(automat, "Buy", "2000 $", b => b.BuyAut);
			buyAutomat.weaponButton = ui.transform.Find("Weapon/Automat").gameObject;
			buyAutomat.automatAmmo = automatAmmo.statusTextShop;
			buyAutomat.automatAmmoButton = automatAmmo.transform.Find("Buy").GetComponent<Image>();
			buyAutomat.automatAmmoButtonJem = automatAmmo.transform.Find("BuyJem").GetComponent<Image>();
			Buy<BuyAutomatDamage>(automat, "Damage", "500 $", b => b.BuyAutomatDmg);
			Buy<BuyAutomatReload>(automat, "Reload", "350 $", b => b.BuyPistolRld);
			Buy<BuyAutomatDelay>(automat, "Delay", "1000 $", b => b.BuyPistolDly);
			Buy<BuyAutomatAmmo>(automat, "Ammo", "300 $", b => b.BuyPistolAmm);

			GameObject player = Child(panel, "Player");
			Transform status = ui.transform.Find("Status");
			// The player tab's components are given the HUD's counters and bars, so a purchase can
			// update the Status panel.
			BuyHp hp = Buy<BuyHp>(player, "Hp", "50 $", b => b.Buyhp);
			hp.statusText = status.Find("CountHP").GetComponent<Text>();
			hp.statusSlider = status.Find("BackHP/SliderHP").GetComponent<Slider>();
			BuyMp mp = Buy<BuyMp>(player, "Mp", "50 $", b => b.Buyhp);
			mp.statusText = status.Find("CountMP").GetComponent<Text>();
			mp.statusSlider = status.Find("BackMP/SliderMP").GetComponent<Slider>();
			Buy<BuyShield>(player, "Shield", "100 $", b => b.Buyhp).statusText = status.Find("CountShield").GetComponent<Text>();
			Buy<BuyBag>(player, "Bag", "100 $", b => b.Buyhp);
			// This price label has no "$", and the button gets an extra "Credit" child.
			BuyExtraLife life = Buy<BuyExtraLife>(player, "ExtraLife", "150", b => b.BuyExtrLife);
			Child(life.gameObject, "Credit");
			life.countText = status.Find("CountLife").GetComponent<Text>();
			GameObject perks = Child(panel, "Perks");
			Buy<BuyPerk1>(perks, "1", "2000 $", b => b.BuySkill);
			Buy<BuyPerk2>(perks, "2", "1500 $", b => b.BuySkill);
			Buy<BuyPerk3>(perks, "3", "1500 $", b => b.BuySkill);
			Buy<BuyPerk4>(perks, "4", "2500 $", b => b.BuySkill);
			Buy<BuyPerk5>(perks, "5", "3000 $", b => b.BuySkill);
			Buy<BuyPerk6>(perks, "6", "3500 $", b => b.BuySkill);
			GameObject skills = Child(panel, "Skills");
			Transform skill = ui.transform.Find("Skill");
			// Each skill purchase is tied to the HUD skill button of the same number, 1 to 6.
			Buy<BuySkill1>(skills, "1", "500 $", b => b.BuySkill).skillButton = skill.Find("1").gameObject;
			Buy<BuySkill2>(skills, "2", "800 $", b => b.BuySkill).skillButton = skill.Find("2").gameObject;
			Buy<BuySkill3>(skills, "3", "300 $", b => b.BuySkill).skillButton = skill.Find("3").gameObject;
			Buy<BuySkill4>(skills, "4", "1500 $", b => b.BuySkill).skillButton = skill.Find("4").gameObject;
			Buy<BuySkill5>(skills, "5", "2500 $", b => b.BuySkill).skillButton = skill.Find("5").gameObject;
			Buy<BuySkill6>(skills, "6", "3500 $", b => b.BuySkill).skillButton = skill.Find("6").gameObject;
			// The shop starts hidden, and ButtonShop calls ShowShop to open it.
			panel.SetActive(false);
			return reward;
		}

		// A shop button (child 0 its price, child 1 the bought mark) with its Buy* component; the status label when it has one.
		static T Buy<T>(GameObject parent, string name, string price, Func<T, UnityAction> click) where T : MonoBehaviour
		{
			// Buy is captured while still null and read on click. For example,
			// Buy<BuyPistolDamage>(pistol, "Damage", "100 $", b => b.BuyPistolDmg) makes a
			// "Damage" button and writes "100 $" into child 0. It then adds a hidden "Bought"
			// child and a BuyPistolDamage component, and a click calls that component's
			// BuyPistolDmg.
			T buy = null;
			Button button = Button(parent, name, () => click(buy)());
			button.transform.GetChild(0).GetComponent<Text>().text = price;
			// "Bought" is made after the price label is written, and child 0 is read again below
			// for priceText.
			Child(button.gameObject, "Bought").SetActive(false);
			buy = button.gameObject.AddComponent<T>();
			Set(buy, "priceText", button.transform.GetChild(0).GetComponent<Text>());
			// Only component types with a public statusTextShop field get a "Status" label; the
			// others skip it.
			if (typeof(T).GetField("statusTextShop") != null)
				Set(buy, "statusTextShop", Text(button.gameObject, "Status"));
			return buy;
		}

		// The reserve-ammo item: one component, a money button and a credit button.
		static T Reserve<T>(GameObject parent, GameObject ui, string price, string credits, Func<T, UnityAction> money, Func<T, UnityAction> jem) where T : MonoBehaviour
		{
			// Both buttons sit under a "Reserve" child of the weapon group and share one component
			// that is added after they are built.
			GameObject item = Child(parent, "Reserve");
			T buy = null;
			Button(item, "Buy", () => money(buy)()).transform.GetChild(0).GetComponent<Text>().text = price;
			Button(item, "BuyJem", () => jem(buy)()).transform.GetChild(0).GetComponent<Text>().text = credits;
			buy = item.AddComponent<T>();
			Set(buy, "priceText", item.transform.Find("Buy/Text").GetComponent<Text>());
			Set(buy, "statusTextShop", Text(item, "Status", "0"));
			// The HUD label is found through the group's name: a parent named "Shotgun" reads
			// Weapon/Shotgun/Text, so the group name must match a HUD weapon button.
			Set(buy, "statusText", ui.transform.Find("Weapon/" + parent.name + "/Text").GetComponent<Text>());
			return buy;
		}

		static void Set(object target, string field, object value)
		{
			// GetField(string) finds only public fields; when the name is missing, the value is
			// dropped without an error.
			System.Reflection.FieldInfo f = target.GetType().GetField(field);
			if (f != null)
				f.SetValue(target, value);
		}

		// Placeholder prefabs: the player and its outfit rig, every enemy and item the waves instantiate, the bullets.
		static void BuildPrefabs(GameObject popup)
		{
			GameObject bullet = Resources.CreatePrefab("Ammo/Bullet");
			bullet.AddComponent<MeshRenderer>();
			Trigger(bullet);
			// Player bullets are trigger spheres on layer 2 that move at speed 20; the prefab
			// becomes the Weapon's networkAmmo.
			bullet.AddComponent<AmmoScript>().speed = 20;
			GameObject monsterBullet = Resources.CreatePrefab("Ammo/MonsterBullet");
			Trigger(monsterBullet);
			monsterBullet.AddComponent<MonsterAmmo>();
			BuildPlayer(popup, bullet);
			// The two arrays are parallel: entry i pairs a prefab name with its pickup type, so
			// they must keep the same order and length, or the types lookup goes out of range.
			var items = new[] { "Dollar", "HP1", "HP2", "HP3", "Water", "ShotgunAmmo", "AutomatAmmo", "Apple" };
			var types = new[] { PickupItems.Type.dollar, PickupItems.Type.hp1, PickupItems.Type.hp2, PickupItems.Type.hp3, PickupItems.Type.water, PickupItems.Type.shotgunAmmo, PickupItems.Type.automatAmmo, PickupItems.Type.apple };
			for (int i = 0; i < items.Length; i++)
			{
				GameObject item = Resources.CreatePrefab(items[i]);
				item.AddComponent<PhotonView>();
				Trigger(item);
				item.AddComponent<PickupItems>().type = types[i];
			}
			// Enemy1 to Enemy50 keep BuildEnemy's default stats unchanged.
			for (int n = 1; n <= 50; n++)
				BuildEnemy("Enemy" + n, popup, monsterBullet);
			// The variants take turns: one shoots, the next slows with its blows, the next casts the dark aura.
			for (int i = 0; i < Variants.Length; i++)
			{
				Enemy enemy = BuildEnemy(Variants[i], popup, monsterBullet);
				// With i % 3, Enemy5_1 (i = 0) gets dDistance 8, Enemy7_1 (i = 1) gets slowly, and
				// Enemy9_1 (i = 2) gets the aura with dDistance 6; the pattern repeats every three
				// names.
				enemy.dDistance = i % 3 == 0 ? 8 : i % 3 == 2 ? 6 : 0;
				enemy.slowly = i % 3 == 1;
				enemy.darkAura = i % 3 == 2;
			}
		}

		// A trigger collider that the mouse's ray passes through (layer Ignore Raycast).
		static SphereCollider Trigger(GameObject go)
		{
			go.layer = 2;
			SphereCollider collider = go.AddComponent<SphereCollider>();
			collider.isTrigger = true;
			return collider;
		}

		// The wave master's enemy names beyond EnemyN.
		static readonly string[] Variants = ("Enemy5_1 Enemy7_1 Enemy9_1 Enemy10_1 Enemy10_2 Enemy11_1 Enemy15_1 Enemy16_1 Enemy17_1 Enemy17_2 Enemy18_1 Enemy19_1 Enemy20_1 Enemy21_1 " +
			"Enemy22_1 Enemy24_1 Enemy25_1 Enemy26_1 Enemy27_1 Enemy29_1 Enemy29_2 Enemy30_1 Enemy32_1 Enemy32_2 Enemy33_1 Enemy33_2 Enemy34_1 Enemy36_1 Enemy37_1 " +
			"Enemy40_1 Enemy41_1 Enemy42_1 Enemy42_2 Enemy42_3 Enemy43_1 Enemy44_1 Enemy45_1 Enemy46_1 Enemy47_1 Enemy48_1 Enemy49_1 Enemy50_1 Enemy50_2 Enemy50_3 " +
			"Enemy50_4 Enemy50_5 Enemy50_6").Split(' ');

		/// <summary>
		/// Gives each enemy prefab its tag, layer, networking, NavMeshAgent and named children,
		/// plus one set of stats: 8 hp, melee within 1.5, damage 2 and money 10. It returns the
		/// Enemy so that the variant loop can change it.
		/// </summary>
		static Enemy BuildEnemy(string name, GameObject popup, GameObject monsterBullet)
		{
			GameObject go = Resources.CreatePrefab(name);
			go.tag = "Enemy";
			go.layer = 19;
			go.AddComponent<PhotonView>();
			ObjectDestroyerHandler body = go.AddComponent<Actor>().objectDestroyer;
			body.method = ObjectDestroyerHandler.DestroyMethod.Destroy;
			body.opt_c = 1;
			// The agent's speed of 3 equals the moveSpeed set below.
			go.AddComponent<NavMeshAgent>().speed = 3;
			go.AddComponent<AudioSource>();
			go.AddComponent<SphereCollider>();
			Child(go, "model").AddComponent<Animator>();
			Child(go, "t");
			Child(go, "trigger").AddComponent<CircleTarget>().enemyTrigger = true;
			Enemy enemy = go.AddComponent<Enemy>();
			// The chained assignment starts every enemy at full health, 8 of 8.
			enemy.hp = enemy.maxHp = 8;
			enemy.moveSpeed = 3;
			enemy.money = 10;
			enemy.mDistance = 1.5f;
			enemy.mDamage = enemy.dDamage = 2;
			enemy.mExecute = enemy.dExecute = 0.5f;
			enemy.mCooldown = 2;
			enemy.dCooldown = 3;
			enemy.distanceBullet = monsterBullet;
			enemy.bulletPoint = Child(go, "bulletPoint").transform;
			enemy.hud = Child(go, "HUD").transform;
			enemy.dmgFab = popup;
			// EnemyReady sets plyGameReady when the actor reports OnActorReady.
			go.AddComponent<EnemyReady>();
			return enemy;
		}

		/// <summary>
		/// The bone paths that Skin builds into every skin prefab.
		/// </summary>
		const string Hand = "Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand";
		const string Shoulder = "Reference/Hips/Spine/Spine1/Spine2/LeftShoulder";

		/// <summary>
		/// Builds the "Player" prefab: its components, its HUD children, the Weapon stats, an empty
		/// inventory, footstep clips and the Customization outfit set.
		/// </summary>
		static void BuildPlayer(GameObject popup, GameObject bullet)
		{
			GameObject go = Resources.CreatePrefab("Player");
			go.tag = "Player";
			go.AddComponent<PhotonView>();
			go.AddComponent<Actor>();
			go.AddComponent<PlayerTopDownNavController>();
			go.AddComponent<NavMeshAgent>();
			go.AddComponent<TopDownCamera>();
			// The mecanim control is added switched off.
			go.AddComponent<BasicMecanimControl>().enabled = false;
			go.AddComponent<AudioSource>();
			go.AddComponent<SphereCollider>();
			go.AddComponent<PhotonCharacter>();
			// The nick label's kill counter and ready marker both start hidden.
			Text nick = Path(go, "HUD/Canvas/Nick").AddComponent<Text>();
			Text(Path(go, "HUD/Canvas/Nick/kill"), "text").transform.parent.gameObject.SetActive(false);
			Child(nick.gameObject, "ready").SetActive(false);
			Child(Path(go, "HUD/Canvas"), "Slider").AddComponent<Slider>().gameObject.AddComponent<plyBlox>().gameObject.SetActive(false);
			foreach (string name in new[] { "SkillShield", "clear", "light" })
				Child(go, name).SetActive(false);
			Child(go, "center").AddComponent<AudioSource>();
			Child(go, "auraPosition");
			GamePlayer player = go.AddComponent<GamePlayer>();
			player.hud = go.transform.Find("HUD/Canvas");
			player.dmgFab = popup;
			Weapon weapon = go.AddComponent<Weapon>();
			// Each weapon's ammo equals its maximum, so it starts full; the pistol's 8 matches the
			// HUD's "8/∞".
			weapon.pistolDamage = 4;
			weapon.pistolReload = 2.5f;
			weapon.pistolDelay = 1f;
			weapon.pistolAmmo = weapon.pistolMaxAmmo = 8;
			weapon.shotgunDamage = 25;
			weapon.shotgunReload = 3.5f;
			weapon.shotgunDelay = 1.8f;
			weapon.shotgunAmmo = weapon.shotgunMaxAmmo = 6;
			weapon.automatDamage = 16;
			weapon.automatReload = 1.5f;
			weapon.automatDelay = 0.25f;
			weapon.automatAmmo = weapon.automatMaxAmmo = 25;
			weapon.networkAmmo = bullet;
			Inventory bag = go.AddComponent<Inventory>();
			bag.slot1 = bag.slot2 = bag.slot3 = bag.slot4 = bag.slot5 = "";
			Footsteps steps = go.AddComponent<Footsteps>();
			// The same named clip is used for the plain, summer and winter left steps, and another
			// for the right steps.
			steps.f1 = steps.summer1 = steps.winter1 = new AudioClip { name = "StepLeft" };
			steps.f2 = steps.summer2 = steps.winter2 = new AudioClip { name = "StepRight" };
			Customization outfit = go.AddComponent<Customization>();
			outfit.policeUniversal = Skin("policeUniversal");
			outfit.policeM1 = Skin("policeM1");
			outfit.policeM2 = Skin("policeM2");
			outfit.policeM3 = Skin("policeM3");
			outfit.pilotF1 = Skin("pilotF1");
			outfit.pilotF2 = Skin("pilotF2");
			outfit.policeF1 = Skin("policeF1");
			outfit.policeF2 = Skin("policeF2");
			// Only the pistol is active, because Gun's held flag is true only for it.
			outfit.pistol = Gun("Handgun", "pistolPoint", "muzzleFlashPREFAB", true);
			outfit.shotgun = Gun("Shotgun", "shotgunPoint", "ShotgunFlashPREFAB", false);
			outfit.automat = Gun("Automat", "automatPoint", "AutomatFlashPREFAB", false);
			outfit.guitar = Resources.CreatePrefab("Weapons/Guitar");
			outfit.guitar.SetActive(false);
			outfit.electricGuitar = Resources.CreatePrefab("Weapons/ElectricGuitar");
			outfit.electricGuitar.SetActive(false);
		}

		// A skin with the bones Customization hangs the weapons and guitars on.
		static GameObject Skin(string name)
		{
			// Loads the skin from "Skins/" + name and adds an Animator, then creates the Hand and
			// Shoulder bone paths.
			GameObject skin = Resources.CreatePrefab("Skins/" + name);
			skin.AddComponent<Animator>();
			Path(skin, Hand);
			Path(skin, Shoulder);
			return skin;
		}

		static GameObject Gun(string name, string point, string flash, bool held)
		{
			// Creates the gun's attach point and a hidden muzzle flash under pistoleMuzzle; the
			// gun is active only when held is true.
			GameObject gun = Resources.CreatePrefab("Weapons/" + name);
			Child(gun, point);
			Path(gun, "pistoleMuzzle/" + flash).SetActive(false);
			gun.SetActive(held);
			return gun;
		}
	}

	// The level graph's start: after a login (Photon connected) the networked game, in a room joined or created as the
	// menu's game panels did; else an offline room. The local player is spawned here once in the room, as the level's
	// spawn did.
	public class LevelStart : MonoBehaviour
	{
		void Awake()
		{
			// An empty Photon name is filled with the account's nick.
			if (PhotonNetwork.playerName == "")
				PhotonNetwork.playerName = AccountProvider.Data.NickName;
			// Needs the LevelEngine to exist already; BuildLevel adds it before PlayerSpawn.
			LevelEngine engine = FindObjectOfType<LevelEngine>();
			engine.isNetwork = PhotonNetwork.connected && !PhotonNetwork.offlineMode;
			// Already in a room spawns at once. Otherwise the join or create, networked or
			// offline, is followed by Photon's OnJoinedRoom callback, which spawns the player.
			if (PhotonNetwork.inRoom)
				OnJoinedRoom();
			else if (engine.isNetwork)
				PhotonNetwork.JoinOrCreateRoom("Level", null, null);
			else
			{
				PhotonNetwork.offlineMode = true;
				PhotonNetwork.CreateRoom("Level", null, null);
			}
		}

		void OnJoinedRoom()
		{
			// PlayerSpawn is never moved, so the player is instantiated at the origin with no
			// rotation.
			PhotonNetwork.Instantiate("Player", transform.position, transform.rotation, 0);
		}
	}

	// The level UI's skill confirm: releasing the mouse while a skill is aimed uses it.
	public class SkillConfirm : MonoBehaviour
	{
		void Update()
		{
			// The local player is looked up every frame, because it may not exist yet or may be
			// replaced.
			GameObject me = PhotonNetwork.player.TagObject as GameObject;
			GamePlayer player = me != null ? me.GetComponent<GamePlayer>() : null;
			// The release frame that Commands.Mouse produces is the frame GetMouseButtonUp sees;
			// with activeSkill 3, the message sent is "UseSkill3".
			if (Input.GetMouseButtonUp(0) && player != null && player.skillTargetingMode)
				player.SendMessage("UseSkill" + player.activeSkill);
		}
	}

	// The blood effect's particles removed their object once played; the placeholder does it here.
	public class BloodFade : MonoBehaviour
	{
		void Start()
		{
			// Destroyed one second after Start.
			Destroy(gameObject, 1f);
		}
	}

	// The enemy's graph set Enemy.plyGameReady once its actor was ready; the placeholder enemies do it here.
	public class EnemyReady : MonoBehaviour
	{
		void OnActorReady()
		{
			// Runs when the actor sends OnActorReady, marking the sibling Enemy as ready.
			GetComponent<Enemy>().plyGameReady = true;
		}
	}
}
