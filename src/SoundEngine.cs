/*
 * Singleton set in Awake that, on UpdateSound, tells each active VolumeSetting in the scene to
 * reapply its volume.
 */
using UnityEngine;

public class SoundEngine : MonoBehaviour {

	public static SoundEngine _instance = null;

    public static SoundEngine Instance
    {
        get
        {
            // Logs an error but still returns null when no instance has woken yet.
            if (_instance == null)
                Debug.LogError("[Vibra] Vibration error!");
            return _instance;
        }
    }

	void Awake(){
		_instance = this;
	}

	void Start () {
	}

	void Update () {
	}

	public void UpdateSound(){
		VolumeSetting[] obj = FindObjectsOfType(typeof(VolumeSetting)) as VolumeSetting[];
		foreach (VolumeSetting v in obj){
			v.UpdateSoundVolume();
		}
	}
}
