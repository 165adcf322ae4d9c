using System.Collections.Generic;
using UnityEngine;

namespace PhotonBlox
{
    /// <summary>
    /// Photon Utilities
    /// </summary>
    ///
    public class PhotonBloxUtils
    {
        /// <summary>
        /// Lets us cache the target if its used for send monomsg and PhotonNetwork.RaiseEvent.
        /// </summary>
        /// <param name="target"></param>
        ///
        public static void CacheTarget(GameObject target)
        {
            // A target is added only when cacheMonoMessages is on and the client is not in the
            // Joined state. The set is created on first use, and a target already in it is not
            // added again.
            if (PhotonPrefabCacheManager.Instance != null && PhotonPrefabCacheManager.Instance.cacheMonoMessages)
            {
                if (PhotonNetwork.SendMonoMessageTargets == null)
                {
                    PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>();
                }

                if (!PhotonNetwork.SendMonoMessageTargets.Contains(target) && PhotonNetwork.connectionStateDetailed != ClientState.Joined)
                {
                    PhotonNetwork.SendMonoMessageTargets.Add(target);
                }
            }
        }
    }
}
