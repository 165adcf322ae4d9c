// The menu and the account, played through the host's menu scene against the game server stand-in.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own temporary directory,
	/// server, port and URL variable, and Dispose removes them again. Tests here also clear that
	/// variable to make the server unreachable, which is why Dispose resets it whatever a test left
	/// behind.
	/// </summary>
	public class MenuTests : IDisposable
	{
		/// <summary>
		/// Holds the server's accounts.json for this instance only; Dispose deletes it with
		/// everything inside.
		/// </summary>
		readonly string dir = Directory.CreateTempSubdirectory("menu").FullName;
		readonly GameServer server;

		public MenuTests()
		{
			// Binding port 0 lets the operating system choose a free loopback port. The listener
			// is read for that number and stopped at once so the server can bind the same port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			// The accounts file sits in this instance's own directory, so no test sees another
			// test's accounts.
			server = GameServer.Start(port, Path.Combine(dir, "accounts.json"));
			// The game reaches the server through this URL. Tests that set it to null make later
			// requests find no server, and they restore the saved value to bring the server back.
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
		}

		public void Dispose()
		{
			// Stopping the server first means it is done with accounts.json before the directory
			// holding it is deleted. Clearing the URL keeps a stale port out of the next test,
			// whose constructor sets its own.
			server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			Directory.Delete(dir, true);
		}

		static string Show(string path) { return Play.Do("show " + path); }
		/// <summary>
		/// Unity's GameObject.Find returns only active objects, so this is false both for a hidden
		/// panel and for a path that does not exist.
		/// </summary>
		static bool Active(string path) { return GameObject.Find(path) != null; }
		/// <summary>
		/// Fails with this message when Engine.RunUntil returns false instead of seeing the
		/// condition come true.
		/// </summary>
		static void Until(Func<bool> done) { Assert.True(Engine.RunUntil(done), "no answer in time"); }

		// Fills the open registration panel and sends it; returns the informer's answer.
		static string Register(string login, string mail)
		{
			// Both password fields get "pw" so they match. A test that wants a mismatch retypes
			// the repeat field afterwards.
			Play.Do("type UI/RegistrationPanel/InputLogin " + login, "type UI/RegistrationPanel/InputPassword pw", "type UI/RegistrationPanel/InputRepeatPassword pw",
				"type UI/RegistrationPanel/InputEmail " + mail, "click UI/RegistrationPanel/Register");
			// The informer's button appears with any answer, success or refusal, so the text read
			// next is the final one.
			Until(() => Active("UI/RegistrationPanel/Informer/Button"));
			return Show("UI/RegistrationPanel/Informer/Text");
		}

		// An account on the server, logged in from the menu up to the lobby.
		GameServer.Account LogIn(int credit)
		{
			// The account is put into the server's data before the menu starts, so the login
			// request finds it. Its skin policeF1 differs from the policeUniversal a new account
			// gets, which lets tests tell the account's model from the default one.
			GameServer.Account account = new GameServer.Account { login = "bob", password = "pw", skin = "policeF1", credit = credit, refCode = "BO1234567", invCode = "AM7654321" };
			server.Data.accounts.Add(account);
			Play.Start("menu");
			Play.Do("type UI/AuthorizationPanel/InputLogin bob", "type UI/AuthorizationPanel/InputPassword pw", "click UI/AuthorizationPanel/Login");
			// Reaching the network menu is the sign the login went through, so the wait is for
			// that and not for a fixed time.
			Until(() => Active("UI/NetworkMenu"));
			return account;
		}

		[Fact]
		public void RegisterThenLogIn()
		{
			Play.Start("menu");
			// Register only fills and submits the registration panel, so the panel is opened here
			// first.
			Play.Do("click UI/AuthorizationPanel/Registration");
			Assert.Equal("Registration completed successfully!", Register("bob", "bob@mail"));
			Play.Do("click UI/RegistrationPanel/Informer/Button");
			Assert.Equal("bob@mail", server.Data.accounts[0].eMail);
			Assert.Equal("bob", Show("UI/AuthorizationPanel/InputLogin"));
			// No password is typed before this click. The login succeeds only because the password
			// given at registration is still in the form, which a.Password confirms below.
			Play.Do("click UI/AuthorizationPanel/Login");
			Until(() => Active("UI/NetworkMenu"));
			Assert.True(PhotonNetwork.insideLobby);
			Assert.Contains("<b>bob</b>", Show("UI/NetworkMenu/PlayerName"));
			Assert.False(Active("UI/AuthorizationPanel") || Active("UI/MainMenu") || Active("UI/Preloader"));
			AccountProvider a = AccountProvider.Data;
			// A freshly registered account starts with no credit, the policeUniversal skin, yellow
			// bullets and a white nick.
			Assert.Equal(("bob", "pw", 0, "policeUniversal", "yellow", "white"), (a.NickName, a.Password, a.credit, a.Skin, a.BulletColor, a.NickColor));
			Assert.Equal(server.Data.accounts[0].refCode, a.myRefCode);
			// The server makes the referral code and the client keeps the same one; it must be BO
			// followed by seven digits.
			Assert.Matches("^BO[0-9]{7}$", a.myRefCode);
		}

		[Fact]
		public void LogInRefusesEmptyFieldAndWrongPassword()
		{
			server.Data.accounts.Add(new GameServer.Account { login = "bob", password = "pw" });
			Play.Start("menu");
			// With the password empty, a second passes without any informer and nothing is saved
			// under the Login key, so the empty field is refused without any server answer being
			// shown.
			Play.Do("type UI/AuthorizationPanel/InputLogin bob", "click UI/AuthorizationPanel/Login", "wait 1");
			Assert.False(Active("UI/Informer"));
			Assert.Equal("", PlayerPrefs.GetString("Login"));
			Play.Do("type UI/AuthorizationPanel/InputPassword nope", "click UI/AuthorizationPanel/Login");
			Until(() => Active("UI/Informer/Button_Closed"));
			Assert.Equal("Wrong login or password", Show("UI/Informer/Text"));
			Assert.True(GameObject.Find("_ENGINE_/Warning").GetComponent<AudioSource>().isPlaying);
			// A refused login leaves no preloader up and starts no Photon connection.
			Assert.False(Active("UI/Preloader") || PhotonNetwork.connected);
		}

		[Fact]
		public void LogInWithServerDownCanBeClosed()
		{
			Play.Start("menu");
			// The URL is cleared only after Start, so the scene loads with the server reachable
			// and the login request is the first to find none.
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			Play.Do("type UI/AuthorizationPanel/InputLogin bob", "type UI/AuthorizationPanel/InputPassword pw", "click UI/AuthorizationPanel/Login");
			// The informer with a close button is the way out; the preloader and stop panel must
			// be gone so the menu is usable again.
			Until(() => Active("UI/Informer/Button_Closed"));
			Assert.False(Active("UI/Preloader") || Active("UI/MainMenuStopPanel"));
		}

		[Fact]
		public void RegistrationRefusesTakenEmailAndUnmatchedPasswords()
		{
			Play.Start("menu");
			Play.Do("click UI/AuthorizationPanel/Registration");
			Register("bob", "bob@mail");
			// The second registration uses a new login but bob's e-mail. The server refuses it and
			// adds no account.
			Assert.Equal("The entered E-MAIL is already registered", Register("amy", "bob@mail"));
			Assert.Single(server.Data.accounts);
			// The panel still holds amy's entries, and only the repeat field changes to "other",
			// so it no longer equals "pw".
			Play.Do("type UI/RegistrationPanel/InputRepeatPassword other", "click UI/RegistrationPanel/Register");
			// This is read at once with no Until, so the mismatch is reported without waiting for
			// the server.
			Assert.Equal("Passwords not matched", Show("UI/RegistrationPanel/Informer/Text"));
		}

		[Fact]
		public void RegistrationWithServerDownCanBeRetried()
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			Play.Start("menu");
			Play.Do("click UI/AuthorizationPanel/Registration");
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			// The answer to this attempt is not checked; it only has to fail and leave the form
			// usable for the retry.
			Register("bob", "bob@mail");
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
			Assert.Equal("Registration completed successfully!", Register("bob", "bob@mail"));
			// One account after two attempts shows the failed attempt stored nothing.
			Assert.Single(server.Data.accounts);
		}

		[Fact]
		public void LogOutThenLogInAgain()
		{
			LogIn(0);
			// CharPoint holds the character model; its first child is named after the skin prefab
			// plus Unity's "(Clone)" suffix.
			Transform model = GameObject.Find("CharPoint").transform;
			Assert.Equal("policeF1(Clone)", model.GetChild(0).name);
			Play.Do("click UI/NetworkMenu/Logout");
			Until(() => !PhotonNetwork.connected);
			Assert.True(Active("UI/MainMenu") && !Active("UI/NetworkMenu"));
			// After logout the model falls back to the default skin, read through the same
			// transform.
			Assert.Equal("policeUniversal(Clone)", model.GetChild(0).name);
			Assert.True(plyBloxKit.plyBloxGlobal.Instance.GetVariable("ReconectMode").boolValue);
			// Nothing is typed again: the second login reuses the credentials from the first.
			Play.Do("click UI/MainMenu/NetworkGame", "click UI/AuthorizationPanel/Login");
			Until(() => Active("UI/NetworkMenu") && PhotonNetwork.insideLobby);
		}

		/// <summary>
		/// The rows show that a server version of 1.0 counts as current and 2.0 as outdated. The
		/// file holds the version and an update link separated by "|".
		/// </summary>
		[Theory]
		[InlineData("1.0", false)]
		[InlineData("2.0", true)]
		public void VersionCheckShowsUpdateWindowOnMismatch(string serverVersion, bool outdated)
		{
			// Written before Start because the check begins as soon as the menu loads, as the
			// "Check..." text read straight after shows.
			File.WriteAllText(server.VersionPath, serverVersion + "|http://game-server.example/update.html");
			Play.Start("menu");
			Assert.Equal("Check...", Show("UI/CheckVersionWindow/CheckButton/Text"));
			Until(() => !Active("UI/CheckVersionWindow"));
			// When outdated, both the update window and the version error window appear; when
			// current, neither does.
			Assert.Equal(outdated, Active("UI/UpdateWindow"));
			Assert.Equal(outdated, Active("UI/VersionErrorWindow"));
		}

		[Fact]
		public void VersionCheckOffersRetryWhenServerIsDown()
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			Play.Start("menu");
			// A failed check puts the button text back to "Check version", the state from which
			// the player can retry.
			Until(() => Show("UI/CheckVersionWindow/CheckButton/Text") == "Check version");
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
			Play.Do("click UI/CheckVersionWindow/CheckButton");
			// Clicking starts a new check at once: the text is back to "Check..." before the
			// engine has run.
			Assert.Equal("Check...", Show("UI/CheckVersionWindow/CheckButton/Text"));
			Until(() => !Active("UI/CheckVersionWindow"));
			Assert.False(Active("UI/UpdateWindow"));
		}

		[Fact]
		public void VersionCheckOffersRetryWhenVersionFileHasNoSeparator()
		{
			// A version with no "|" and no link is handled like a failed check: the button returns
			// to "Check version" and stays clickable.
			File.WriteAllText(server.VersionPath, "1.0");
			Play.Start("menu");
			Until(() => Show("UI/CheckVersionWindow/CheckButton/Text") == "Check version");
			Assert.True(GameObject.Find("UI/CheckVersionWindow/CheckButton").GetComponent<Button>().interactable);
			Assert.False(Active("UI/UpdateWindow"));
		}

		[Fact]
		public void SkinPreviewAndColoursForCredit()
		{
			GameServer.Account account = LogIn(200);
			Play.Do("click UI/NetworkMenu/Customization", "click UI/CustomizationPanel/Skins/policeM2");
			Transform point = GameObject.Find("CharPoint").transform;
			// A single child means the previous model was replaced and not stacked.
			Assert.Equal(1, point.childCount);
			Assert.Equal("policeM2(Clone)", point.GetChild(0).name);
			Assert.NotNull(point.GetChild(0).GetComponent<Animator>().runtimeAnimatorController);
			// The green nick costs 150 here: the shown credit drops from 200 to 50 at once, while
			// the loading panel waits for the server.
			Play.Do("click UI/CustomizationPanel/NickColor/Green/Buy");
			Text credit = GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().credit;
			Assert.True(credit.text == "50" && Active("UI/LoadingBDPanel"));
			Until(() => !Active("UI/LoadingBDPanel"));
			// Once the server answers, the colour becomes selectable, its Buy button is hidden,
			// and the server account holds the new credit with GreenNick among its purchases.
			Assert.True(GameObject.Find("UI/CustomizationPanel/NickColor/Green").GetComponent<Button>().interactable);
			Assert.False(Active("UI/CustomizationPanel/NickColor/Green/Buy"));
			Assert.Equal(50, account.credit);
			Assert.Contains("GreenNick", account.bought);
			// With 50 left, the red bullet purchase is refused. After a second no loading panel
			// has appeared, the shown and stored credit both stay 50, and the colour stays locked.
			Play.Do("click UI/CustomizationPanel/BulletColor/Red/Buy", "wait 1");
			Assert.Equal("50", credit.text);
			Assert.False(Active("UI/LoadingBDPanel") || GameObject.Find("UI/CustomizationPanel/BulletColor/Red").GetComponent<Button>().interactable);
			Assert.Equal(50, account.credit);
		}

		[Fact]
		public void LeaderBoardShowsSavedKills()
		{
			server.Data.leaderboard.Add(new GameServer.Score { nick = "amy", kills = 10 });
			LogIn(0);
			AccountProvider.Data.SetKillToLeaderboard(42);
			// Waiting for a second entry makes sure bob's 42 is stored before the board is opened.
			Until(() => server.Data.leaderboard.Count == 2);
			Play.Do("click UI/SingleGamePanel/LeaderBoard");
			Until(() => !Active("UI/LeaderBoard/Loading"));
			// Each show prints on its own line, so the newlines become spaces; bob's 42 is listed
			// above amy's 10.
			Assert.Equal("bob 42 amy 10", Play.Do("show UI/LeaderBoard/List/Row1/Nick", "show UI/LeaderBoard/List/Row1/Kills", "show UI/LeaderBoard/List/Row2/Nick", "show UI/LeaderBoard/List/Row2/Kills").Replace(Environment.NewLine, " "));
			Assert.False(Active("UI/LeaderBoard/List/Row3"));
			Play.Do("click UI/LeaderBoard/Close");
			// Closing returns to the single-game panel with no stop panel left over.
			Assert.True(Active("UI/SingleGamePanel") && !Active("UI/LeaderBoard") && !Active("UI/MainMenuStopPanel"));
		}

		[Fact]
		public void AccountUploadsReachTheServer()
		{
			GameServer.Account acc = LogIn(200);
			AccountProvider a = AccountProvider.Data;
			// 200 minus 30 would be 170. The expected 270 means the calls after it together add
			// 100, and the client's own credit must agree with the server's.
			a.MinusCredit(30);
			a.SetStatisticsGame("random");
			a.SetGameTime("total", 100);
			a.SetGameTime("max", 50);
			a.SetKillCount(7);
			a.SetVictory();
			a.SetDeath();
			a.SetReferralReward();
			// Comparing every field in one tuple waits until all uploads have arrived, in whatever
			// order they land.
			Until(() => (acc.credit, acc.randomGame, acc.totalTime, acc.maxTime, acc.totalKill, acc.victory, acc.totalDeath, acc.refRewarded) == (270, 1, 100, 50, 7, 1, 1, true));
			Assert.Equal(270, a.credit);
		}

		// From the menu into the level: the logged-in player's game is the networked one, and its wave reaches the account.
		[Fact]
		public void ALoggedInPlayersWaveIsUploadedToTheAccount()
		{
			GameServer.Account acc = LogIn(0);
			Play.Do("scene level", "wait 0.5");
			LevelEngine level = UnityEngine.Object.FindObjectOfType<LevelEngine>();
			// A logged-in player's level runs networked: in a Photon room, not in offline mode.
			Assert.True(level.isNetwork && PhotonNetwork.inRoom && !PhotonNetwork.offlineMode);
			// The name is quoted because it contains spaces; the player object carries the login
			// and the MasterClient tag.
			Assert.Equal("active", Show("\"[Player] bob (MasterClient)\""));
			level.wave1 = 1;
			// A wave shorter than five seconds is not counted.
			Play.Do("click _UI_/ButtonReady", "wait 4", "mouse Enemy1(Clone)", "wait 1.1", "mouse Enemy1(Clone)");
			Until(() => level.kill == 1 && acc.totalKill == 1 && acc.totalTime > 0);
			// With a single wave uploaded, the total time and the longest time are equal.
			Assert.Equal(acc.totalTime, acc.maxTime);
		}

		[Fact]
		public void SettingsTogglesSwitchMusicSoundAndVibration()
		{
			Play.Start("menu");
			Play.Do("click UI/Settings/MusicToggle", "click UI/Settings/SoundToggle", "click UI/Settings/VibraToggle");
			Assert.Equal("Off Off Off", Play.Do("show UI/Settings/MusicToggle/Text", "show UI/Settings/SoundToggle/Text", "show UI/Settings/VibraToggle/Text").Replace(Environment.NewLine, " "));
			// Music off sets its volume to 0, and sound off does the same for the warning sound.
			Assert.Equal(0f, GameObject.Find("_ENGINE_/Music").GetComponent<AudioSource>().volume);
			Assert.Equal(0f, GameObject.Find("_ENGINE_/Warning").GetComponent<AudioSource>().volume);
			// With vibration off, a vibration call leaves Vibration.count unchanged.
			int count = Vibration.count;
			vibra.Plugin.Vibraton();
			Assert.Equal(count, Vibration.count);
			// A second click on the music toggle brings its volume back to 1.
			Play.Do("click UI/Settings/MusicToggle");
			Assert.Equal(1f, GameObject.Find("_ENGINE_/Music").GetComponent<AudioSource>().volume);
		}
	}
}
