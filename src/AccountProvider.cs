/*
 * Holds the player's account, match settings and referral data in one scene-surviving instance,
 * and reports game events to a server script. Each public reporting method picks a server method
 * name and starts a coroutine. That coroutine posts the login, either the password or, for the
 * leaderboard, the device id, the method name and an optional data field to the shared endpoint.
 * It then waits for the reply and splits it on commas. Data only returns an instance after Awake
 * has run. Credit changes locally before any reply, and offline games keep their credit in
 * PlayerPrefs instead of posting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AccountProvider : MonoBehaviour
{
    public string NickName;
    public string Password;
    [Space(7)]
    public int credit;
    [Space(7)]
    public string gameType;
    public int maxPlayers;
    [Space(7)]
    public string Skin;
    public string NickColor;
    public string BulletColor;
    public string ads;
    /// <summary>
    /// Single endpoint shared by every request in this class; the method form field tells the
    /// server which action to perform.
    /// </summary>
    const string php = "https://game-server.example/seriousGame/php/Serious_saveCharProp.php";
    string deviceId;
    public static AccountProvider _instance = null;
    /// <summary>
    /// Returns whatever Awake last stored; before any Awake it logs an error and still returns
    /// null, so callers reached that early get null.
    /// </summary>
    public static AccountProvider Data {
        get {
            if (_instance == null) Debug.LogError("[AccountProvider] Vibration error!");
            return _instance;
        }
    }

    [Header("Statistics")]
    public int totalTime;
    public int maxTime;
    [Header("Referral")]
    public string myRefCode;
    public string invRefCode;
    public float refTime;
    public float refKill;
    public bool refReward = true;

    private void Awake()
    {
        // Keeps this object and its fields alive across scene loads, so account data set in one
        // scene is still readable in the next.
        DontDestroyOnLoad(gameObject);
        // Cached once here and sent as data2 by the leaderboard request in place of the password.
        deviceId = SystemInfo.deviceUniqueIdentifier;
        // Every Awake overwrites the static, so if a second instance wakes, Data points at the
        // newer one.
        _instance = this;
    }
    #region Counting
    /// <summary>
    /// Only "random" and "self" map to server methods; any other value, including null, sends
    /// nothing.
    /// </summary>
    public void SetStatisticsGame(string type)
    {
        if (type == "random") StartCoroutine(BD_SetStatisticsGame("SetRandomGame"));
        else if (type == "self") StartCoroutine(BD_SetStatisticsGame("SetSelfGame"));
    }

    IEnumerator BD_SetStatisticsGame(string method)
    {
        WWWForm form = new WWWForm();
        form.AddField("login", NickName);
        form.AddField("pass", Password);
        form.AddField("method", method);
        WWW w = new WWW(php, form);
        yield return w;
        // Splits on the comma character: a reply "x,ok" gives ["x","ok"] and passes the check
        // below, while a reply with no comma gives one element and fails it.
        string[] arr = w.text.Split(","[0]);
        if (arr.Length > 1 && arr[1] == "ok")
        {
        }
    }
    /// <summary>
    /// Only "total" and "max" are recognised; other values send nothing.
    /// </summary>
    public void SetGameTime(string type, int time)
    {
        if (type == "total") StartCoroutine(BD_SetGameTime("SetTotalTime", time));
        else if (type == "max") StartCoroutine(BD_SetGameTime("SetMaxTime", time));
    }
    IEnumerator BD_SetGameTime(string method, int time)
    {
        WWWForm form = new WWWForm();
        form.AddField("login", NickName);
        form.AddField("pass", Password);
        form.AddField("method", method);
        form.AddField("data", time);
        WWW w = new WWW(php, form);
        yield return w;
        string[] arr = w.text.Split(","[0]);
        if (arr.Length > 1 && arr[1] == "ok")
        {
        }
    }
    /// <summary>
    /// The local credit drops at once, whatever the server later answers. Offline, the stored
    /// "SingleCredit" (default 0) is reduced instead of posting: stored 50 with count 20 leaves 30.
    /// Nothing stops either value going below zero.
    /// </summary>
    public void MinusCredit(int count)
    {
        credit -= count;
        if (gameType == "offlineGame")
        {
            PlayerPrefs.SetInt("SingleCredit", PlayerPrefs.GetInt("SingleCredit", 0) - count);
        }
        else
        {
            StartCoroutine(BD_MinusCredit("MinusCredit", count));
        }
    }
    IEnumerator BD_MinusCredit(string method, int count)
    {
        WWWForm form = new WWWForm();
        form.AddField("login", NickName);
        form.AddField("pass", Password);
        form.AddField("method", method);
        form.AddField("data", count);
        WWW w = new WWW(php, form);
        yield return w;
        string[] arr = w.text.Split(","[0]);
        if (arr.Length > 1 && arr[1] == "ok")
        {
        }
    }
    public void SetKillCount(int count)
    {
        StartCoroutine(BD_SetGameKill("SetKill", count));
    }
    /// <summary>
    /// Unlike the other reports, this one is identified by device id rather than password.
    /// </summary>
    public void SetKillToLeaderboard(int count)
    {
        StartCoroutine(BD_SetToLeaderBoard("SetToLeaderboard", count));
    }
    IEnumerator BD_SetGameKill(string method, int count)
    {
        WWWForm form = new WWWForm();
        form.AddField("login", NickName);
        form.AddField("pass", Password);
        form.AddField("method", method);
        form.AddField("data", count);
        WWW w = new WWW(php, form);
        yield return w;
        string[] arr = w.text.Split(","[0]);
        if (arr.Length > 1 && arr[1] == "ok")
        {
        }
    }

    IEnumerator BD_SetToLeaderBoard(string method, int kills)
    {
        Debug.Log("Saving in leader");
        WWWForm form = new WWWForm();
        form.AddField("login", NickName);
        // The device id travels as data2 and no pass field is sent.
        form.AddField("data2", deviceId);
        form.AddField("method", method);
        form.AddField("data", kills);
        WWW w = new WWW(php, form);
        yield return w;
        string[] arr = w.text.Split(","[0]);
        if (arr.Length > 1 && arr[1] == "ok")
        {
            // The only reply branch in this class that acts on "ok".
            Debug.Log("Save leaderboard");
        }
    }
    public void SetVictory()
    {
        StartCoroutine(BD_SetVictory("SetVictory"));
    }

    IEnumerator BD_SetVictory(string method)
    {
        WWWForm form = new WWWForm();
        form.AddField("login", NickName);
        form.AddField("pass", Password);
        form.AddField("method", method);
        WWW w = new WWW(php, form);
        yield return w;
        string[] arr = w.text.Split(","[0]);
        if (arr.Length > 1 && arr[1] == "ok")
        {
        }
    }
    public void SetDeath()
    {
        StartCoroutine(BD_SetDeath("SetDeath"));
    }
    IEnumerator BD_SetDeath(string method)
    {
        WWWForm form = new WWWForm();
        form.AddField("login", NickName);
        form.AddField("pass", Password);
        form.AddField("method", method);
        WWW w = new WWW(php, form);
        yield return w;
        string[] arr = w.text.Split(","[0]);
        if (arr.Length > 1 && arr[1] == "ok")
        {
        }
    }
    #endregion Counting
    #region Referral
    /// <summary>
    /// Подключение системы рефералов. Вызывать только игроку, отправляет в БД его код, а так же его введенный код.
    /// </summary>
    public void SetReferralReward()
    {
        // StartCoroutine runs the coroutine up to its first yield, so the form is built from the
        // current referral codes before credit and refReward change. The +100 and the flag are
        // applied without waiting for the server reply.
        StartCoroutine(BD_ReferralReward("ReferralReward"));
        credit += 100;
        refReward = true;
    }
    IEnumerator BD_ReferralReward(string method)
    {
        WWWForm form = new WWWForm();
        form.AddField("login", NickName);
        form.AddField("pass", Password);
        form.AddField("method", method);
        // data carries the player's own code, and data2 carries the code they entered.
        form.AddField("data", myRefCode);
        form.AddField("data2", invRefCode); // reff id, who invite me !!!
        WWW w = new WWW(php, form);
        yield return w;
        string[] arr = w.text.Split(","[0]);
        if (arr.Length > 1 && arr[1] == "ok")
        {
        }
    }
    #endregion Referral
}
