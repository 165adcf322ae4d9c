/*
 * Logs a player into the game's account server, then connects to Photon and opens the network
 * menu. LoginInBD reads the login and password that Update copies from the input fields each
 * frame, and starts the LoginProcess coroutine. That coroutine posts both to the PHP login script
 * and parses a comma-separated reply into the account fields. It also copies them into
 * AccountProvider.Data and starts the Photon connection. The Photon callbacks OnConnectedToMaster
 * and then OnJoinedLobby carry the flow on to showServers, which shows the player's model and
 * menus. MainMenuCustomization on the same object reads the credit, unlock flags, login and
 * password stored here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class LoginBD : Photon.MonoBehaviour
{
    /// <summary>
    /// Set true only after a "connect" reply and cleared by DisconnectFromBD; while true, both
    /// LoginInBD and LoginProcess return at once, so a second login needs a disconnect first.
    /// </summary>
    public bool AlredyLogin;

    [Space(5)]
    public GameObject mainMenu;      // главное меню

    public GameObject networkMenu;      // меню настройки сети
    public GameObject loginPanel;   // панель входа в аккаунт
    public GameObject preLoader;   // загрузочный экран  

    public Text playerName;        // отображение никнейма в профиле

    [Space(5)]
    public InputField LoginInput;   //поле ввода логина
    public InputField PassInput;    //поле ввода пароля

    [Space(5)]
    public GameObject informer;     // информационное поле 

    [Space(5)]
    public string mainLanguage; // основной язык - для отправки email с новостями и рекламой

    [Header("AccountData")]
    public string credit;   // кредиты - кристаллы
    [Space(5)]
    public string createDate; // дата регистрации аккаунта   
    public string lastLogin;    // дата последнего входа  
    public string refCode;  // личный код для рефералов
    public string invCode;  // код приглашения  
    public string ads;  // сообщение с рекламой 
    [Space(5)]
    public string totalTime; // время в игре (в секундах)  
    public string maxTime;  // макисмальное время за один сеанс  
    public string randomGame;   // кол-во игр "случайная" 
    public string selfGame; // кол-во игр "своя"    
    public string totalKill;    // всего уничтожений    
    public string totalDeath;   // всего смертей
    public string victory;  // кол-во окончаний игр "победой"
    [Space(5)]
    public string skin; // устанавливаемый образ игрока
    public string bulletColor;   // цвет пуль игрока
    public string nickColor;    // цвета ников игроков
    public string informNews;   // флаг получения информации о новостях

    [Header("CustomizationData")]
    public string greenNick;    // разблокированы цвета ника
    public string redNick;
    public string cyanNick;
    public string yellowNick;
    [Space(4)]
    public string greenBullet;  // разблокированы цвета пуль
    public string redBullet;
    public string cyanBullet;
    public string whiteBullet;

    /// <summary>
    /// True only while LoginProcess is waiting for or handling a reply; it stops a second request
    /// from starting during that time.
    /// </summary>
    private bool isLogin;   // проверка создания авторизации
    private Text informText;    // переменная для отображения информации о подключении

    // входные переменные 
    [Space(5)]
    public string Login = string.Empty; // хранение логина

    public string Password = string.Empty;//хранение пароля
    //ссылка на пхп с скриптом для входа на нашем сервере
    private string LoginPHP_URL = "https://game-server.example/seriousGame/php/Serious_Login.php";

    /// <summary>
    /// LoginProcess and the Photon callbacks write status text through informText, so the informer
    /// needs a child named "Text" and Start must have run before any login.
    /// </summary>
    private void Start()
    {
        informText = informer.transform.Find("Text").GetComponent<Text>();
    }
    /// <summary>
    /// The fields are copied every frame, so Login and Password always hold what the inputs showed
    /// last frame; purchase requests in MainMenuCustomization also send these values.
    /// </summary>
    void Update()
    {
        if (LoginInput != null)
        {
            Login = LoginInput.text;
        }
        if (PassInput != null)
        {
            Password = PassInput.text;
        }
    }
    // метод входа в аккаунт 
    public void LoginInBD()
    {
        // Ignores the call while a request is running or a session is already open.
        if (isLogin || AlredyLogin)
        {
            return;
        }

        // Both values must be non-empty. The saved login and password are read again from the
        // input fields rather than from the copies.
        if (Login != string.Empty && Password != string.Empty)
        {
            PlayerPrefs.SetString("Login", LoginInput.text);
            // The preference defaults to 1, so a player who never set it has the password saved
            // too.
            if (PlayerPrefs.GetInt("RememberPassword", 1) == 1)
            {
                PlayerPrefs.SetString("Password", PassInput.text);
            }
            StartCoroutine(LoginProcess());

        }
        else
        {
            //провекрка пустых полей
            if (Login == string.Empty)
            {
                Debug.LogWarning("!! LOGIN is Empty  !!");
            }
            if (Password == string.Empty)
            {
                Debug.LogWarning("!! Password is Empty !!");
            }

        }



    }

    /// <summary>
    /// Shows a connecting status, posts the credentials, waits for the reply and branches on its
    /// second comma-separated part. The reply has the form "x,status,field2,field3,...".
    /// </summary>
    private IEnumerator LoginProcess()
    {
        if (isLogin || AlredyLogin)
        {
            yield break;
        }

        // Set before the first yield so a call arriving during the web request is rejected by the
        // guard above.
        isLogin = true;

        vibra.Plugin.Vibraton();

        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            informText.text = "Подключение...";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            informText.text = "Connecting...";
        }
        informer.transform.Find("Button_Closed").gameObject.SetActive(false);
        informer.SetActive(true);
        preLoader.SetActive(true);

        // The main menu stop panel stays visible until showServers finishes or the reply falls
        // into the last else branch.
        transform.GetComponent<MenuRoomSetting>().mainMenuStopPanel.SetActive(true);

        WWWForm form = new WWWForm();
        form.AddField("login", Login);
        form.AddField("password", Password);

        // Giving a form makes this a POST; yielding the WWW resumes the coroutine only when the
        // download is done.
        WWW w = new WWW(LoginPHP_URL, form);
        yield return w;
        string se = w.text;

        string[] divide = se.Split(new char[] { ',' });
        // Keeps divide[1] readable when the reply has no comma: the whole text goes to index 0,
        // index 1 is empty, and control reaches the final else branch.
        if (divide.Length < 2)
        {
            divide = new string[] { se, string.Empty };
        }

        Debug.LogWarning(divide[1]);

        // The reply fields are read by position, from index 2 (mainLanguage) to index 27
        // (whiteBullet). The server must send at least 28 comma-separated parts in exactly this
        // order, and no value may itself contain a comma.
        if (divide[1] == "connect")
        {

            mainLanguage = divide[2];
            createDate = divide[3];
            skin = divide[4];
            bulletColor = divide[5];
            informNews = divide[6];
            lastLogin = divide[7];
            credit = divide[8];
            refCode = divide[9];
            nickColor = divide[10];
            invCode = divide[11];
            ads = divide[12];
            randomGame = divide[13];
            selfGame = divide[14];
            totalTime = divide[15];
            maxTime = divide[16];
            totalKill = divide[17];
            totalDeath = divide[18];
            victory = divide[19];
            greenNick = divide[20];
            redNick = divide[21];
            cyanNick = divide[22];
            yellowNick = divide[23];
            greenBullet = divide[24];
            redBullet = divide[25];
            cyanBullet = divide[26];
            whiteBullet = divide[27];


            // This must follow the assignments above, because RefreshColorButton reads the unlock
            // flags just stored in this object.
            transform.GetComponent<MainMenuCustomization>().selectedSkin = divide[4];
            transform.GetComponent<MainMenuCustomization>().RefreshColorButton();

            // credit, totalTime and maxTime are parsed as integers here, so the server must send
            // plain whole numbers for them.
            AccountProvider a = AccountProvider.Data;
            a.NickName = Login; a.Password = Password; a.credit = int.Parse(credit); a.Skin = skin; a.NickColor = nickColor; a.BulletColor = bulletColor;
            a.ads = ads; a.myRefCode = refCode; a.invRefCode = invCode; a.totalTime = int.Parse(totalTime); a.maxTime = int.Parse(maxTime);
            // Only for invited players: if kills are below 500 or play time is below 18000, the
            // referral reward is marked as not earned and both counts are stored. For example, 600
            // kills and 12000 time gives refReward false, refKill 600 and refTime 12000.
            if (invCode != string.Empty)
            {
                if (int.Parse(totalKill) < 500 || int.Parse(totalTime) < 18000)
                {
                    AccountProvider.Data.refReward = false;
                    AccountProvider.Data.refKill = int.Parse(totalKill);
                    AccountProvider.Data.refTime = int.Parse(totalTime);
                }
            }

            AlredyLogin = true;

            Debug.Log("Connect to mySQL: Serious Game!");
            if (PlayerPrefs.GetString("Language", "English") == "Russian")
            {
                informText.text = "Загрузка аккаунта...";
            }
            else if (PlayerPrefs.GetString("Language", "English") == "English")
            {
                informText.text = "Loading account ...";
            }

            // The game version string comes from the plyBlox global variable "GameVersion". When
            // Photon is still connected, as after DisconnectFromBD with a pending disconnect,
            // Reconnect is used instead. Either way the flow continues in OnConnectedToMaster.
            if (!PhotonNetwork.connected)
            {
                PhotonNetwork.ConnectUsingSettings(plyBloxKit.plyBloxGlobal.Instance.GetVariable("GameVersion").stringValue);
            }
            else
            {
                PhotonNetwork.Reconnect();
            }
        }
        else if (divide[1] == "Incorrect password")
        {
            Debug.Log("Неверный пароль");
            if (PlayerPrefs.GetString("Language", "English") == "Russian")
            {
                informText.text = "Неверный логин или пароль";
            }
            else if (PlayerPrefs.GetString("Language", "English") == "English")
            {
                informText.text = "Wrong login or password";
            }
            GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().snd_warning.Play();

            informer.transform.Find("Button_Closed").gameObject.SetActive(true);

            preLoader.gameObject.SetActive(false);
        }
        else if (divide[1] == "Incorrect Login")
        {
            Debug.Log("Неверный логин");
            if (PlayerPrefs.GetString("Language", "English") == "Russian")
            {
                informText.text = "Неверный логин или пароль";
            }
            else if (PlayerPrefs.GetString("Language", "English") == "English")
            {
                informText.text = "Wrong login or password";
            }
            GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().snd_warning.Play();

            informer.transform.Find("Button_Closed").gameObject.SetActive(true);

            preLoader.gameObject.SetActive(false);
        }
        else if (divide[1] == "Account not activate")
        {

        }
        else
        {
            Debug.LogWarning(w.text);
            informer.transform.Find("Button_Closed").gameObject.SetActive(true);
            transform.GetComponent<MenuRoomSetting>().mainMenuStopPanel.SetActive(false);
            preLoader.gameObject.SetActive(false);
        }


        // Cleared on every path that reaches here, so a failed attempt allows a new one.
        isLogin = false;


    }
    /// <summary>
    /// Ends the session: clears AlredyLogin, puts back the universal model, disconnects Photon,
    /// hides the room and profile panels and shows the main menu. It also sets the plyBlox
    /// "ReconectMode" variable to true.
    /// </summary>
    public void DisconnectFromBD()
    {
        AlredyLogin = false;
        transform.GetComponent<MainMenuCustomization>().ShowModel("policeUniversal", false);
        PhotonNetwork.Disconnect();
        networkMenu.gameObject.SetActive(false);
        transform.GetComponent<MenuRoomSetting>().randomGamePanel.SetActive(false);
        transform.GetComponent<MenuRoomSetting>().createRoomPanel.SetActive(false);
        transform.GetComponent<MenuRoomSetting>().findRoomPanel.SetActive(false);
        transform.GetComponent<MenuRoomSetting>().profilePanel.SetActive(false);
        mainMenu.SetActive(true);
        plyBloxKit.plyBloxGlobal.Instance.SetVarValue("ReconectMode", true);
    }
    /// <summary>
    /// Last step of a login, started from OnJoinedLobby. It swaps in the account's skin and records
    /// it as mainSkin, then waits one second before showing the network menu and hiding the login
    /// screens.
    /// </summary>
    IEnumerator showServers()
    {
        transform.GetComponent<MainMenuCustomization>().ShowModel(skin, false);
        transform.GetComponent<MainMenuCustomization>().mainSkin = skin;
        yield return new WaitForSeconds(1);

        informer.SetActive(false);
        playerName.text = "Вы вошли как: \n<b>" + Login + "</b>";
        networkMenu.gameObject.SetActive(true);
        transform.GetComponent<MenuRoomSetting>().mainMenuStopPanel.SetActive(false);

        // Only "1" and "0" change the profile toggle; any other value leaves it as it was.
        if (informNews == "1")
        {
            transform.GetComponent<MenuRoomSetting>().profileToggleInform.isOn = true;
        }
        else if (informNews == "0")
        {
            transform.GetComponent<MenuRoomSetting>().profileToggleInform.isOn = false;
        }

        loginPanel.SetActive(false);
        mainMenu.SetActive(false);
        preLoader.gameObject.SetActive(false);
    }

    /// <summary>
    /// Photon callback after ConnectUsingSettings or Reconnect reaches the master server; joining
    /// the lobby leads to OnJoinedLobby.
    /// </summary>
    private void OnConnectedToMaster()
    {
        Debug.Log("[Photon] Connected with version: " + plyBloxKit.plyBloxGlobal.Instance.GetVariable("GameVersion").stringValue);
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            informText.text = "Подключение к серверу...";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            informText.text = "Connecting to the server ...";
        }

        PhotonNetwork.JoinLobby();
    }
    /// <summary>
    /// Photon callback once the lobby is joined; it shows success and starts showServers to finish
    /// the login screens.
    /// </summary>
    private void OnJoinedLobby()
    {
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            informText.text = "Соединение установлено!";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            informText.text = "Connection successful!";
        }
        Debug.Log("coun " + PhotonNetwork.GetRoomList().Length);
        StartCoroutine(showServers());
    }
    private void OnDisconnectedFromPhoton()
    {
        Debug.Log("[Photon] Disconnected");
    }
}
