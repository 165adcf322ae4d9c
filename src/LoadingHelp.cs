/*
 * Shows one randomly chosen help line on this object's Text component when it wakes: Russian lines
 * if the saved "Language" preference is "Russian", English lines if it is "English" or unset, and
 * the existing text otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LoadingHelp : MonoBehaviour
{
    public string[] engHelp;
    public string[] rusHelp;

    private void Awake()
    {
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            int x = UnityEngine.Random.Range(0, rusHelp.Length);
            transform.GetComponent<Text>().text = rusHelp[x];
            return;
        }
        if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            int x = UnityEngine.Random.Range(0, engHelp.Length);
            transform.GetComponent<Text>().text = engHelp[x];
            return;
        }

    }

}
