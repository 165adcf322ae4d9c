/*
 * Runs a settings panel with three switches, vibration, music and sound, each stored in
 * PlayerPrefs as 1 for on and 0 for off and defaulting to on. OnEnable reads the stored values and
 * writes On/Off labels in the saved language. Each setter stores its value, and the music and
 * sound setters also call SoundEngine to reapply sound. Labels are written only for the language
 * values Russian and English, and English is the default when no language is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
	[Header("Settings")]
	public Text langTextOnButton;

	public Text vibraText;
	public Text musicText;
	public Text soundText;

	/// <summary>
	/// Runs each time the panel is shown, so the labels follow the currently stored values.
	/// </summary>
	void OnEnable()
	{
		if (PlayerPrefs.GetString("Language", "English") == "Russian")
			langTextOnButton.text = "Русский";
		else if (PlayerPrefs.GetString("Language", "English") == "English")
			langTextOnButton.text = "English";

		// Vibration, Music and Sound default to 1 when never saved, so a fresh install shows all
		// three as on.
		if (PlayerPrefs.GetInt("Vibration", 1) == 1)
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				vibraText.text = "Включено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				vibraText.text = "On";
		}
		else
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				vibraText.text = "Выключено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				vibraText.text = "Off";
		}

		if (PlayerPrefs.GetInt("Music", 1) == 1)
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				musicText.text = "Включено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				musicText.text = "On";
		}
		else
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				musicText.text = "Выключено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				musicText.text = "Off";
		}

		if (PlayerPrefs.GetInt("Sound", 1) == 1)
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				soundText.text = "Включено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				soundText.text = "On";
		}
		else
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				soundText.text = "Выключено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				soundText.text = "Off";
		}
	}

	/// <summary>
	/// Only the Vibration key and its label change here, and no other component is called.
	/// </summary>
	public void SetVibra( bool enable )
	{
		if (enable)
		{
			PlayerPrefs.SetInt("Vibration", 1);

			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				vibraText.text = "Включено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				vibraText.text = "On";
		}
		else
		{
			PlayerPrefs.SetInt("Vibration", 0);

			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				vibraText.text = "Выключено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				vibraText.text = "Off";
		}
	}

	public void SetMusic( bool enable )
	{
		if (enable)
		{
			PlayerPrefs.SetInt("Music", 1);
			// The key is saved before UpdateSound runs, so any read of it there sees the new
			// state.
			SoundEngine.Instance.UpdateSound();

			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				musicText.text = "Включено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				musicText.text = "On";
		}
		else
		{
			PlayerPrefs.SetInt("Music", 0);
			SoundEngine.Instance.UpdateSound();

			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				musicText.text = "Выключено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				musicText.text = "Off";
		}
	}

	/// <summary>
	/// Same flow as SetMusic, but for the Sound key.
	/// </summary>
	public void SetSound( bool enable )
	{
		if (enable)
		{
			PlayerPrefs.SetInt("Sound", 1);
			SoundEngine.Instance.UpdateSound();

			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				soundText.text = "Включено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				soundText.text = "On";
		}
		else
		{
			PlayerPrefs.SetInt("Sound", 0);
			SoundEngine.Instance.UpdateSound();

			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				soundText.text = "Выключено";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				soundText.text = "Off";
		}
	}
}
