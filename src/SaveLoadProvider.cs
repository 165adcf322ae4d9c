/*
 * Keeps this object alive across scene loads and makes sure a storage folder exists. On Android
 * and iOS the folder is under persistentDataPath, and elsewhere under dataPath, each with an
 * /Assets/ subfolder.
 */
using System.IO;
using UnityEngine;

public class SaveLoadProvider : MonoBehaviour
{
	private string path;
	private string filePath;

	private void Start()
	{
		DontDestroyOnLoad(gameObject);

		Debug.Log("[SaveLoad] Platform = Android");
		path = ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			? Application.persistentDataPath
			: Application.dataPath) + "/Assets/";

		filePath = path + "Asset.assets";

		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}

		if (!File.Exists(filePath))
		{

		}
	}

	private void Update()
	{

	}
}
