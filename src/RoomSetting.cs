using UnityEngine;

/// <summary>
/// Holds a room name and an Updated flag for other scripts. Start and Update do nothing.
/// </summary>
public class RoomSetting : MonoBehaviour {

    public string roomName;
    public bool Updated;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
