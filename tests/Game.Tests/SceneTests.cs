// Language pick and switch, loading tip, mixer sliders, messages and fades, footsteps,
// edge arrow, chat focus, the TMP shake and the DOTween demos.
using DG.Tweening;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Scene tests that either start a scene through Play or build objects inside Play.Load or
	/// Engine.Load, then advance simulated time with Engine.Run or Engine.Step and check the
	/// visible state.
	/// </summary>
	public class SceneTests
	{
		[Fact]
		public void LanguagePickOpensTheMenuInThatLanguageAndTheSwitchIsKept()
		{
			Play.Start("language");
			// Play.Do runs its steps in order and returns the text read by the show step, here the
			// main menu title one second after the Russian button is clicked.
			Assert.Equal("Главное меню", Play.Do("click Canvas/Russian", "wait 1", "show UI/MainMenu/Title"));
			// The pick is expected to be stored under LanguageScene as 1.
			Assert.Equal(1, PlayerPrefs.GetInt("LanguageScene"));
			Assert.Equal("Settings", Play.Do("click UI/Settings/English", "show UI/Settings/Title"));
			// The menu scene is loaded again and must still read English, so the switch made in
			// Settings has to outlast a scene load.
			Assert.Equal("Main menu", Play.Do("scene menu", "show UI/MainMenu/Title"));
		}

		[Fact]
		public void LoadingTipFollowsTheStoredLanguage()
		{
			Text tip = null;
			Engine.Reset();
			// Each help array holds one entry, so the tip text shows directly which array the
			// stored Russian language chose.
			PlayerPrefs.SetString("Language", "Russian");
			Engine.Load(() =>
			{
				tip = new GameObject("Tip").AddComponent<Text>();
				LoadingHelp help = tip.gameObject.AddComponent<LoadingHelp>();
				help.engHelp = new[] { "Tip" };
				help.rusHelp = new[] { "Совет" };
			});
			Assert.Equal("Совет", tip.text);
		}

		[Fact]
		public void MixerSlidersSetTheExposedLevels()
		{
			Play.Start("menu");
			// The typed slider values are expected to reach the mixers unchanged, giving -20 for
			// musicVol and -5 for l2Vol.
			Play.Do("type UI/Settings/Music -20", "type UI/Settings/Layer2 -5");
			GameObject engine = GameObject.Find("_ENGINE_");
			// GetFloat returns false for a name the mixer does not expose, so these asserts also
			// check the parameter names.
			Assert.True(engine.GetComponent<MixLevels>().masterMixer.GetFloat("musicVol", out float music));
			Assert.True(engine.GetComponent<LayerLevels>().layersMixer.GetFloat("l2Vol", out float layer));
			Assert.Equal(-20f, music);
			Assert.Equal(-5f, layer);
		}

		[Fact]
		public void GameMessageShowsTheTextThenHides()
		{
			GameMessage message = null;
			Play.Load(() =>
			{
				GameObject go = new GameObject("Message");
				message = go.AddComponent<GameMessage>();
				message.group = new GameObject("Group").AddComponent<CanvasGroup>();
				message.text = new GameObject("Text").AddComponent<Text>();
			});
			// The group must start inactive, so nothing is shown until Show is called.
			Assert.False(message.group.gameObject.activeSelf);
			GameMessage.Show("Wave 1");
			Engine.Run(1f);
			Assert.Equal("Wave 1", message.text.text);
			Assert.True(message.group.gameObject.activeSelf);
			// Alpha is compared to two decimal places, so after one second the fade-in must be
			// complete.
			Assert.Equal(1f, message.group.alpha, 2);
			// Seven seconds after Show in all, the group must be inactive again.
			Engine.Run(6f);
			Assert.False(message.group.gameObject.activeSelf);
		}

		[Fact]
		public void FadeMainInfoFadesInThenOutAndCloses()
		{
			FadeMainInfo fade = null;
			Play.Load(() =>
			{
				GameObject window = new GameObject("Info");
				window.AddComponent<Image>().color = new Color(0, 0, 0, 0);
				new GameObject("Text").AddComponent<Text>().transform.SetParent(window.transform);
				fade = window.AddComponent<FadeMainInfo>();
				fade.WindowSpeed = fade.TextSpeed = 1f;
			});
			// With both speeds at 1 the alpha must first rise to 0.3–0.5 at 0.4 s, fall to
			// 0.05–0.35 at 0.8 s, and the window must be inactive by 1.3 s.
			Engine.Run(0.4f);
			Assert.InRange(fade.GetComponent<Image>().color.a, 0.3f, 0.5f);
			Engine.Run(0.4f);
			Assert.InRange(fade.GetComponent<Image>().color.a, 0.05f, 0.35f);
			Engine.Run(0.5f);
			Assert.False(fade.gameObject.activeSelf);
		}

		[Fact]
		public void BlackPanelHidesTheHintAndFadesAway()
		{
			BlackPanel panel = null;
			Play.Load(() =>
			{
				panel = new GameObject("Black").AddComponent<BlackPanel>();
				panel.image = panel.gameObject.AddComponent<Image>();
				// Image and target colour both start opaque black.
				panel.image.color = panel.targColor = new Color(0, 0, 0, 1);
				panel.speed = 2f;
				panel.hint = new GameObject("Hint");
			});
			// While active is still false the hint must stay visible.
			Engine.Run(0.2f);
			Assert.True(panel.hint.activeSelf);
			panel.active = true;
			Engine.Run(0.25f);
			Assert.False(panel.hint.activeSelf);
			// With speed 2, 0.25 s after activation the alpha should be near 1 − 2 × 0.25 = 0.5,
			// hence the 0.4–0.6 range.
			Assert.InRange(panel.image.color.a, 0.4f, 0.6f);
			Engine.Run(0.5f);
			Assert.False(panel.gameObject.activeSelf);
		}

		[Fact]
		public void AnimationEventsPlayTheFootstepsOfTheGround()
		{
			AudioSource center = null;
			Footsteps steps = null;
			AudioClip winter = new AudioClip();
			Play.Load(() =>
			{
				GameObject player = new GameObject("Player");
				steps = player.AddComponent<Footsteps>();
				steps.winter1 = winter;
				center = new GameObject("center").AddComponent<AudioSource>();
				center.transform.SetParent(player.transform);
				GameObject model = new GameObject("model");
				model.transform.SetParent(player.transform);
				model.AddComponent<modelForFootsteps>();
			});
			// The event is sent to the model child, but the winter clip must be played as a
			// one-shot on the sibling center source.
			steps.SetFootType("Winter");
			GameObject.Find("Player/model").SendMessage("FootstepsL");
			Assert.Same(winter, center.lastOneShot);
		}

		/// <summary>
		/// A yaw of 90 turns forward to +x and 270 to −x, so in both cases the target lies straight
		/// ahead of the player.
		/// </summary>
		[Theory]
		[InlineData(270f, -10f, 0f)]
		[InlineData(90f, 10f, 0f)]
		public void EdgeArrowPointsAheadWhenTheTargetIsInFront(float yaw, float x, float z)
		{
			Image arrow = null;
			Play.Load(() =>
			{
				LookArrow look = new GameObject("Player").AddComponent<LookArrow>();
				look.transform.eulerAngles = new Vector3(0, yaw, 0);
				look.targ = new GameObject("Target");
				look.targ.transform.position = new Vector3(x, 0, z);
				arrow = new GameObject("Arrow", typeof(RectTransform)).AddComponent<Image>();
				look.arrow = arrow;
			});
			RectTransform rt = arrow.GetComponent<RectTransform>();
			Assert.Equal(0f, rt.anchoredPosition.x, 1);
			// Straight ahead is expected to put the arrow at the horizontal centre, with its top
			// touching the top screen edge.
			Assert.Equal(Screen.height / 2f - rt.sizeDelta.y / 2, rt.anchoredPosition.y, 1);
		}

		[Fact]
		public void ChatButtonFocusesTheInput()
		{
			ChatFocus chat = null;
			Play.Load(() =>
			{
				chat = new GameObject("Chat").AddComponent<ChatFocus>();
				chat.chatInput = new GameObject("Input").AddComponent<InputField>();
			});
			chat.FocusOnChatInput();
			Assert.True(chat.chatInput.isFocused);
		}

		[Fact]
		public void VertexShakeMovesEachLetterOnlySlightly()
		{
			TextMeshProUGUI text = null;
			Play.Load(() =>
			{
				text = new GameObject("Title").AddComponent<TextMeshProUGUI>();
				text.text = "Hi";
				text.gameObject.AddComponent<VertexShakeB>();
			});
			Engine.Step();
			Vector3[] layout = text.textInfo.meshInfo[0].vertices;
			Vector3[] shaken = text.textInfo.meshInfo[0].mesh.vertices;
			// Two letters give two quads of four vertices each, eight in all.
			Assert.Equal(8, shaken.Length);
			// Each quad's diagonal, vertex 0 to vertex 2 and vertex 4 to vertex 6, is compared
			// between the laid-out mesh and the shaken mesh.
			for (int quad = 0; quad < 8; quad += 4)
			{
				// Each letter keeps its shape within the 5% random scale.
				float size = Vector3.Distance(shaken[quad], shaken[quad + 2]) / Vector3.Distance(layout[quad], layout[quad + 2]);
				Assert.InRange(size, 0.94f, 1.06f);
			}
			// One step must already have moved the first vertex away from its layout position.
			Assert.NotEqual(layout[0], shaken[0]);
		}

		[Fact]
		public void TweenDemosMoveTheirTargets()
		{
			Basics basics = null;
			Sequences sequences = null;
			Play.Load(() =>
			{
				basics = new GameObject("Basics").AddComponent<Basics>();
				basics.cubeA = new GameObject("A").transform;
				basics.cubeB = new GameObject("B").transform;
				sequences = new GameObject("Sequences").AddComponent<Sequences>();
				sequences.target = new GameObject("T").transform;
			});
			Engine.Run(1f);
			// One second in, both cubes must be within 0.05 of (-2, 2, 0) and the sequence target
			// at height 2.
			Assert.True(Vector3.Distance(new Vector3(-2, 2, 0), basics.cubeA.position) < 0.05f);
			Assert.True(Vector3.Distance(new Vector3(-2, 2, 0), basics.cubeB.position) < 0.05f);
			Assert.Equal(2f, sequences.target.position.y, 1);
			Engine.Run(1f);
			// After a further second cube A must be back within 0.2 of the origin, while the
			// target has moved to x 4 and its y scale has shrunk to 0.2.
			Assert.True(basics.cubeA.position.magnitude < 0.2f);
			Assert.Equal(4f, sequences.target.position.x, 1);
			Assert.Equal(0.2f, sequences.target.localScale.y, 1);
		}
	}
}
