/*
 * Fades this object's Image and its first child's Text up together each frame until the window
 * alpha reaches WindowMaxAlpha, then fades both down and deactivates the object; re-enabling
 * restarts the cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeMainInfo : MonoBehaviour {

	public float WindowMaxAlpha = 0.5f;
	public float WindowSpeed = 0.05f;

	[Space(10)]
	public float TextMaxAlpha = 0.5f;
	public float TextSpeed = 0.05f;

	public Color WindowTargColor;
	public Color TextTargColor;

	private Image window;
	private Text text;
	private bool start;
	private bool inOut;

	void Awake ()
	{
		window = transform.GetComponent<Image>();
		text = transform.GetChild(0).GetComponent<Text>();
	}


	void OnEnable ()
	{
		start = true;
	}

	void OnDisable ()
	{
		start = false;
	}

	void Update () {
		if (start)
		{

			if(!inOut)
			{
				// Fading up starts from the alpha already stored in WindowTargColor, not from
				// zero; with WindowSpeed 0.05 and WindowMaxAlpha 0.5, a rise from 0 takes about
				// ten seconds.
				if (window.color.a < WindowMaxAlpha) 
				{
					WindowTargColor.a += WindowSpeed * Time.deltaTime;
					window.color = WindowTargColor;

					TextTargColor.a += TextSpeed * Time.deltaTime;
					text.color = TextTargColor;
				} 
				else 
				{
					inOut = true;
				}
			}
			else
			{

				WindowTargColor.a -= WindowSpeed * Time.deltaTime;
				window.color = WindowTargColor;

				TextTargColor.a -= TextSpeed * Time.deltaTime;
				text.color = TextTargColor;

				// The target colours keep their final alpha, at or below zero, so the next fade-in
				// starts there.
				if (window.color.a <= 0) 
				{
					inOut = false;
					gameObject.SetActive (false);
				}
			}
		}

	}
}
