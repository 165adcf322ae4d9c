/*
 * Fills the shared Shop/Helper popup with this item's Russian or English heading and description,
 * chosen by the saved language. It then shows the popup with a vibration and plays its animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopHelper : MonoBehaviour
{
	public string ruHead;
	public string ruDescr;

	public string engHead;
	public string engDescr;

	public GameObject helper;

	void Start()
	{
		// Replaces the inspector-assigned helper with the scene's Shop/Helper, so every item uses
		// the same popup.
		helper = GameObject.Find("_UI_").transform.Find("Shop/Helper").gameObject;
	}

	void Update()
	{

	}

	public void ShowHelper()
	{
		if (PlayerPrefs.GetString("Language", "English") == "Russian")
		{
			helper.transform.Find("Head").GetComponent<Text>().text = ruHead;
			helper.transform.Find("Descr").GetComponent<Text>().text = ruDescr;
		}
		else if (PlayerPrefs.GetString("Language", "English") == "English")
		{
			helper.transform.Find("Head").GetComponent<Text>().text = engHead;
			helper.transform.Find("Descr").GetComponent<Text>().text = engDescr;
		}

		helper.SetActive(true);
		vibra.Plugin.Vibraton();
		helper.GetComponent<Animation>().Play();
	}
}
