/*
 * Checks on start, and whenever CheckGameVers is called, that the game matches the server's
 * version. It disables the check button and sets a waiting label in the stored language, then
 * downloads text expected as "version|url". If the first field differs from the plyBlox global
 * GameVersion, the update and error windows open; otherwise the checking window closes after a
 * second. If the reply is empty or has no "|" and no version is stored yet, the checking window
 * reappears after a second with the button re-enabled for a retry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CheckGameVersion : MonoBehaviour
{
    public string version;
    public GameObject updateWindow;
    public GameObject versionErrorWindow;
    public GameObject checkVersionWindow;
    [Space(10)]
    public Button checkButton;
    private string updateUrl;
    string url = "http://game-server.example/seriousGame/php/version.txt";

    void Start()
    {
        CheckGameVers();
    }
    IEnumerator CheckVersion()
    {
        WWW w = new WWW(url);
        yield return w;
        if (w.text != string.Empty && w.text.Contains("|"))
        {
            // A reply "1.2|site" gives version "1.2" and updateUrl "site"; any fields after the
            // second are ignored.
            string[] arr = w.text.Split("|"[0]);
            Debug.Log("Actual version: " + arr[0]);
            version = arr[0]; updateUrl = arr[1];
            if (arr[0] != plyBloxKit.plyBloxGlobal.Instance.GetVariable("GameVersion").stringValue)
            {
                updateWindow.SetActive(true);
                versionErrorWindow.SetActive(true);
                checkVersionWindow.SetActive(false);
            }else{
                yield return new WaitForSeconds(1f);
                checkVersionWindow.SetActive(false);
            }
            // Reached with an empty version only when the reply starts with "|", e.g. "|x".
            if(version == string.Empty){
                // Error version
                yield return new WaitForSeconds(1f);
                checkVersionWindow.SetActive(true);
                if(PlayerPrefs.GetString("Language", "English")=="Russian"){
                    checkButton.transform.GetChild(1).GetComponent<Text>().text = "Проверить версию";
                }else if(PlayerPrefs.GetString("Language", "English")=="English") {
                    checkButton.transform.GetChild(1).GetComponent<Text>().text = "Check version";
                }
                checkButton.interactable = true;
            }
        }
        else
        {
            // A version kept from an earlier successful check skips this, leaving the button
            // disabled after a failed download.
            if(version == string.Empty){
                yield return new WaitForSeconds(1f);
                checkVersionWindow.SetActive(true);
                if(PlayerPrefs.GetString("Language", "English")=="Russian"){
                    checkButton.transform.GetChild(1).GetComponent<Text>().text = "Проверить версию";
                }else if(PlayerPrefs.GetString("Language", "English")=="English") {
                    checkButton.transform.GetChild(1).GetComponent<Text>().text = "Check version";
                }
                checkButton.interactable = true;
            }
        }
    }
    public void CheckGameVers()
    {
        StartCoroutine(CheckVersion());
        // Runs after the coroutine starts, but that coroutine is already paused on the download,
        // so this label is what shows while waiting. Languages other than Russian and English keep
        // the old text.
        if(PlayerPrefs.GetString("Language", "English")=="Russian"){
            checkButton.transform.GetChild(1).GetComponent<Text>().text = "Проверка...";
        }else if(PlayerPrefs.GetString("Language", "English")=="English") {
            checkButton.transform.GetChild(1).GetComponent<Text>().text = "Check...";
        }
        checkButton.interactable = false;
    }
    public void UpdateGame(){
        // Opens the address parsed from the last reply containing "|"; until such a reply arrives,
        // updateUrl is unset.
        Application.OpenURL(updateUrl);
    }
}
