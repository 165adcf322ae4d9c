// The game's scenes, built from code as Unity would load them from the scene files: the objects, paths and
// components the scripts look up, the inspector values they need and the button listeners. No art.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		public const string Language = "language";
		public const string Menu = "menu";
		public const string Level = "level";

		public static void Register()
		{
			// The project's layer names: PhotonCharacter puts the local player on 18, GamePlayer fires at 19's enemies.
			LayerMask.layerNames[18] = "Player";
			LayerMask.layerNames[19] = "NPC";
			SceneManager.AddScene(0, Language, BuildLanguage);
			// LanguageScene.SetLanguage loads build index 3.
			SceneManager.AddScene(3, Menu, BuildMenu);
			SceneManager.AddScene(4, Level, BuildLevel);
		}

		static void BuildLanguage()
		{
			GameObject engine = new GameObject("_ENGINE_");
			engine.AddComponent<LanguageEngine>();
			LanguageScene scene = engine.AddComponent<LanguageScene>();
			GameObject canvas = Canvas("Canvas");
			Label(canvas, "Title", "Choose a language", "Выберите язык");
			Button(canvas, "English", () => scene.SetLanguage("English"));
			Button(canvas, "Russian", () => scene.SetLanguage("Russian"));
			scene.loading = Child(canvas, "Loading");
			scene.loadText = Text(scene.loading, "Text");
			LoadingHelp help = Text(scene.loading, "Tip").gameObject.AddComponent<LoadingHelp>();
			help.engHelp = new[] { "Buy upgrades in the shop between waves.", "Pick up items to fill your bag." };
			help.rusHelp = new[] { "Покупайте улучшения в магазине между волнами.", "Подбирайте предметы в сумку." };
			scene.loading.SetActive(false);
		}

		// Building blocks.
		public static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent.transform, false);
			return go;
		}

		// A chain of children along a path ("a/b/c"), reusing those that exist; returns the last.
		public static GameObject Path(GameObject parent, string path)
		{
			foreach (string name in path.Split('/'))
			{
				Transform t = parent.transform.Find(name);
				parent = t != null ? t.gameObject : Child(parent, name);
			}
			return parent;
		}

		// A scene's UI canvas, with the scene's EventSystem beside it.
		public static GameObject Canvas(string name)
		{
			if (GameObject.Find("EventSystem") == null)
				new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.AddComponent<Canvas>();
			return go;
		}

		public static Text Text(GameObject parent, string name, string text = "")
		{
			Text label = Child(parent, name).AddComponent<Text>();
			label.text = text;
			return label;
		}

		// A text that follows the language (SetLanguage).
		public static Text Label(GameObject parent, string name, string english, string russian)
		{
			Text label = Text(parent, name);
			SetLanguage set = label.gameObject.AddComponent<SetLanguage>();
			set.text = label;
			set.english = english;
			set.russian = russian;
			return label;
		}

		public static Button Button(GameObject parent, string name, UnityAction onClick)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<Image>();
			Button button = go.AddComponent<Button>();
			button.onClick.AddListener(onClick);
			Text(go, "Text", name);
			return button;
		}

		// A mixer level slider, in decibels.
		public static Slider Slider(GameObject parent, string name, UnityAction<float> onChange)
		{
			Slider slider = Child(parent, name).AddComponent<Slider>();
			slider.minValue = -80;
			slider.maxValue = 0;
			slider.onValueChanged.AddListener(onChange);
			return slider;
		}
	}
}
