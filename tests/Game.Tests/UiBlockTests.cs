// Photon UI panels, dictionary/general blocks, uGUI screens, DiaQ dialogue and quests, event handlers; scenes and graphs set up in code.
using System.Collections.Generic;
using plyBloxKit;
using plyGame;
using PhotonBlox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.CharacterTests;
using static Game.Tests.Values;

namespace Game.Tests
{
	/// <summary>
	/// Most tests call Reset and build their objects inside Play.Load or Engine.Load. The events'
	/// M() blocks write to Mark.log, which the tests compare with the exact list and order
	/// expected.
	/// </summary>
	public class UiBlockTests
	{
		static Skill MakeSkill(string name, string shortName, float cooldown)
		{
			// A runtime Skill asset whose name and screen name are the same. The action bar names
			// a slot after this name, for example "0. Skill [Fireball]". The cooldown is in
			// seconds and shows as the slot's cooldown text.
			Skill s = ScriptableObject.CreateInstance<Skill>();
			s.name = s.def.screenName = name;
			s.def.shortName = shortName;
			s.cooldownTimeout = cooldown;
			return s;
		}

		[Fact]
		public void ActionBarBuffsAndFrameFollowTheCurrentCharacter()
		{
			Reset();
			ActionBar bar = null;
			Buff buffs = null;
			CharacterFrame frame = null;
			Play.Load(() =>
			{
				GameObject hero = Prefab<PlayerBaseController, PhotonCharacter>("Hero");
				// Fireball has a 2-second cooldown. Haste has short name "Buff" and a 3-second
				// cooldown, and once executed it shows as a BuffItem.
				hero.GetComponent<Actor>().knownSkills.AddRange(new[] { MakeSkill("Fireball", "", 2), MakeSkill("Haste", "Buff", 3) });
				GameObject slot = Resources.CreatePrefab("Slot");
				ActionSlot s = slot.AddComponent<ActionSlot>();
				s.icon = Add<Image>(slot, "Icon");
				s.cooldownText = Add<Text>(slot, "Cooldown");
				GameObject ui = new GameObject("UI");
				bar = Add<ActionBar>(ui, "Bar");
				bar.slotPrefab = slot;
				bar.root = Add<Transform>(ui, "Bar/Slots");
				GameObject icon = Resources.CreatePrefab("BuffIcon");
				icon.AddComponent<BuffItem>().cooldown = Add<Image>(icon, "Fill");
				buffs = Add<Buff>(ui, "Buffs");
				buffs.itemPrefab = icon;
				buffs.root = bar.root.parent;
				frame = Add<CharacterFrame>(ui, "Frame");
				frame.nameText = Add<Text>(ui, "Frame/Name");
				frame.attributes.Add(new CharacterAttribute { name = "HP", text = Add<Text>(ui, "Frame/HP"), slider = Add<Slider>(ui, "Frame/Bar"), useTween = false });
			});
			JoinRoom();
			PhotonNetwork.playerName = "Ann";
			GameObject p = PhotonNetwork.Instantiate("Hero", Vector3.zero, Quaternion.identity, 0);
			Engine.Step();
			// The bar builds six slots for two known skills. The first carries the skill's name,
			// and the second is the plain slot "1. Slot".
			Assert.Equal(6, bar.root.childCount);
			Assert.Equal(new[] { "0. Skill [Fireball]", "1. Slot" }, new[] { bar.root.GetChild(0).name, bar.root.GetChild(1).name });
			// The frame shows the player name set before Instantiate and HP as current/max, 10 /
			// 10.
			Assert.Equal(new[] { "Ann", "10 / 10" }, new[] { frame.nameText.text, frame.attributes[0].text.text });
			Button b = bar.root.GetChild(0).GetComponent<Button>();
			// Clicking starts Fireball's 2-second cooldown. After 0.1 seconds the button is
			// disabled and shows "2". Two more seconds re-enable it.
			Click(b.gameObject);
			Engine.Run(0.1f);
			Assert.False(b.interactable);
			Assert.Equal("2", b.GetComponent<ActionSlot>().cooldownText.text);
			Engine.Run(2f);
			Assert.True(b.interactable);
			Actor a = p.GetComponent<Actor>();
			a.QueueSkillForExecution(a.knownSkills[1], false);
			// 1.5 of Haste's 3 seconds have passed, so the buff fill is about half. At 3.5 seconds
			// the item is hidden.
			Engine.Run(1.5f);
			BuffItem bi = buffs.root.GetComponentInChildren<BuffItem>();
			Assert.InRange(bi.cooldown.fillAmount, 0.4f, 0.6f);
			Engine.Run(2f);
			Assert.False(bi.gameObject.activeSelf);
			// Setting HP to 4 updates the frame at once: the text reads "4 / 10" and the slider is
			// 4 / 10 = 0.4.
			a.actorClass.HP.SetConsumableValue(4);
			Assert.Equal("4 / 10", frame.attributes[0].text.text);
			Assert.Equal(0.4f, frame.attributes[0].slider.value, 3);
		}

		[Fact]
		public void BagEquipsFromASlotAndTheSheetAndSaveMenuShowTheResult()
		{
			Item sword = EquipScene();
			// The Hand child carries the equip-slot tag, which the sheet's Hand button also
			// carries.
			Add<Transform>(Resources.Load<GameObject>("Hero"), "Hand").tag = "EquipSlot Hand";
			Item potion = Resources.CreatePrefab("Potion").AddComponent<Item>();
			// Three potions fit one stack of up to 5, so the bag shows two slots, with "3" on the
			// potion slot.
			potion.maxStack = 5;
			Bag bag = null;
			CharacterSheet sheet = null;
			GameMenu menu = null;
			Transform content = null, stats = null;
			Engine.Load(() =>
			{
				GameObject ui = new GameObject("UI");
				bag = Add<Bag>(ui, "Bag");
				bag.panel = Add<Transform>(ui, "Bag/Panel").gameObject;
				Add<Text>(bag.panel, "Info Panel/UseButton/Text");
				Add<Text>(bag.panel, "Info Panel/Name");
				Add<Text>(bag.panel, "Info Panel/Description");
				Add<Transform>(bag.panel, "Info Panel/DropButton");
				content = Add<Transform>(bag.panel, "ScrollView/Viewport/Content");
				bag.slotPrefab = Resources.CreatePrefab("BagSlot");
				ActionSlot s = bag.slotPrefab.AddComponent<ActionSlot>();
				s.enabled = false;
				s.icon = Add<Image>(bag.slotPrefab, "Icon");
				s.bindText = Add<Text>(bag.slotPrefab, "Count");
				sheet = Add<CharacterSheet>(ui, "Sheet");
				sheet.panel = Add<Transform>(ui, "Sheet/Panel").gameObject;
				Add<Text>(sheet.panel, "Info Panel/Name");
				Add<Text>(sheet.panel, "Info Panel/Description");
				Add<Image>(sheet.panel, "EquipSlots/Hand/Icon");
				Add<Button>(sheet.panel, "EquipSlots/Hand").tag = "EquipSlot Hand";
				stats = Add<Transform>(sheet.panel, "Stats/ScrollView/Viewport/Content");
				sheet.attributePrefab = Resources.CreatePrefab("Stat");
				Add<Text>(sheet.attributePrefab, "Name");
				Add<Text>(sheet.attributePrefab, "Value");
				menu = Add<GameMenu>(ui, "Menu");
				menu.text = new[] { Add<Text>(ui, "Menu/Slot1") };
			});
			GameObject hero = PhotonNetwork.Instantiate("Hero", Vector3.zero, Quaternion.identity, 0);
			ItemBag items = hero.GetComponent<ItemBag>();
			items.AddItem(sword);
			items.AddItem(potion, 3);
			Engine.Step();
			bag.Show(true);
			sheet.Show(true);
			Assert.Equal(2, content.childCount);
			Assert.Equal("3", content.GetChild(1).GetComponent<ActionSlot>().bindText.text);
			// Clicking the first slot selects the sword: the info panel shows its name and the use
			// button reads Equip. UseFromBag then fills the sheet's Hand icon, and the second bag
			// slot's icon is hidden.
			Click(content.GetChild(0).gameObject);
			Assert.Equal(new[] { "Sword", "Equip" }, new[] { bag.panel.transform.Find("Info Panel/Name").GetComponent<Text>().text, bag.panel.transform.Find("Info Panel/UseButton/Text").GetComponent<Text>().text });
			bag.UseFromBag();
			Assert.True(sheet.panel.transform.Find("EquipSlots/Hand/Icon").gameObject.activeSelf);
			Assert.False(content.GetChild(1).GetComponent<ActionSlot>().icon.gameObject.activeSelf);
			Engine.Step();
			// After a frame, reshowing the sheet lists a stat row named hp whose value reads 15.
			sheet.Show(true);
			Assert.Equal(new[] { "HP", "15" }, new[] { stats.Find("hp/Name").GetComponent<Text>().text, stats.Find("hp/Value").GetComponent<Text>().text });
			Click(sheet.panel.transform.Find("EquipSlots/Hand").gameObject);
			Assert.Equal("Sword", sheet.panel.transform.Find("Info Panel/Name").GetComponent<Text>().text);
			// Removing the sword from the Hand slot puts it back in the bag, so two items are
			// listed again.
			sheet.RemoveItemFromEquipSlot(false);
			Assert.Equal(2, items.items.Count);
			// A slot with nothing in it shows no item and hides the buttons.
			bag.OnBagSlotButton(4);
			Assert.Equal("", bag.panel.transform.Find("Info Panel/Name").GetComponent<Text>().text);
			Assert.False(bag.panel.transform.Find("Info Panel/UseButton").gameObject.activeSelf);
			// The save menu's first slot reads "-Empty-" before any save. After SaveGame(0) it
			// shows the slot's date and time, which must not be empty.
			Assert.Equal("Save to Slot 1\n-Empty-", menu.text[0].text);
			menu.SaveGame(0);
			Assert.Equal("Save to Slot 1\n" + GameGlobal.GetSlotDateTime(0), menu.text[0].text);
			Assert.NotEqual("", GameGlobal.GetSlotDateTime(0));
		}

		// Messages written to the log while the action runs.
		static List<string> Logged(System.Action a)
		{
			// Only the condition text of each message is kept, not the stack trace or the log
			// type.
			List<string> log = new List<string>();
			Application.LogCallback f = (c, st, t) => log.Add(c);
			Application.logMessageReceived += f;
			try { a(); }
			finally { Application.logMessageReceived -= f; }
			return log;
		}

		[Fact]
		public void DictionaryBlocksFillADictionaryThatTheAnalyticsEventSends()
		{
			Reset();
			plyBlox bx = null;
			Play.Load(() => bx = Blox(new GameObject("Game"),
				Ev("Match", new FenleVik.DictionaryCreate { name = S("d") }, new FenleVik.DictionaryAdd { name = S("d"), key = S("kills"), value = I(3) }, new FenleVik.DictionaryAdd { name = S("d"), key = S("map"), value = S("Arena") },
					new FenleVik.DictionaryRemove { name = S("d"), key = S("map") }, new FenleVik.DictionaryAdd { name = S("d"), key = S("hasMap"), value = new FenleVik.DictionaryContains { name = S("d"), key = S("map") } },
					new FenleVik.DictionaryAdd { name = S("d"), key = S("count"), value = new FenleVik.DictionaryCount { name = S("d") } }, new FenleVik.AnalyticsCustomEvent { eventName = S("match"), dictionary = S("d") },
					new FenleVik.DictionaryRemove { name = S("d"), key = S("map") }, M()),
				Ev("Keep", new FenleVik.DictionaryCreate { name = S("L"), type = FenleVik.DictionaryCreate.Type.Local }, new FenleVik.DictionaryAdd { name = S("L"), key = S("k"), value = S("v"), type = FenleVik.DictionaryAdd.Type.Local }),
				Ev("Again", new FenleVik.DictionaryAdd { name = S("L"), key = S("k"), value = S("w"), type = FenleVik.DictionaryAdd.Type.Local },
					new FenleVik.DictionaryAdd { name = S("L"), key = S("has"), value = new FenleVik.DictionaryContains { name = S("L") }, type = FenleVik.DictionaryAdd.Type.Local }, new FenleVik.DictionaryRemove { name = S("L") }, M()),
				Ev("No key", new FenleVik.DictionaryAdd { name = S("L"), value = S("x"), type = FenleVik.DictionaryAdd.Type.Local }, M())));
			// count is taken after "map" was removed and before "count" itself is added, so it
			// counts kills and hasMap: 2. The logged dictionary keeps insertion order.
			Assert.Contains("Analytics.CustomEvent match {kills=3, hasMap=False, count=2}", Logged(() => bx.TriggerEvent("Match")));
			// Removing a key that is not there is an error that ends the event.
			Assert.Empty(Mark.log);
			bx.TriggerEvent("Keep");
			// The Local dictionary created in Keep belongs to this blox and is still there in the
			// later Again and No key events.
			Assert.Equal("v", ((Dictionary<string, object>)bx.GetLocalVarValue("L"))["k"]);
			// The same key again takes the new value; no key is in the dictionary, and removing or adding without one is an error.
			bx.TriggerEvent("Again");
			bx.TriggerEvent("No key");
			Assert.Equal(new Dictionary<string, object> { { "k", "w" }, { "has", false } }, (Dictionary<string, object>)bx.GetLocalVarValue("L"));
			Assert.Empty(Mark.log);
		}

		[Fact]
		public void GeneralBlocksReadTheAppSceneUiAndCameraState()
		{
			Reset();
			plyBlox bx = null;
			GameObject hidden = null;
			// The Arena scene is registered with build index 3. The loaded-level block then reads
			// 3.
			Play.Load(() => UnityEngine.SceneManagement.SceneManager.AddScene(3, "Arena", () =>
			{
				bx = Blox(new GameObject("Game"));
				new GameObject("Events").AddComponent<UnityEngine.EventSystems.EventSystem>().pointerOverGameObject = true;
				hidden = Add<Transform>(new GameObject("Closed"), "Inner").gameObject;
				hidden.transform.parent.gameObject.SetActive(false);
				Add<InputField>(bx.gameObject, "Name").text = "Ann";
				Add<InputField>(bx.gameObject, "Nick").text = "Bo";
				Add<Text>(bx.gameObject, "Title").text = "Arena";
				Add<Text>(bx.gameObject, "Score").text = "12";
			}));
			UnityEngine.SceneManagement.SceneManager.LoadScene("Arena");
			Engine.Step();
			Assert.Equal(3, Use(bx, new CustomBlox.LoadedLevel()).RunAndGetInt());
			plyBloxKit.GetMainCamera cam = Use(bx, new plyBloxKit.GetMainCamera());
			// With no camera in the scene, GetMainCamera returns Error. Once a MainCamera-tagged
			// camera exists, it returns Camera.main.
			Assert.Equal(BlockReturn.Error, cam.Run(BlockReturn.OK));
			Camera first = new GameObject("Cam") { tag = "MainCamera" }.AddComponent<Camera>();
			Assert.Same(Camera.main, cam.RunAndGetValue());
			// Not cached, the block follows the main camera when another takes over.
			first.enabled = false;
			Camera second = new GameObject("Cam2") { tag = "MainCamera" }.AddComponent<Camera>();
			Assert.Same(second, cam.RunAndGetValue());
			Assert.True(Use(bx, new CustomBlox.ApplicationIsPlaying()).RunAndGetBool());
			Assert.Equal("2 of 5", Use(bx, new CustomBlox.StringFormat { format = S("{0} of {1}"), value1 = I(2), value2 = I(5) }).RunAndGetString());
			FenleVik.IsMobile mobile = Use(bx, new FenleVik.IsMobile());
			Assert.False(mobile.RunAndGetBool());
			// IsMobile reads Application.platform each time it runs: false by default, true once
			// the platform is Android.
			Application.platform = RuntimePlatform.Android;
			Assert.True(mobile.RunAndGetBool());
			// The EventSystem's pointerOverGameObject was set to true during setup, so IsOverUI is
			// true.
			Assert.True(Use(bx, new FenleVik.IsOverUI()).RunAndGetBool());
			// Inner is itself active, but its parent is inactive, so IsActiveInHierarchy is false.
			Assert.False(Use(bx, new FenleVik.IsActiveInHierarchy { go = G(hidden) }).RunAndGetBool());
			FenleVik.Raycast ray = Use(bx, new FenleVik.Raycast { distance = F(50) });
			Assert.Null(ray.RunAndGetGameObject());
			GameObject ahead = new GameObject("Ahead"), behind = new GameObject("Behind");
			// Only the collider at z = 5 is hit and the one at z = −5 is not, so the ray points
			// along +z. Once the hit object is inactive, nothing is returned.
			ahead.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 5);
			behind.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, -5);
			Assert.Same(ahead, ray.RunAndGetGameObject());
			ahead.SetActive(false);
			Assert.Null(ray.RunAndGetGameObject());
			// No actors exist in this scene, so the linecast with the AllActors target finds
			// nothing.
			Assert.Null(Use(bx, new FenleVik.LinecastGameObject { end = V(Vector3.forward), targets = FenleVik.LinecastGameObject.Target.AllActors }).RunAndGetGameObject());
			Use(bx, new FenleVik.ChangeQualityLevel { level = I(1) }).Run(BlockReturn.OK);
			Assert.Equal(1, QualitySettings.GetQualityLevel());
			GameObject_Value field = G(bx.transform.Find("Name").gameObject);
			// ActivateInput focuses the named InputField.
			Use(bx, new CustomBlox.ActivateInput { target = field }).Run(BlockReturn.OK);
			Assert.True(field.value.GetComponent<InputField>().isFocused);
			CustomBlox.UIGUIGetInputValue input = Use(bx, new CustomBlox.UIGUIGetInputValue { target = field });
			Assert.Equal("Ann", input.RunAndGetString());
			// The target value is read on every run, so changing field.value points the same block
			// at the Nick field. UIGUIGetText below behaves the same way, and with no target at
			// all it returns Error.
			field.value = bx.transform.Find("Nick").gameObject;
			Assert.Equal("Bo", input.RunAndGetString());
			GameObject_Value label = G(bx.transform.Find("Title").gameObject);
			CustomBlox.UIGUIGetText text = Use(bx, new CustomBlox.UIGUIGetText { target = label });
			Assert.Equal("Arena", text.RunAndGetString());
			label.value = bx.transform.Find("Score").gameObject;
			Assert.Equal("12", text.RunAndGetString());
			Assert.Equal(BlockReturn.Error, Use(bx, new CustomBlox.UIGUIGetText()).Run(BlockReturn.OK));
		}

		[Fact]
		public void NpcsOnlyRaycastHitsTheNpcLayerThroughADefaultObject()
		{
			Reset();
			plyBlox bx = null;
			GameObject npc = null;
			Play.Load(() =>
			{
				Host.Scenes.Register();
				bx = Blox(new GameObject("Game"));
				new GameObject("Crate").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 3);
				// The crate on the default layer stands in front of the NPC at z 3, against z 6.
				// With NpcsOnly the ray goes past it and returns the object on layer 19.
				npc = new GameObject("Npc") { layer = 19 };
				npc.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 6);
			});
			Assert.Same(npc, Use(bx, new FenleVik.Raycast { distance = F(50), targets = FenleVik.Raycast.Target.NpcsOnly }).RunAndGetGameObject());
		}

		[Fact]
		public void ScreensShowUnderTheCanvasFadeOutWhenHiddenAndReportToTheBlox()
		{
			Reset();
			((System.Collections.IDictionary)typeof(FenleVik.Screen).GetField("activeScreens", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
			GameObject ui = null;
			plyBlox bx = null;
			Play.Load(() =>
			{
				bx = Blox(new GameObject("Game"), Ev(new FenleVik.ScreenEvents.OnShowScreen(), M("screenName", "param1")), Ev(new FenleVik.ScreenEvents.OnHideScreen(), M("screenName")), Ev(new FenleVik.ScreenEvents.OnHideAllScreens(), M()));
				FenleVik.ScreenAsset asset = ScriptableObject.CreateInstance<FenleVik.ScreenAsset>();
				foreach (string n in new[] { "Menu", "Shop" })
					asset.list.Add(new FenleVik.ScreenData { Name = n, Object = Resources.CreatePrefab(n + "Screen").AddComponent<FenleVik.Screen>().gameObject });
				Resources.Register("UGUIScreens", asset);
				ui = new GameObject("UI");
				ui.AddComponent<Canvas>();
				ui.AddComponent<FenleVik.ShowScreenOnStart>().screenID = "Menu";
				Add<FenleVik.ButtonToggleScreen>(ui, "ShopButton").screenID = "Shop";
				Add<FenleVik.ButtonHideScreen>(ui, "Close").screenID = "Menu";
			});
			Engine.Step();
			// A shown screen is placed under the canvas as "Screen [id]", and it has faded in to
			// alpha 1 after 1.1 seconds.
			Transform menu = ui.transform.Find("Screen [Menu]");
			Assert.True(FenleVik.Screen.IsVisible("Menu"));
			Engine.Run(1.1f);
			Assert.Equal(1f, menu.GetComponent<CanvasGroup>().alpha);
			// Toggling Shop hides the other screens. After the fade, the Menu instance is
			// destroyed (it compares equal to null) and Shop is visible.
			ui.transform.Find("ShopButton").GetComponent<FenleVik.ButtonToggleScreen>().OnPointerDown(null);
			Engine.Run(1.1f);
			Assert.True(menu == null);
			Assert.True(FenleVik.Screen.IsVisible("Shop"));
			// With the second argument false, Shop stays up. The 7 reaches the show event as
			// param1, while a show without a parameter logs an empty one ("Menu ").
			FenleVik.Screen.Show("Menu", false, 7);
			ui.transform.Find("Close").GetComponent<FenleVik.ButtonHideScreen>().OnPointerUp(null);
			Engine.Run(1.1f);
			Assert.False(FenleVik.Screen.IsVisible("Menu"));
			Assert.NotNull(ui.transform.Find("Screen [Shop]"));
			Assert.Equal("Shop", Use(bx, new FenleVik.ScreenBlock { ident = S("Shop") }).RunAndGetString());
			// An id the screen asset does not have shows nothing and is an error for the block.
			Assert.Null(FenleVik.Screen.Show("Nope", false));
			Assert.Equal(BlockReturn.Error, Use(bx, new FenleVik.ScreenBlock { ident = S("Nope") }).Run(BlockReturn.OK));
			// A hide-all event comes before each show that hides the others: Menu on start, then
			// the Shop toggle. The later Show of Menu with false has none.
			Assert.Equal(new[] { "On Hide All Screens", "On Show Screen Menu ", "On Hide All Screens", "On Show Screen Shop ", "On Show Screen Menu 7", "On Hide Screen Menu" }, Mark.log);
		}

		[Fact]
		public void ShowingAVisibleScreenAgainWithHideOthersKeepsItShown()
		{
			Reset();
			((System.Collections.IDictionary)typeof(FenleVik.Screen).GetField("activeScreens", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
			GameObject ui = null;
			Play.Load(() =>
			{
				FenleVik.ScreenAsset asset = ScriptableObject.CreateInstance<FenleVik.ScreenAsset>();
				asset.list.Add(new FenleVik.ScreenData { Name = "Menu", Object = Resources.CreatePrefab("MenuScreen").AddComponent<FenleVik.Screen>().gameObject });
				Resources.Register("UGUIScreens", asset);
				ui = new GameObject("UI");
				ui.AddComponent<Canvas>();
				ui.AddComponent<FenleVik.ShowScreenOnStart>().screenID = "Menu";
				Add<FenleVik.ButtonShowScreen>(ui, "MenuButton").screenID = "Menu";
			});
			Engine.Run(1.1f);
			// Pressing show for the Menu that is already visible leaves the same screen up after
			// the fade time, instead of hiding it along with the others.
			ui.transform.Find("MenuButton").GetComponent<FenleVik.ButtonShowScreen>().OnPointerDown(null);
			Engine.Run(1.1f);
			Assert.NotNull(ui.transform.Find("Screen [Menu]"));
			Assert.True(FenleVik.Screen.IsVisible("Menu"));
		}

		/// <summary>
		/// Root.Find returns null for a missing path, so a missing path ends in a
		/// NullReferenceException rather than an empty string.
		/// </summary>
		static string T(Transform root, string path) { return root.Find(path).GetComponent<Text>().text; }

		[Fact]
		public void DialogueOffersTheQuestWhichTheTrackersAndQuestListFollow()
		{
			Reset();
			// selectedQuest is static, so it is cleared to keep a quest from an earlier test from
			// being selected.
			FenleVik.QuestTracker.selectedQuest = null;
			DiaQ.DiaQuest q = new DiaQ.DiaQuest { name = "Wolves", text = "Kill wolves", conditions = { new DiaQ.DiaQuestCondition { text = "Wolves", targetValue = 3 } }, rewards = { new DiaQ.DiaQuestReward { keyString = "Gold", value = 50 } } };
			DiaQ.DiaQNode_Dlg thanks = new DiaQ.DiaQNode_Dlg { dialogueText = "Thanks" };
			FenleVik.Dialogue dlg = null;
			FenleVik.QuestGiverTracker giver = null;
			QuestList list = null;
			Transform tracker = null;
			Play.Load(() =>
			{
				DiaQ.DiaQEngine dq = new GameObject("DiaQ").AddComponent<DiaQ.DiaQEngine>();
				dq.questManager.quests.Add(q);
				// The current dialogue node offers two responses, links its first response to the
				// thanks node, and carries the quest. This is why the dialogue shows the quest
				// panel and its reward.
				dq.graphManager.current = new DiaQ.DiaQNode_Dlg { dialogueText = "Help us?", responses = new[] { "Yes", "No" }, links = new[] { thanks }, quest = q };
				GameObject elder = new GameObject("Elder");
				elder.AddComponent<InteractObject>().def.screenName = "Elder";
				giver = elder.AddComponent<FenleVik.QuestGiverTracker>();
				// The state objects are assigned by reflection to the fields named by lower-casing
				// each name and adding "State", for example normalState.
				foreach (string s in new[] { "Normal", "Accepted", "Completed", "Rewarded" }) typeof(FenleVik.QuestGiverTracker).GetField(s.ToLower() + "State").SetValue(giver, Add<Transform>(elder, s).gameObject);
				giver.quests.Add(q);
				(Player.Instance = new GameObject("Hero").AddComponent<PlayerBaseController>()).SelectTarget(elder);
				GameObject ui = new GameObject("UI");
				dlg = Add<FenleVik.Dialogue>(ui, "Dialogue");
				dlg.targetName = Add<Text>(ui, "Dialogue/Name");
				dlg.targetPortrait = Add<Image>(ui, "Dialogue/Portrait");
				dlg.textContent = Add<Text>(ui, "Dialogue/Text");
				dlg.responsesParent = Add<Transform>(ui, "Dialogue/Responses");
				dlg.responseTemplate = Add<Button>(ui, "Dialogue/Response").gameObject;
				Add<Text>(dlg.responseTemplate, "Text");
				dlg.questTitle = Add<Text>(ui, "Dialogue/Quest/Title");
				dlg.questDescription = Add<Text>(ui, "Dialogue/Quest/Text");
				dlg.questPanel = dlg.questTitle.transform.parent.gameObject;
				dlg.rewardsParent = Add<Transform>(ui, "Dialogue/Quest/Rewards");
				dlg.rewardTemplate = Add<Text>(ui, "Dialogue/Reward/Text").transform.parent.gameObject;
				FenleVik.QuestTracker qt = Add<FenleVik.QuestTracker>(ui, "Tracker");
				tracker = qt.questParent = Add<Transform>(ui, "Tracker/Rows");
				qt.questTemplate = Add<Button>(ui, "Tracker/Quest").gameObject;
				Add<Text>(qt.questTemplate, "Name");
				Add<Text>(qt.questTemplate, "Number");
				Add<Transform>(qt.questTemplate, "Conditions");
				qt.conditionTemplate = Add<Text>(ui, "Tracker/Condition/Text").transform.parent.gameObject;
				Add<Transform>(qt.conditionTemplate, "Completed");
				GameObject ql = Add<Transform>(ui, "Quests").gameObject;
				ql.SetActive(false);
				list = ql.AddComponent<QuestList>();
				list.listParent = Add<ToggleGroup>(ql, "List").transform;
				list.listHeaderTemplate = Add<Text>(ql, "Header/Text").transform.parent.gameObject;
				list.listItemTemplate = Add<Toggle>(ql, "Item").gameObject;
				Add<Text>(list.listItemTemplate, "Text");
				list.objectiveTemplate = Add<Text>(ql, "Objective/Name").transform.parent.gameObject;
				list.objectiveParent = list.objectivePanel = Add<Transform>(ql, "Objectives");
				list.title = Add<Text>(ql, "Info/Title");
				list.description = Add<Text>(ql, "Info/Text");
				list.infoPanel = list.title.transform.parent;
				list.rewardTemplate = Add<Text>(ql, "Reward/Text").transform.parent.gameObject;
				list.rewardParent = Add<Transform>(ql, "Rewards");
			});
			Transform d = dlg.transform;
			// The dialogue text joins the node's text and the quest text with a newline. Rewards
			// and responses are numbered children: Reward1, Response1, Response2.
			Assert.Equal(new[] { "Elder", "Help us?\nKill wolves", "Wolves", "Gold 50", "Yes", "No" }, new[] { T(d, "Name"), T(d, "Text"), T(d, "Quest/Title"), T(d, "Quest/Rewards/Reward1/Text"), T(d, "Responses/Response1/Text"), T(d, "Responses/Response2/Text") });
			Assert.Equal(new[] { "Help us?", "Kill wolves" }, new[] { new DiaQ.DiaQ_DlgText2_plyBlock().RunAndGetString(), new DiaQ.DiaQ_QuestText_Block { q = O(q) }.RunAndGetString() });
			Assert.True(giver.normalState.activeSelf);
			// After a frame, an accepted quest switches the giver to acceptedState. The tracker
			// then lists a row named after the quest, with a line "performed / target text": 2 / 3
			// Wolves.
			q.accepted = true;
			q.conditions[0].performedTimes = 2;
			Engine.Step();
			Assert.True(giver.acceptedState.activeSelf);
			Assert.Equal(2, new DiaQ.DiaQ_CondPerformedCount_Block { condition = O(q.conditions[0]) }.RunAndGetInt());
			Assert.Equal(new[] { "Wolves", "2 / 3 Wolves" }, new[] { T(tracker, "Wolves/Name"), T(tracker, "Wolves/Conditions/Condition1/Text") });
			// Clicking the tracker row stores the quest as the static selectedQuest. Activating
			// the quest list then fills it with that quest's description, objective and reward.
			Click(tracker.Find("Wolves").gameObject);
			Assert.Same(q, FenleVik.QuestTracker.selectedQuest);
			list.gameObject.SetActive(true);
			Assert.Equal(new[] { "Wolves", "Kill wolves", "2 / 3 Wolves", "Gold 50" }, new[] { T(list.listParent, "Quest1/Text"), list.description.text, T(list.objectiveParent, "Objective1/Name"), T(list.rewardParent, "Reward1/Text") });
			// The first response follows its link to the thanks node, which has no responses.
			// Choosing a response there clears the player's selected target.
			d.Find("Responses/Response1").GetComponent<Button>().onClick.Invoke();
			Engine.Step();
			Assert.Equal("Thanks", T(d, "Text"));
			Assert.Equal(0, d.Find("Responses").childCount);
			dlg.ChooseResponse(0);
			Assert.Null(((PlayerBaseController)Player.Instance).selectedTarget);
			// Once the quest is completed, the giver shows completedState after a frame and the
			// tracker has no rows left.
			q.completed = true;
			Engine.Step();
			Assert.True(giver.completedState.activeSelf);
			Assert.Equal(0, tracker.childCount);
		}

		// The events of six handlers, each fired as the engine or the handler's own trigger fires it.
		[Fact]
		public void HandlerEventsRunOnCombatSceneLoadsFootstepsAnimationEventsAndADisplayedCharacter()
		{
			Reset();
			GameObject hero = null, model = null;
			Play.Load(() =>
			{
				// A combat time of 2 seconds means the combat event fires when HP changes with the
				// Orc as source, and the out-of-combat event has fired by 2.5 seconds.
				GameGlobal.BloxGlobal.SetVarValue("CombatTime", 2f);
				hero = new GameObject("Hero");
				hero.transform.position = new Vector3(1, 0, 2);
				MakeActor(hero);
				hero.AddComponent<PlayerBaseController>();
				hero.AddComponent<FenleVik.ActorHandler>();
				model = Add<Animator>(hero, "Model").gameObject;
				Blox(hero, Ev(new FenleVik.CombatEvents.OnCombat(), M("attacker")), Ev(new FenleVik.CombatEvents.OnOutOfCombat(), M()),
					Ev(new CustomBlox.MonoEvents.OnLevelWasLoaded(), M("level")), Ev(new FenleVik.SceneEvents.OnSceneAsyncStart(), M("sceneName")),
					Ev(new FenleVik.SceneEvents.OnSceneAsyncLoading(), M("progress")), Ev(new FenleVik.SceneEvents.OnSceneAsyncDone(), M("sceneName")),
					Ev(new CustomBlox.FootstepEvents.OnCharacterFootstep(), M("pos")), Ev(new FenleVik.MecanimEvents.OnAnimationEvent(), M("event")));
				// Kept across the load of Arena (build index 2), the hero's blox receives the
				// level-loaded event with 2.
				Object.DontDestroyOnLoad(hero);
				UnityEngine.SceneManagement.SceneManager.AddScene(2, "Arena", () => { });
				GameObject knight = Resources.CreatePrefab("Knight");
				MakeActor(knight);
				// The character list holds the knight. The spot displays index 0 as changed, and
				// this is the first entry in the log because it happens during setup.
				PlayerManager.Instance.playerCharacters.Add(new PlayerManagerCharacterData { characterPrefab = knight });
				GameObject spot = new GameObject("Spot");
				Blox(spot, Ev(new FenleVik.CharacterListEvents.OnCharacterDisplayed(), M("index", "hasChanged")));
				spot.AddComponent<FenleVik.CharacterSpot>().ignoreMonobehaviours = new MonoBehaviour[0];
			});
			hero.GetComponent<Actor>().actorClass.HP.SetConsumableValue(4, new GameObject("Orc"));
			Engine.Run(2.5f);
			FenleVik.SceneHandler.TrackSceneStart("Arena");
			FenleVik.SceneHandler.TrackScene(0.5f);
			UnityEngine.SceneManagement.SceneManager.LoadScene("Arena");
			Engine.Step();
			FenleVik.SceneHandler.TrackSceneDone("Arena");
			// Only the footstep sent while grounded is logged, with the hero's position (1, 0, 2).
			// Both the AnimationEvent and the NewEvent messages arrive as the animation event with
			// their string.
			model.SendMessage("Footstep");
			hero.GetComponent<PlayerBaseController>().isGrounded = false;
			model.SendMessage("Footstep");
			model.SendMessage("AnimationEvent", "Swing");
			model.SendMessage("NewEvent", "Cast");
			Assert.Equal(new[] { "On Character Displayed 0 True", "On Combat Orc (UnityEngine.GameObject)", "On Out of Combat", "On Scene Async Start Arena", "On Scene Async Loading 0.5", "On Level Was Loaded 2",
				"On Scene Async Done Arena", "On Character Footstep " + new Vector3(1, 0, 2), "On Animation Event Swing", "On Animation Event Cast" }, Mark.log);
		}

		[Fact]
		public void StartTimerRunsItsTimerEventsOnceASecondDownToZero()
		{
			Reset();
			plyBlox bx = null;
			// The timer event is named "[Timer]" plus the id.
			Play.Load(() => bx = Blox(new GameObject("Game"), Ev(new CustomBlox.TimeEvents.OnTimer { name = "[Timer]Bomb" }, M("countDown")), Ev("Go", new CustomBlox.StartTimer { id = S("Bomb"), seconds = I(2) })));
			bx.TriggerEvent("Go");
			// The countdown logs 2 when it starts, 1 a second later and 0 at two seconds. Nothing
			// more is logged in the remaining time, for three events in 4.5 seconds.
			Engine.Run(1.5f);
			Assert.Equal(new[] { "[Timer]Bomb 2", "[Timer]Bomb 1" }, Mark.log);
			Engine.Run(3f);
			Assert.Equal(new[] { "[Timer]Bomb 2", "[Timer]Bomb 1", "[Timer]Bomb 0" }, Mark.log);
		}
	}
}
