// The main menu scene: account, profile, customization, leaderboard and settings.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the menu: one-time globals, the engine with audio and menu logic, then the panels
		/// for settings, login, registration, profile, customization, leaderboard and version
		/// check.
		/// </summary>
		static void BuildMenu()
		{
			plyBloxKit.plyBloxGlobal global = plyBloxKit.plyBloxGlobal.Instance;
			if (!global.VariableDefined("GameVersion"))
			{
				// The three globals are set only while GameVersion is undefined, so returning to
				// the menu keeps the values already set.
				global.SetVarValue("GameVersion", "1.0");
				global.SetVarValue("Single", false);
				global.SetVarValue("ReconectMode", false);
			}
			// The account singleton is kept across scenes (DontDestroyOnLoad), so it is made once.
			if (AccountProvider._instance == null)
				new GameObject("AccountProvider").AddComponent<AccountProvider>();
			GameObject engine = new GameObject("_ENGINE_");
			LanguageEngine language = engine.AddComponent<LanguageEngine>();
			MixLevels mix = engine.AddComponent<MixLevels>();
			// Both mixer holders get new AudioMixer objects.
			mix.masterMixer = new AudioMixer();
			LayerLevels layers = engine.AddComponent<LayerLevels>();
			layers.layersMixer = new AudioMixer();
			engine.AddComponent<vibra>();
			engine.AddComponent<SoundEngine>();
			MenuRoomSetting menu = engine.AddComponent<MenuRoomSetting>();
			LoginBD login = engine.AddComponent<LoginBD>();
			MainMenuCustomization look = engine.AddComponent<MainMenuCustomization>();
			CheckGameVersion version = engine.AddComponent<CheckGameVersion>();
			menu.snd_warning = Sound(engine, "Warning", VolumeSetting.Type.Sound);
			menu.snd_succesfully = Sound(engine, "Successfully", VolumeSetting.Type.Sound);
			// Each sound source gets a VolumeSetting of its type; only the music starts playing.
			Sound(engine, "Music", VolumeSetting.Type.Music).Play();

			GameObject ui = Canvas("UI");
			GameObject main = login.mainMenu = Child(ui, "MainMenu");
			Label(main, "Title", "Main menu", "Главное меню");
			Label(main, "Play", "Play", "Играть");
			GameObject settings = Child(ui, "Settings");
			Label(settings, "Title", "Settings", "Настройки");
			Button(settings, "English", () => language.setGameLanguage("English"));
			Button(settings, "Russian", () => language.setGameLanguage("Russian"));
			Slider(settings, "Music", mix.SetMusicLvl);
			Slider(settings, "Layer1", layers.Setl1Lvl);
			Slider(settings, "Layer2", layers.Setl2Lvl);
			Slider(settings, "Layer3", layers.Setl3Lvl);
			Settings toggles = settings.AddComponent<Settings>();
			toggles.langTextOnButton = Text(settings, "Language");
			// Switch returns each toggle's label Text, which Settings receives; every toggle
			// starts on.
			toggles.vibraText = Switch(settings, "VibraToggle", toggles.SetVibra);
			toggles.musicText = Switch(settings, "MusicToggle", toggles.SetMusic);
			toggles.soundText = Switch(settings, "SoundToggle", toggles.SetSound);

			// Logging in: LoginBD reads the two fields; its informer has a Text and a Button_Closed.
			GameObject auth = login.loginPanel = Child(ui, "AuthorizationPanel");
			// LoginBD reads these two fields when Login calls LoginInBD.
			login.LoginInput = Field(auth, "InputLogin");
			login.PassInput = Field(auth, "InputPassword");
			Button(auth, "Login", login.LoginInBD);
			login.informer = Informer(ui, "Button_Closed");
			// The chained assignment makes the login preloader and the customization LoaderPanel
			// the same object, hidden until used.
			login.preLoader = look.LoaderPanel = Child(ui, "Preloader");
			LoadingHelp help = Text(login.preLoader, "Tip").gameObject.AddComponent<LoadingHelp>();
			help.engHelp = new[] { "Colours for your nick and bullets are sold in the profile." };
			help.rusHelp = new[] { "Цвета ника и пуль продаются в профиле." };
			login.preLoader.SetActive(false);
			Button(main, "NetworkGame", () => auth.SetActive(true));

			// Registering: Registration sits on its panel (it hides the panel on Continue).
			GameObject reg = Child(ui, "RegistrationPanel");
			// The panel is deactivated before Registration is added, so that component's Awake
			// waits until the panel is first shown.
			reg.SetActive(false);
			Registration form = reg.AddComponent<Registration>();
			form.login = Field(reg, "InputLogin");
			form.password = Field(reg, "InputPassword");
			form.repeatPassword = Field(reg, "InputRepeatPassword");
			form.email = Field(reg, "InputEmail");
			form.inviteCode = Field(reg, "InputInviteCode");
			form.language = Child(reg, "Language").transform;
			Text(form.language.gameObject, "Text");
			form.allowInform = Child(reg, "AllowInform").AddComponent<Toggle>();
			form.informer = Informer(reg, "Button");
			Button(reg, "Register", form.RegistrationInBD);
			// Back and Registration swap the two panels, so only one of them is shown at a time.
			Button(reg, "Back", () => { reg.SetActive(false); auth.SetActive(true); });
			Button(auth, "Registration", () => { auth.SetActive(false); reg.SetActive(true); });

			// After login: the network menu, the profile and the customization panel.
			menu.mainMenuStopPanel = Panel(ui, "MainMenuStopPanel");
			menu.loadingBDpanel = Panel(ui, "LoadingBDPanel");
			menu.randomGamePanel = Panel(ui, "RandomGamePanel");
			menu.createRoomPanel = Panel(ui, "CreateRoomPanel");
			menu.findRoomPanel = Panel(ui, "FindRoomPanel");
			GameObject profile = menu.profilePanel = Child(ui, "ProfilePanel");
			menu.credit = Text(profile, "Credit");
			menu.profileToggleInform = Child(profile, "InformNews").AddComponent<Toggle>();
			Button(profile, "Close", () => profile.SetActive(false));
			profile.SetActive(false);
			GameObject custom = Child(ui, "CustomizationPanel");
			look.charPoint = new GameObject("CharPoint").transform;
			look.controller = new RuntimeAnimatorController();
			// Skin (LevelScene.cs): the blank skin prefabs the level's Customization uses too.
			look.policeUniversal = Skin("policeUniversal");
			look.policeM1 = Skin("policeM1");
			look.policeM2 = Skin("policeM2");
			look.policeM3 = Skin("policeM3");
			look.pilotF1 = Skin("pilotF1");
			look.pilotF2 = Skin("pilotF2");
			look.policeF1 = Skin("policeF1");
			look.policeF2 = Skin("policeF2");
			GameObject skins = Child(custom, "Skins");
			// Only five of the eight skins get a button; foreach gives each lambda its own skin
			// name.
			foreach (string skin in new[] { "policeUniversal", "policeM1", "policeM2", "policeF1", "policeF2" })
				Button(skins, skin, () => look.SetModel(skin));
			GameObject nick = Child(custom, "NickColor"), bullet = Child(custom, "BulletColor");
			// Each colour's inner Buy button calls BuyColor with a key such as "greenNick", and
			// the returned locked button is kept for the customization.
			look.greenNickButton = Colour(nick, "Green", () => look.BuyColor("greenNick"));
			look.redNickButton = Colour(nick, "Red", () => look.BuyColor("redNick"));
			look.cyanNickButton = Colour(nick, "Cyan", () => look.BuyColor("cyanNick"));
			look.yellowNickButton = Colour(nick, "Yellow", () => look.BuyColor("yellowNick"));
			look.greenBulletButton = Colour(bullet, "Green", () => look.BuyColor("greenBullet"));
			look.redBulletButton = Colour(bullet, "Red", () => look.BuyColor("redBullet"));
			look.cyanBulletButton = Colour(bullet, "Cyan", () => look.BuyColor("cyanBullet"));
			look.whiteBulletButton = Colour(bullet, "White", () => look.BuyColor("whiteBullet"));
			Button(custom, "Close", () => custom.SetActive(false));
			custom.SetActive(false);
			GameObject net = login.networkMenu = Child(ui, "NetworkMenu");
			login.playerName = Text(net, "PlayerName");
			Button(net, "Profile", () => profile.SetActive(true));
			Button(net, "Customization", () => custom.SetActive(true));
			Button(net, "Logout", login.DisconnectFromBD);
			net.SetActive(false);

			// The leaderboard: ten rows of place, nick and kills.
			GameObject single = menu.singleGamePanel = Child(ui, "SingleGamePanel");
			GameObject board = Child(ui, "LeaderBoard");
			board.SetActive(false);
			LeaderBoard leaders = board.AddComponent<LeaderBoard>();
			leaders.loadingPanel = Child(board, "Loading");
			leaders.list = Child(board, "List").transform;
			// Ten hidden rows, each with Place prefilled as 1 to 10 and empty Nick and Kills.
			for (int i = 1; i <= 10; i++)
			{
				GameObject row = Child(leaders.list.gameObject, "Row" + i);
				Text(row, "Place", "" + i);
				Text(row, "Nick");
				Text(row, "Kills");
				row.SetActive(false);
			}
			Button(board, "Close", leaders.CloseLeaderBoard);
			// Opening the leaderboard shows the stop panel and hides the single game panel.
			Button(single, "LeaderBoard", () => { menu.mainMenuStopPanel.SetActive(true); single.SetActive(false); board.SetActive(true); });

			// The version check (version empty, as Unity loads an unset string): the button's label is child 1.
			version.version = "";
			version.checkVersionWindow = Child(ui, "CheckVersionWindow");
			GameObject check = Child(version.checkVersionWindow, "CheckButton");
			Child(check, "Icon");
			Text(check, "Text");
			// The Button is added after the Icon and Text children, and CheckGameVers runs on
			// click.
			version.checkButton = check.AddComponent<Button>();
			version.checkButton.onClick.AddListener(version.CheckGameVers);
			version.updateWindow = Panel(ui, "UpdateWindow");
			Label(version.updateWindow, "Text", "A new version of the game is out.", "Вышла новая версия игры.");
			Button(version.updateWindow, "Update", version.UpdateGame);
			version.versionErrorWindow = Panel(ui, "VersionErrorWindow");
			Label(version.versionErrorWindow, "Text", "This version is out of date.", "Эта версия устарела.");
		}

		/// <summary>
		/// A child that starts hidden; the informers and windows are built on it.
		/// </summary>
		static GameObject Panel(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.SetActive(false);
			return go;
		}

		// An audio source whose volume follows the Music or Sound setting.
		static AudioSource Sound(GameObject parent, string name, VolumeSetting.Type type)
		{
			// The VolumeSetting sits on the same child as the source it controls.
			GameObject go = Child(parent, name);
			AudioSource source = go.AddComponent<AudioSource>();
			go.AddComponent<VolumeSetting>().type = type;
			return source;
		}

		static InputField Field(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<InputField>();
		}

		// A message box: a Text and a button that closes it.
		static GameObject Informer(GameObject parent, string button)
		{
			// The informer starts hidden, and its button hides it again.
			GameObject informer = Panel(parent, "Informer");
			Text(informer, "Text");
			Button(informer, button, () => informer.SetActive(false));
			return informer;
		}

		// A settings toggle (on) with its On/Off label.
		static Text Switch(GameObject parent, string name, UnityAction<bool> onChange)
		{
			GameObject go = Child(parent, name);
			Toggle toggle = go.AddComponent<Toggle>();
			// isOn is set before the listener is added, so setting the start value does not call
			// onChange.
			toggle.isOn = true;
			toggle.onValueChanged.AddListener(onChange);
			return Text(go, "Text");
		}

		// A colour button, locked until bought; child 0 is its Buy button.
		static Button Colour(GameObject parent, string name, UnityAction buy)
		{
			// The Buy child is made first, so it is child 0; the colour's own Button is added
			// after it, non-interactable.
			GameObject go = Child(parent, name);
			Button(go, "Buy", buy);
			Button button = go.AddComponent<Button>();
			button.interactable = false;
			return button;
		}
	}
}
