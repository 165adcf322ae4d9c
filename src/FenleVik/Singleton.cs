using UnityEngine;

namespace FenleVik
{
    /// <summary>
    /// Generics create a new Singleton history for each different object type. Use any time you need to call some other script without making an instance of it.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {

        private static T mInst;

        /// <summary>
        /// Gets an instance of the T script. If it doesn't exist, one is created.
        /// </summary>
        /// <example>
        /// <code>
        /// TestScript.Instance.TestFunction();
        /// </code>
        /// </example>
        public static T Instance
        {
            get
            {
                // After the application quits, Instance returns null and does not build a new object.
                if (applicationIsQuitting)
                {
                    return null;
                }
                if (mInst == null)
                {
                    // Searches the scene before creating one, so an instance placed in the scene
                    // is reused.
                    mInst = GameObject.FindObjectOfType<T>();
                }

                if (mInst == null && Application.isPlaying) // "Application.isPlaying" condition avoids the creation of gameObjects outside playmode.
                {
                    GameObject go = new GameObject(typeof(T) + "");

                    // The created object is kept across scene loads.
                    DontDestroyOnLoad(go);
                    mInst = go.AddComponent<T>();
                }
                return mInst;
            }
        }

        /// <summary>
        /// Use this to make sure there is an instance available even if the object doesn't exist in the scene.
        /// </summary>
        /// <example>
        /// <code>
        /// void Awake()
        /// {
        ///     Singleton{T}.ForceCreate();
        /// }
        /// </code>
        /// </example>
        public static void ForceCreate()
        {
            // doing this will force the singleton to initialize. Otherwise it doesn't until you ask for its instance.

            if (Instance == null)
            {
                // Looks for an object named after the type, the same name the getter gives to
                // objects it creates.
                var go = GameObject.Find(typeof(T) + "");
                mInst = go != null ? go.GetComponent<T>() : null;
               
                if (mInst == null)
                {
                    go = new GameObject(typeof(T) + "");
                    // Outside play mode the object is still created, but DontDestroyOnLoad is only
                    // called while playing.
                    if (Application.isPlaying)
                    {
                        DontDestroyOnLoad(go);
                    }
                    mInst = go.AddComponent<T>();
                }
            }
        }

        protected virtual void Awake()
        {
            if (mInst != null && mInst != this)
            {
                // The newer object wins: an existing instance's whole GameObject is destroyed at
                // once. mInst is not set to this, so the next Instance call finds it through the
                // scene search.
                DestroyImmediate(mInst.gameObject);
            }
        }

        public static bool HasInstance
        {
            get
            {
                return !IsDestroyed;
            }
        }

        public static bool IsDestroyed
        {
            get { return mInst == null; }
        }


        protected virtual void OnDestroy()
        {
            mInst = null;
        }

        protected virtual void OnApplicationQuit()
        {
            mInst = null;
            applicationIsQuitting = true;
        }

        private static bool applicationIsQuitting = false;
    }

}
