/*
 * Manages the character shown in the main menu and the nick and bullet colour shop. ShowModel
 * swaps the model under charPoint by skin name. RefreshColorButton unlocks buttons from the flags
 * that LoginBD on the same object filled in at login. BuyColor takes 150 credits off the local
 * balance and posts the purchase to the PHP script through BD_BuyColor, which unlocks the button
 * once the server answers "ok". The credentials and credit used here are the ones kept by LoginBD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuCustomization : MonoBehaviour
{
    [Header("UI")]
    public GameObject LoaderPanel; // экран подключения и загрузки аккаунта
    public GameObject policeUniversal; // универсальный

    // Мужской пол
    [Header("Male")]
    public GameObject policeM1;

    public GameObject policeM2;
    public GameObject policeM3;

    // Женский пол
    [Header("Female")]
    public GameObject pilotF1;
    public GameObject pilotF2;

    public GameObject policeF1;
    public GameObject policeF2;

    [Space(10)]
    public Transform charPoint;

    public RuntimeAnimatorController controller;

    // кнопки выбора цветов ников
    [Space(20)]
    [Header("NickColor")]
    public Button greenNickButton;

    public Button redNickButton;
    public Button cyanNickButton;
    public Button yellowNickButton;

    // кнопки выбора цветов пуль
    [Header("BulletColor")]
    public Button greenBulletButton;

    public Button redBulletButton;
    public Button cyanBulletButton;
    public Button whiteBulletButton;

    [HideInInspector]
    public string mainSkin; // стандартный образ пол логниаизации

    [HideInInspector]
    public string selectedSkin; // выбранный образ

    private LoginBD loginBD;
    private MenuRoomSetting menu;

    //ссылка на пхп с скриптом
    private string php = "https://game-server.example/seriousGame/php/Serious_saveCharProp.php";

    /// <summary>
    /// Runs with awake set to true, so nothing is destroyed before charPoint gets its first model.
    /// The LoginBD and MenuRoomSetting lookups need both components on this same object.
    /// </summary>
    private void Awake()
    {
        ShowModel("policeUniversal", true);
        loginBD = transform.GetComponent<LoginBD>();
        menu = transform.GetComponent<MenuRoomSetting>();
    }

    /// <summary>
    /// Shows the chosen skin and remembers it as selectedSkin. The name must match one of the cases
    /// in ShowModel.
    /// </summary>
    public void SetModel(string type)
    {
        ShowModel(type, false);
        selectedSkin = type;
    }

    /// <summary>
    /// Outside Awake, the first child of charPoint is destroyed before the new one is added, so
    /// charPoint is expected to hold exactly one model. Destroy takes effect at the end of the
    /// frame, so the old and new models both sit under charPoint until then. A skin name matching
    /// no case removes the old model and adds nothing.
    /// </summary>
    public void ShowModel(string skin, bool awake)
    {
        // если игра уже загружена то удаляем предыдущий меш
        if (!awake)
        {
            Destroy(charPoint.GetChild(0).gameObject);
        }

        // и добавляем новый

        // универсальный
        if (skin == "policeUniversal")
        {
            GameObject obj = Instantiate(policeUniversal, charPoint);
            obj.GetComponent<Animator>().runtimeAnimatorController = controller;
        }
        else if (skin == "policeM1")
        {
            GameObject obj = Instantiate(policeM1, charPoint);
            obj.GetComponent<Animator>().runtimeAnimatorController = controller;
        }
        else if (skin == "policeM2")
        {
            GameObject obj = Instantiate(policeM2, charPoint);
            obj.GetComponent<Animator>().runtimeAnimatorController = controller;
        }
        else if (skin == "policeM3")
        {
            GameObject obj = Instantiate(policeM3, charPoint);
            obj.GetComponent<Animator>().runtimeAnimatorController = controller;
        }
        else if (skin == "policeF1")
        {
            GameObject obj = Instantiate(policeF1, charPoint);
            obj.GetComponent<Animator>().runtimeAnimatorController = controller;
        }
        else if (skin == "policeF2")
        {
            GameObject obj = Instantiate(policeF2, charPoint);
            obj.GetComponent<Animator>().runtimeAnimatorController = controller;
        }
    }

    // обновляем состояние кнопок разблокиррованных цветов
    public void RefreshColorButton()
    {
        if (loginBD.greenNick == "1")
        {
            greenNickButton.interactable = true;
            greenNickButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (loginBD.redNick == "1")
        {
            redNickButton.interactable = true;
            redNickButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (loginBD.cyanNick == "1")
        {
            cyanNickButton.interactable = true;
            cyanNickButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (loginBD.yellowNick == "1")
        {
            yellowNickButton.interactable = true;
            yellowNickButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (loginBD.greenBullet == "1")
        {
            greenBulletButton.interactable = true;
            greenBulletButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (loginBD.redBullet == "1")
        {
            redBulletButton.interactable = true;
            redBulletButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (loginBD.cyanBullet == "1")
        {
            cyanBulletButton.interactable = true;
            cyanBulletButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        if (loginBD.whiteBullet == "1")
        {
            whiteBulletButton.interactable = true;
            whiteBulletButton.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    //метод покупки цвета
    public void BuyColor(string item)
    {
        // если кредитов  достаточно
        if (int.Parse(loginBD.credit) >= 150)
        {
            // The loading panel stays up until BD_BuyColor gets an "ok" reply.
            menu.loadingBDpanel.SetActive(true);

            // The balance and its label change right away, before the server has answered.
            int newC = int.Parse(loginBD.credit) - 150;
            loginBD.credit = newC.ToString();
            menu.credit.text = loginBD.credit;

            // проверяем какой цвет ника хотим купить
            if (item == "greenNick")
            {
                StartCoroutine(BD_BuyColor("BuyColor", "BuyGreenNick", greenNickButton));
            }
            if (item == "redNick")
            {
                StartCoroutine(BD_BuyColor("BuyColor", "BuyRedNick", redNickButton));
            }
            if (item == "cyanNick")
            {
                StartCoroutine(BD_BuyColor("BuyColor", "BuyCyanNick", cyanNickButton));
            }
            if (item == "yellowNick")
            {
                StartCoroutine(BD_BuyColor("BuyColor", "BuyYellowNick", yellowNickButton));
            }

            //проверяем какой цвет пуль
            if (item == "greenBullet")
            {
                StartCoroutine(BD_BuyColor("BuyColor", "BuyGreenBullet", greenBulletButton));
            }
            if (item == "redBullet")
            {
                StartCoroutine(BD_BuyColor("BuyColor", "BuyRedBullet", redBulletButton));
            }
            if (item == "cyanBullet")
            {
                StartCoroutine(BD_BuyColor("BuyColor", "BuyCyanBullet", cyanBulletButton));
            }
            if (item == "whiteBullet")
            {
                StartCoroutine(BD_BuyColor("BuyColor", "BuyWhiteBullet", whiteBulletButton));
            }
        }
    }

    /// <summary>
    /// Posts the login, the password, the method name and the item code, then waits for the reply.
    /// The reply is split on commas, and its second part must be "ok" for the purchase to count.
    /// </summary>
    private IEnumerator BD_BuyColor(string method, string data, Button button)
    {
        // добавляем данные в форму на пхп - сервер
        WWWForm form = new WWWForm();
        form.AddField("login", loginBD.Login);
        form.AddField("pass", loginBD.Password);
        form.AddField("method", method);
        form.AddField("data", data);
        WWW w = new WWW(php, form);
        yield return w;
        // результат выполнения - покупка цвета
        string[] divide = w.text.Split(new char[] { ',' });

        // если выполнение прошло без ошибок
        if (divide.Length > 1 && divide[1] == "ok")
        {
            Debug.Log(data + " ok!");

            menu.loadingBDpanel.SetActive(false);
            // разблокируем кнопку 
            button.interactable = true; button.transform.GetChild(0).gameObject.SetActive(false);

        }
    }
}
