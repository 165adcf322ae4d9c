/*
 * Creates notification prefabs under a panel, and tells plyGame's input when a touch lands on UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI : MonoBehaviour
{ 
    public Transform notificationPanel;

    [Header("Prefs")]
    public GameObject notifcationPref;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    protected void Update()
    {
        // Only the first touch is tested. When it is over an EventSystem object, plyGame's
        // MouseInputHandled flag is set.
        if (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            plyGame.plyInput.MouseInputHandled = true;
    }

    public void ShowNotification(string text)
    {
        GameObject notfPref = Instantiate(notifcationPref, notificationPanel);
        notfPref.transform.GetChild(0).GetComponent<Text>().text = text;
    }

    public void ShowNotification(string text, Sprite icon)
    {
        GameObject notfPref = Instantiate(notifcationPref, notificationPanel);
        notfPref.transform.GetChild(0).GetComponent<Text>().text = text;
        // The icon at Text/Image is set and activated here; the text-only overload leaves it as
        // the prefab has it.
        notfPref.transform.Find("Text/Image").GetComponent<Image>().sprite = icon;
        notfPref.transform.Find("Text/Image").gameObject.SetActive(true);
    }
}
