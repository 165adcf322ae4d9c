/*
 * Takes account details from a form, checks them locally, posts them to a registration script and
 * reports the result in a localized informer popup. RegistrationInBD checks the required fields
 * and the password match, makes a referral code and starts StartRegistration. That coroutine is
 * guarded by _isRegister, so only one request runs at a time. The second comma-separated part of
 * the server reply picks the message and sound. On success the popup's button is wired to
 * OnContinueButton, which copies the credentials into the login panel and closes this form.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Registration : MonoBehaviour
{
	[Header("Inputs")]
	public InputField login;
	public InputField password;
	public InputField repeatPassword;
	public InputField email;
	public InputField inviteCode;
	public Transform language;
	public Toggle allowInform;

	[Header("Notification")]
	public GameObject informer;

	private bool _isRegister;

	private string _language;

	private string refCode;

	string url = "https://game-server.example/seriousGame/php/AccountRegistration.php";

	/// <summary>
	/// Shows the saved language on the selector. A stored value other than Russian or English
	/// leaves the label unchanged.
	/// </summary>
	private void OnEnable()
	{
		if (PlayerPrefs.GetString("Language", "English") == "Russian")
			language.Find("Text").GetComponent<Text>().text = "Русский";
		else if (PlayerPrefs.GetString("Language", "English") == "English")
			language.Find("Text").GetComponent<Text>().text = "English";
	}

	public void RegistrationInBD()
	{
		// The invite code and the allowInform toggle are optional. Only the login, both password
		// fields and the email must be non-empty.
		if (login.text != string.Empty && password.text != string.Empty && repeatPassword.text != string.Empty && email.text != string.Empty)
		{
			if (password.text == repeatPassword.text)
			{
				// Up to two uppercased leading letters of the login, followed by a random number
				// from 1000000 to 9999998, since the upper bound is exclusive. For example, the
				// login "max" gives "MA" plus a value such as 4821937.
				refCode = string.Format("{0}{1}", login.text.Substring(0, Mathf.Min(2, login.text.Length)).ToUpper(), UnityEngine.Random.Range(1000000, 9999999));
				StartCoroutine(StartRegistration());
			}
			else
			{
				Debug.LogWarning("Passwords not matched!");

				if (PlayerPrefs.GetString("Language", "English") == "Russian")
					informer.transform.Find("Text").GetComponent<Text>().text = "Введенные пароли не совпадают";
				else if (PlayerPrefs.GetString("Language", "English") == "English")
					informer.transform.Find("Text").GetComponent<Text>().text = "Passwords not matched";

				GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().snd_warning.Play();
				informer.SetActive(true);
			}
		}
		else
		{
			Debug.LogWarning("All field must be filled!");

			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				informer.transform.Find("Text").GetComponent<Text>().text = "Все поля должны быть заполнены";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				informer.transform.Find("Text").GetComponent<Text>().text = "All field must be filled";

			GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().snd_warning.Play();
			informer.SetActive(true);
		}
	}

	IEnumerator StartRegistration()
	{
		// A second call while a request is pending returns at once, so repeated taps do not post
		// twice.
		if (_isRegister)
			yield break;

		_isRegister = true;

		if (PlayerPrefs.GetString("Language", "English") == "Russian")
			informer.transform.Find("Text").GetComponent<Text>().text = "Регистрация...";
		else if (PlayerPrefs.GetString("Language", "English") == "English")
			informer.transform.Find("Text").GetComponent<Text>().text = "Registration...";

		// The popup's button is hidden during the request. Each recognized reply, and any reply
		// without a comma, shows it again.
		informer.transform.Find("Button").gameObject.SetActive(false);
		informer.SetActive(true);

		// The language sent to the server comes from the selector's displayed text, not from
		// PlayerPrefs. If that text is neither value, _language keeps whatever it held before.
		if (language.Find("Text").GetComponent<Text>().text == "Русский")
		{
			_language = "russian";
		}
		else if (language.Find("Text").GetComponent<Text>().text == "English")
		{
			_language = "english";
		}

		WWWForm form = new WWWForm();
		form.AddField("login", login.text);
		form.AddField("password", password.text);
		form.AddField("eMail", email.text);
		form.AddField("language", _language);
		form.AddField("referalCode", refCode);
		form.AddField("referalInviter", inviteCode.text);
		if (allowInform.isOn)
			form.AddField("allowInform", 1);
		else
			form.AddField("allowInform", 0);

		WWW www = new WWW(url, form);
		yield return www;

		string returnText = www.text;
		// The reply is expected as "prefix,message". For example, "x,Successful register." gives
		// divText[1] = "Successful register.". A reply with no comma gets an empty second part so
		// that divText[1] exists, and its button is shown because no branch will match.
		string[] divText = returnText.Split(',');
		if (divText.Length < 2)
		{
			divText = new string[] { returnText, string.Empty };
			informer.transform.Find("Button").gameObject.SetActive(true);
		}
		print(divText[0]);

		// A message that matches no branch leaves the popup showing the waiting text.
		if (divText[1] == "Successful register.")
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
			{
				informer.transform.Find("Text").GetComponent<Text>().text = "Регистрация прошла успешно!";
				informer.transform.Find("Button/Text").GetComponent<Text>().text = "Продолжить";
			}
			else if (PlayerPrefs.GetString("Language", "English") == "English")
			{
				informer.transform.Find("Text").GetComponent<Text>().text = "Registration completed successfully!";
				informer.transform.Find("Button/Text").GetComponent<Text>().text = "Continue";
			}

			GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().snd_succesfully.Play();
			informer.transform.Find("Button").gameObject.SetActive(true);
			informer.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => OnContinueButton());
		}
		else if (divText[1] == "This eMail already register.")
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				informer.transform.Find("Text").GetComponent<Text>().text = "Введенный E-MAIL уже зарегистрирован";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				informer.transform.Find("Text").GetComponent<Text>().text = "The entered E-MAIL is already registered";

			GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().snd_warning.Play();
			informer.transform.Find("Button").gameObject.SetActive(true);
		}
		else if (divText[1] == "This login already register.")
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				informer.transform.Find("Text").GetComponent<Text>().text = "Введенный никнейм уже зарегистрирован";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				informer.transform.Find("Text").GetComponent<Text>().text = "The entered nickname is already registered";

			GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().snd_warning.Play();
			informer.transform.Find("Button").gameObject.SetActive(true);
		}
		else if (divText[1] == "This refCode wrong.")
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				informer.transform.Find("Text").GetComponent<Text>().text = "Некорректный реферальный код";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				informer.transform.Find("Text").GetComponent<Text>().text = "Incorrect referral code";

			GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().snd_warning.Play();
			informer.transform.Find("Button").gameObject.SetActive(true);
		}
		else if (divText[1] == "This invite code already register.")
		{
			if (PlayerPrefs.GetString("Language", "English") == "Russian")
				informer.transform.Find("Text").GetComponent<Text>().text = "Введенный код доступа уже активирован";
			else if (PlayerPrefs.GetString("Language", "English") == "English")
				informer.transform.Find("Text").GetComponent<Text>().text = "The entered access code is already activated";

			GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().snd_warning.Play();
			informer.transform.Find("Button").gameObject.SetActive(true);
		}

		// Cleared after every reply, so a new attempt can start.
		_isRegister = false;
	}

	public void OnContinueButton()
	{
		// Looks up the object named UI, not the _UI_ used elsewhere, and fills its authorization
		// panel with the login and password just registered.
		GameObject.Find("UI").transform.Find("AuthorizationPanel/InputLogin").GetComponent<InputField>().text = login.text;
		GameObject.Find("UI").transform.Find("AuthorizationPanel/InputPassword").GetComponent<InputField>().text = password.text;
		GameObject.Find("UI").transform.Find("AuthorizationPanel").gameObject.SetActive(true);
		gameObject.SetActive(false);
	}
}
