/*
 * Mutes or unmutes this object's AudioSource from a stored player preference chosen by type; Awake
 * applies it once, and UpdateSoundVolume can be called again after the preference changes.
 */
using UnityEngine;
using plyCommon;
using plyGame;

public class VolumeSetting : MonoBehaviour
{
    public enum Type
    {
        Music,
        Sound
    }
    public Type type;
    void Awake()
    {
        UpdateSoundVolume();
    }

    void Start()
    {

    }
	
	public void UpdateSoundVolume ()
    {
        if (type == Type.Music)
        {
            // A missing key reads as 1, so volume stays full until a 0 is saved.
            if (PlayerPrefs.GetInt("Music", 1) == 0) transform.GetComponent<AudioSource>().volume = 0;
            else transform.GetComponent<AudioSource>().volume = 1;
        }
        else if (type == Type.Sound)
        {
            if (PlayerPrefs.GetInt("Sound", 1) == 0) transform.GetComponent<AudioSource>().volume = 0;
            else transform.GetComponent<AudioSource>().volume = 1;
        }
    }
}
