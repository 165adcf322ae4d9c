// The main menu scene: account, profile, customization, leaderboard and settings.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildMenu()
		{
			GameObject engine = new GameObject("_ENGINE_");
			LanguageEngine language = engine.AddComponent<LanguageEngine>();
			MixLevels mix = engine.AddComponent<MixLevels>();
			mix.masterMixer = new AudioMixer();
			LayerLevels layers = engine.AddComponent<LayerLevels>();
			layers.layersMixer = new AudioMixer();
			GameObject ui = Canvas("UI");
			GameObject main = Child(ui, "MainMenu");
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
		}
	}
}
