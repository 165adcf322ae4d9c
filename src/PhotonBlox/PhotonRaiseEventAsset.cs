/*
 * Holds the project's list of named custom event definitions and finds them by name. Instance
 * looks the asset up through GameGlobal once. If that fails, it creates an empty in-memory
 * instance and caches whichever result it got. GetDefinition scans the list and returns the first
 * entry whose name matches exactly, or null for a null, empty or unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PhotonBlox
{
    /// <summary>
    /// Global singleton for Custom Event Calls in Photon Network
    /// </summary>
    [System.Serializable]
    public class PhotonRaiseEventAsset : ScriptableObject
    {
        static PhotonRaiseEventAsset _instance;

        [HideInInspector]
        public List<PhotonRaiseEventData> events = new List<PhotonRaiseEventData>();
        /// <summary>
        /// Static Instance of the Asset
        /// </summary>
        public static PhotonRaiseEventAsset Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The lookup repeats only while _instance is null, and the fallback below
                    // fills it, so after the first call the cached object is returned.
                    _instance = plyGame.GameGlobal.Instance.GetAsset<PhotonRaiseEventAsset>();

                    if (_instance == null)
                    {
                        _instance = CreateInstance<PhotonRaiseEventAsset>();
                    }
                }
                return _instance;
            }
        }
        public PhotonRaiseEventData GetDefinition(string eventName)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return null;
            }

            for (int i = 0; i < events.Count; i++)
            {
                if (events[i].eventName == eventName)
                {
                    return events[i];
                }
            }
            return null;
        }
    }
}
