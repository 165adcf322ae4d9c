/*
 * Saves the chosen language and a flag marking the choice as made, shows a localized loading
 * overlay, then loads build index 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LanguageScene : MonoBehaviour {

	public GameObject loading;
	public UnityEngine.UI.Text loadText;

	public void SetLanguage(string Lang){
		PlayerPrefs.SetInt("LanguageScene", 1);
		PlayerPrefs.SetString("Language", Lang);
		if(Lang=="Russian"){
			loadText.text = "Загрузка...";
		} else if (Lang=="English"){
			loadText.text = "Loading...";
		}
		loading.SetActive(true);
		SceneManager.LoadScene(3);
	}
}
