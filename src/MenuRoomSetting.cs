/*
 * Holds only inspector references for the menu's room screens: the panels, the warning and success
 * sounds, and the profile toggle and credit text; it has no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuRoomSetting : MonoBehaviour
{
	[Header("Panels")]
	public GameObject mainMenuStopPanel;
	public GameObject singleGamePanel;
	public GameObject randomGamePanel;
	public GameObject createRoomPanel;
	public GameObject findRoomPanel;
	public GameObject profilePanel;
	public GameObject loadingBDpanel;

	[Header("Sounds")]
	public AudioSource snd_warning;
	public AudioSource snd_succesfully;

	[Header("Profile")]
	public Toggle profileToggleInform;
	public Text credit;
}
