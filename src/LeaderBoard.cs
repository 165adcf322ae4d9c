/*
 * Fetches a leaderboard as one pipe-separated string whenever this object is enabled and writes it
 * into up to ten prebuilt rows under list. OnEnable shows the loading panel and starts
 * LoadingLeaderBoard. That coroutine waits for the web reply, fills a row for each complete pair
 * of values, then hides the loading panel. CloseLeaderBoard switches menu panels through the
 * scene's _ENGINE_ object and deactivates this object, which runs OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoard : MonoBehaviour {
    public GameObject loadingPanel;
    /// <summary>
    /// Parent of the rows: row k is child k, and each row needs a Text component on its children 1
    /// and 2.
    /// </summary>
    public Transform list;
    public Button refreshButton;
    [Space(5)] public String id1;
    public String nick1;
    public String kill1;
    [Space(5)] public String id2;
    public String nick2;
    public String kill2;
    [Space(5)] public String id3;
    public String nick3;
    public String kill3;
    [Space(5)] public String id4;
    public String nick4;
    public String kill4;
    [Space(5)] public String id5;
    public String nick5;
    public String kill5;
    [Space(5)] public String id6;
    public String nick6;
    public String kill6;
    [Space(5)] public String id7;
    public String nick7;
    public String kill7;
    [Space(5)] public String id8;
    public String nick8;
    public String kill8;
    [Space(5)] public String id9;
    public String nick9;
    public String kill9;
    [Space(5)] public String id10;
    public String nick10;
    public String kill10;
    
    private const string php = "http://scores.example/game/php/Read.php";

    private void OnEnable() {
        loadingPanel.SetActive(true);
        StartCoroutine(LoadingLeaderBoard());
    }

    private void OnDisable() {
        // Turning the loading panel on while closing means it is already up when the object is
        // enabled again.
        loadingPanel.SetActive(true);
    }

    IEnumerator LoadingLeaderBoard() {
        WWW www = new WWW(php);
        // Suspends the coroutine until the request finishes, so the loading panel stays visible
        // until the rows below are written.
        yield return www;
        string s = www.text;
        // Element 0 is never shown; row k takes elements 2k+1 and 2k+2. For example
        // "x|Ann|12|Bob|9" splits into five elements, so rows 0 and 1 are filled and the row 2
        // check (length at least 7) fails.
        string[] array = s.Split('|');

        // Rows past the data are not touched, so they keep whatever text and active state they had
        // before.
        if (array.Length >= 3) {
            list.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = array[1];
            list.GetChild(0).transform.GetChild(2).GetComponent<Text>().text = array[2];
            list.GetChild(0).gameObject.SetActive(true);
        }

        if (array.Length >= 5) {
            list.GetChild(1).transform.GetChild(1).GetComponent<Text>().text = array[3];
            list.GetChild(1).transform.GetChild(2).GetComponent<Text>().text = array[4];
            list.GetChild(1).gameObject.SetActive(true);
        }

        if (array.Length >= 7) {
            list.GetChild(2).transform.GetChild(1).GetComponent<Text>().text = array[5];
            list.GetChild(2).transform.GetChild(2).GetComponent<Text>().text = array[6];
            list.GetChild(2).gameObject.SetActive(true);
        }

        if (array.Length >= 9) {
            list.GetChild(3).transform.GetChild(1).GetComponent<Text>().text = array[7];
            list.GetChild(3).transform.GetChild(2).GetComponent<Text>().text = array[8];
            list.GetChild(3).gameObject.SetActive(true);
        }

        if (array.Length >= 11) {
            list.GetChild(4).transform.GetChild(1).GetComponent<Text>().text = array[9];
            list.GetChild(4).transform.GetChild(2).GetComponent<Text>().text = array[10];
            list.GetChild(4).gameObject.SetActive(true);
        }

        if (array.Length >= 13) {
            list.GetChild(5).transform.GetChild(1).GetComponent<Text>().text = array[11];
            list.GetChild(5).transform.GetChild(2).GetComponent<Text>().text = array[12];
            list.GetChild(5).gameObject.SetActive(true);
        }

        if (array.Length >= 15) {
            list.GetChild(6).transform.GetChild(1).GetComponent<Text>().text = array[13];
            list.GetChild(6).transform.GetChild(2).GetComponent<Text>().text = array[14];
            list.GetChild(6).gameObject.SetActive(true);
        }

        if (array.Length >= 17) {
            list.GetChild(7).transform.GetChild(1).GetComponent<Text>().text = array[15];
            list.GetChild(7).transform.GetChild(2).GetComponent<Text>().text = array[16];
            list.GetChild(7).gameObject.SetActive(true);
        }

        if (array.Length >= 19) {
            list.GetChild(8).transform.GetChild(1).GetComponent<Text>().text = array[17];
            list.GetChild(8).transform.GetChild(2).GetComponent<Text>().text = array[18];
            list.GetChild(8).gameObject.SetActive(true);
        }

        if (array.Length >= 21) {
            list.GetChild(9).transform.GetChild(1).GetComponent<Text>().text = array[19];
            list.GetChild(9).transform.GetChild(2).GetComponent<Text>().text = array[20];
            list.GetChild(9).gameObject.SetActive(true);
        }
        // Reached only after parsing, so the loading panel hides once the rows are set.
        loadingPanel.SetActive(false);
    }

    public void CloseLeaderBoard() {
        // Finds _ENGINE_ by name on each line, so the scene must hold an object with that name
        // carrying MenuRoomSetting.
        GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().mainMenuStopPanel.SetActive(false);
        GameObject.Find("_ENGINE_").GetComponent<MenuRoomSetting>().singleGamePanel.SetActive(true);
        // Deactivating runs OnDisable, which turns the loading panel back on.
        this.gameObject.SetActive(false);
    }
}
