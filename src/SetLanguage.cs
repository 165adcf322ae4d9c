using UnityEngine;

[AddComponentMenu("TorteTec/Other/Language")]
public class SetLanguage : MonoBehaviour {

	public UnityEngine.UI.Text text;
	LanguageEngine language;

	public string russian = "";
	public string english = "";

	void Awake () {
		// Needs an object named _ENGINE_ carrying LanguageEngine to exist by Awake.
		language = GameObject.Find("_ENGINE_").GetComponent<LanguageEngine>();
	}

	// Use this for initialization
	void Start () {
		// Replaces any inspector-assigned text with this object's own Text component.
		text = gameObject.transform.GetComponent<UnityEngine.UI.Text>();
		if(language.language==LanguageEngine.Language.russian){
			text.text = russian;
		} else if(language.language==LanguageEngine.Language.english){
			text.text = english;
		}
	}

	public void OnLanguage(){
		if(language.language==LanguageEngine.Language.russian){
			text.text = russian;
		} else if(language.language==LanguageEngine.Language.english){
			text.text = english;
		}
	}

	/// <summary>
	/// OnEnable runs before Start, so text is taken from this object's own Text component if not yet assigned.
	/// </summary>
	void OnEnable(){
		if(text == null) text = gameObject.transform.GetComponent<UnityEngine.UI.Text>();
		if(language.language==LanguageEngine.Language.russian){
			text.text = russian;
		} else if(language.language==LanguageEngine.Language.english){
			text.text = english;
		}
	}
}
