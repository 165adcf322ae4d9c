// Stand-in for plyGame's global object and persistence: GameGlobal (assets, pause, Blox globals, save slots, load/save
// listeners and provider, string keys), LoadSaveProvider, IPersistable, PersistableObject, PlayerManager and its event handler.
using System.Collections.Generic;
using plyBloxKit;
using UnityEngine;

namespace plyGame
{
	public interface IPersistable
	{
		void Save(string key);
		void Load(string key);
		void DeleteSaveData(string key);
		void DisablePersistence();
	}

	// Saved keys, kept in PlayerPrefs.
	public class LoadSaveProvider
	{
		public void SetInt(string key, int v) { PlayerPrefs.SetInt(key, v); }
		public int GetInt(string key, int def) { return PlayerPrefs.GetInt(key, def); }
		public void SetString(string key, string v) { PlayerPrefs.SetString(key, v); }
		public string GetString(string key, string def) { return PlayerPrefs.GetString(key, def); }
		public void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
	}

	// Saves the IPersistable components of its object under "<slot>.<key>"; the key is the object's name unless UseCustomKey set one.
	public class PersistableObject : MonoBehaviour
	{
		public bool objectStartsActive = true, persistBloxLocalVars, persistPosition, persistRotation, persistScale, persistActiveState, persistDestroyedState;
		string customKey;

		public void UseCustomKey(string key) { customKey = key; }

		public void Save(string slot)
		{
			foreach (IPersistable p in GetComponents<IPersistable>()) p.Save(slot + "." + (string.IsNullOrEmpty(customKey) ? name : customKey));
		}

		public static void DisablePersistenceOn(GameObject go)
		{
			foreach (IPersistable p in go.GetComponents<IPersistable>()) p.DisablePersistence();
			foreach (PersistableObject po in go.GetComponents<PersistableObject>()) po.enabled = false;
		}
	}

	public class GameGlobal : MonoBehaviour
	{
		static GameGlobal instance;
		static int activeSlot;
		static List<System.Action<object, object[]>[]> loadSaveListeners = new List<System.Action<object, object[]>[]>();
		public static bool Paused;
		public List<ScriptableObject> assets = new List<ScriptableObject>();
		public LoadSaveProvider loadSaveProvider = new LoadSaveProvider();

		static GameGlobal() { Engine.Resetting += () => { Paused = false; activeSlot = 0; loadSaveListeners.Clear(); }; }

		public static GameGlobal Instance { get { return Create(); } }
		public static plyBloxGlobal BloxGlobal { get { return plyBloxGlobal.Instance; } }

		// The scene's GameGlobal, made (and kept across scenes) when there is none.
		public static GameGlobal Create()
		{
			if (instance == null) instance = FindObjectOfType<GameGlobal>();
			if (instance != null) return instance;
			instance = new GameObject("GameGlobal").AddComponent<GameGlobal>();
			DontDestroyOnLoad(instance.gameObject);
			return instance;
		}

		public T GetAsset<T>() where T : ScriptableObject { return (T)assets.Find(a => a is T); }

		internal T Asset<T>() where T : ScriptableObject
		{
			T a = GetAsset<T>();
			if (a == null) assets.Add(a = ScriptableObject.CreateInstance<T>());
			return a;
		}

		public static void RegisterLoadSaveListener(System.Action<object, object[]> onSave, System.Action<object, object[]> onLoad, System.Action<object, object[]> onDelete, System.Action<object, object[]> onCopy)
		{
			loadSaveListeners.Add(new[] { onSave, onLoad, onDelete, onCopy });
		}

		public static void SetActiveSaveSlot(int slot) { activeSlot = slot; }

		// Saves the persistable objects and calls the save listeners with (slot, 0), then stamps the slot's date and time.
		public static void SaveGameSession()
		{
			foreach (PersistableObject p in FindObjectsOfType<PersistableObject>()) if (p.enabled) p.Save(activeSlot.ToString());
			foreach (System.Action<object, object[]>[] l in loadSaveListeners.ToArray()) if (l[0] != null) l[0](Instance, new object[] { activeSlot, 0 });
			SetStringKey("slot" + activeSlot + ".datetime", System.DateTime.Now.ToString());
		}

		public static string GetSlotDateTime(int slot) { return GetStringKey("slot" + slot + ".datetime", ""); }
		public static void SetStringKey(string key, string v) { Instance.loadSaveProvider.SetString(key, v); }
		public static string GetStringKey(string key, string def) { return Instance.loadSaveProvider.GetString(key, def); }
		public static void DeleteKey(string key) { Instance.loadSaveProvider.DeleteKey(key); }
	}

	[System.Serializable]
	public class PlayerManagerCharacterData
	{
		public GameObject characterPrefab;
		public List<GameObject> artPrefabs = new List<GameObject>();
	}

	public class PlayerManager : ScriptableObject
	{
		public List<PlayerManagerCharacterData> playerCharacters = new List<PlayerManagerCharacterData>();
		public GameObject defaultPlayerFab;
		public int defaultCharaIdx, defaultCharaArtIdx;
		public static PlayerManager Instance { get { return GameGlobal.Instance.Asset<PlayerManager>(); } }
	}

	public class EventHandler_PlayerManager : plyEventHandler
	{
		// Runs the blox's "On Player Created" events.
		public void OnPlayerCreated() { EventHandler_Item.Run(bloxObject, "On Player Created"); }
	}
}
