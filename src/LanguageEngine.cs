/*
 * Keeps the current UI language, loads it from PlayerPrefs at Awake and, when changed, saves it
 * and refreshes every SetLanguage text.
 */
using UnityEngine;

public class LanguageEngine : MonoBehaviour {

	public Language language;

	public enum Language {
		russian,
		english
	}

	void Awake () {
		// Only "Russian" and "English" are matched; any other stored value keeps the inspector
		// setting.
		if(PlayerPrefs.GetString("Language", "English")=="Russian"){
			language = Language.russian;
		} else if(PlayerPrefs.GetString("Language", "English")=="English"){
			language = Language.english;
		}
	}
	
	void Start () {
	}

	void Update(){
	}

	public void setGameLanguage(string lang){
		
		if(lang=="Russian"){
			language = Language.russian;
		} else if(lang=="English"){
			language = Language.english;
		}
		PlayerPrefs.SetString("Language", lang);

		SetLanguage[] obj = FindObjectsOfType(typeof(SetLanguage)) as SetLanguage[];
		foreach (SetLanguage e in obj){
			e.OnLanguage();
		}
	}
}
