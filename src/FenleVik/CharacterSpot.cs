using DG.Tweening;
using plyBloxKit;
using plyGame;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenleVik
{
    /// <summary>
    /// Allows showing the characters in the game in your menu.
    /// </summary>
    public class CharacterSpot : MonoBehaviour
    {
        /// <summary>
        /// Unity Event hat contains the character's Actor component for other calculations.
        /// </summary>
        [Serializable]
        public class OnCharacterDisplay : UnityEvent<Actor>
        {

        }

        public bool useParentLayer;

        /// <summary>
        /// Used to call an event when a character is displayed using this spot.
        /// </summary>
        public OnCharacterDisplay onCharacterDisplay;

        /// <summary>
        /// Used to ignore specific components on the character prefab.
        /// </summary>
        public MonoBehaviour[] ignoreMonobehaviours;

        /// <summary>
        /// Used to do events with a character list, like highlight the selected character.
        /// </summary>
        private CharacterListHandler mHandler;

        /// <summary>
        /// The last enabled spot.
        /// </summary>
        public static CharacterSpot Instance { get; private set; }

        /// <summary>
        /// Looked up lazily and cached, since the handler component is optional.
        /// </summary>
        private CharacterListHandler eventHandler
        {
            get
            {
                if(mHandler == null)
                {
                    mHandler = GetComponent<CharacterListHandler>();
                }
                return mHandler;
            }
        }

        /// <summary>
        /// The current character being displayed.
        /// </summary>
        public Actor actor;

        /// <summary>
        /// Keeps track of the selected index.
        /// </summary>
        public int selected = -1;

        /// <summary>
        /// Key under which the selected index is saved.
        /// </summary>
        public string prefKey = "characterId";
        public string globalVar = "charDisplay";

        /// <summary>
        /// True only when the last ShowCharacter call actually built a new model; it is passed on
        /// to the list handler.
        /// </summary>
        private bool isNew;

        /// <summary>
        /// Resets the selection.
        /// </summary>
        void Awake()
        {
            // With -1 the first ShowCharacter call always builds a model, because no real index
            // equals it.
            selected = -1;
        }

        private void OnEnable()
        {
            if(!list.Contains(this))
            {
                list.Add(this);
            }
            // The last spot to be enabled becomes Instance; disabling a spot leaves Instance
            // pointing at it.
            Instance = this;
            // Shows the saved index for prefKey, or index 0 when nothing has been saved.
            ShowCharacter(PlayerPrefs.GetInt(prefKey, 0));
        }

        private void OnDisable()
        {
            if (list.Contains(this))
            {
                list.Remove(this);
            }
            if (ActorHandler.Current)
            {
                // Asks the current player handler to recheck its instance half a second after a
                // spot goes away.
                ActorHandler.Current.Invoke("CheckInstance", 0.5f);
            }
        }

        private void SetupPrefab(GameObject go)
        {
            go.transform.SetParent(transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localEulerAngles = Vector3.zero;
            // Components are stripped only in play mode, so the preview is an inert model that
            // does not drive cameras, input or physics.
            if (Application.isPlaying)
            {
                DisableComponents(go);
                // Runs on the root and again on each direct child, even though DisableComponents
                // already searches children.
                foreach (Transform t in go.transform)
                {
                    DisableComponents(t.gameObject);
                }

                // Destroy components inside, because they're not needed.
                if (go.GetComponent<ThirdPersonCamera>())
                {
                    Destroy(go.GetComponent<ThirdPersonCamera>());
                }
                if (go.GetComponent<TopDownCamera>())
                {
                    Destroy(go.GetComponent<TopDownCamera>());
                }
                if (go.GetComponent<PlayerTopDownCamera>())
                {
                    Destroy(go.GetComponent<PlayerTopDownCamera>());
                }
                if (go.GetComponent<Actor>())
                {
                    // Stops the preview actor from running its own death detection.
                    go.GetComponent<Actor>().autoDetectDeath = false;
                }
                // Looked up by type name string, so these types are matched without a compile-time
                // reference to them.
                if (go.GetComponent("melnedor.ThirdPersonCamera"))
                {
                    Destroy(go.GetComponent("melnedor.ThirdPersonCamera"));
                }
                if (go.GetComponent<ItemBag>())
                {
                    Destroy(go.GetComponent<ItemBag>());
                }
                if (go.GetComponent("PhotonCharacter"))
                {
                    Destroy(go.GetComponent("PhotonCharacter"));
                }
                if (go.GetComponent<CharacterController>())
                {
                    go.GetComponent<CharacterController>().enabled = false;
                }
                if (go.GetComponent<PlayerBaseController>())
                {
                    go.GetComponent<PlayerBaseController>().enabled = false;
                    // Clears the global player if it is this preview copy, so gameplay code does
                    // not pick up the display model.
                    if(Player.Instance == go.GetComponent<PlayerBaseController>())
                    {
                        Player.Instance = null;
                    }
                }
                if (go.GetComponent<CharacterControllerBase>())
                {
                    go.GetComponent<CharacterControllerBase>().enabled = false;
                }
                if (go.GetComponent<Rigidbody>())
                {
                    go.GetComponent<Rigidbody>().isKinematic = true;
                }
            }

            if(useParentLayer)
            {
                // Moves the model to this spot's layer so a camera that draws only that layer can
                // render it.
                ActorHandler.SetLayer(gameObject.layer, go.transform);
            }
        }

        bool Ignore(MonoBehaviour m)
        {

            for (int i = 0, j = ignoreMonobehaviours.Length; i < j; i++)
            {
                // Matches on exact type only; subclasses of an ignored type are still disabled.
                if (ignoreMonobehaviours[i].GetType() == m.GetType()) return true;
            }
            return false;
        }

        void DisableComponents(GameObject go)
        {

            var monos = go.GetComponentsInChildren<MonoBehaviour>();
            for (int i = 0, j = monos.Length; i < j; i++)
            {
                MonoBehaviour m = monos[i];
                // Actor and plyBlox stay enabled so the model keeps its data and logic graphs.
                // Animator is not a MonoBehaviour, so that test never matches.
                if (m.GetType() != typeof(Animator) && m.GetType() != typeof(plyBlox) && m.GetType() != typeof(Actor) && !Ignore(m))
                {
                    m.enabled = false;
                }
            }

            var cols = go.GetComponentsInChildren<Collider>();
            for (int i = 0, j = cols.Length; i < j; i++)
            {
                // All colliders are turned off so the preview cannot be hit or clicked as a world
                // object.
                cols[i].enabled = false;
            }
        }

        IEnumerator WaitToShow(int index)
        {
            while(PlayerManager.Instance == null)
            {
                yield return null;
            }
            ShowCharacter(index);
        }

        /// <summary>
        /// Shows a character for that specific spot. 
        /// </summary>
        /// <remarks>
        /// You'll likely only use this to show characters when clicking a character list.
        /// </remarks>
        /// <param name="index"></param>
        public void ShowCharacter(int index)
        {
            if(PlayerManager.Instance == null)
            {
                // PlayerManager may be created after this spot is enabled, so showing is retried
                // once it exists.
                StartCoroutine(WaitToShow(index));
                return;
            }
            isNew = false;
            // Showing the index that is already on display skips rebuilding but still fires the
            // display events.
            if(index != selected)
            {
                // The index is not range-checked; a saved index past the end of the list throws.
                PlayerManagerCharacterData prefab = PlayerManager.Instance.playerCharacters[index];
                foreach (Transform t in transform)
                {
                    Destroy(t.gameObject);
                }
                GameObject go = Instantiate(prefab.characterPrefab);
                actor = go.GetComponent<Actor>();
                SetupPrefab(go);
                // Saves the choice so the next OnEnable shows the same character.
                PlayerPrefs.SetInt(prefKey, index);
                selected = index;
                isNew = true;
            }
            // StopCoroutine is given a new enumerator here, so it does not stop the run already
            // started.
            StopCoroutine(ExecuteEvent());
            StartCoroutine(ExecuteEvent());
        }

        static List<CharacterSpot> list = new List<CharacterSpot>();

        /// <summary>
        /// Updates all CharacterSpots to show the character at this index.
        /// </summary>
        /// <param name="index"></param>
        public static void Show(int index)
        {
            // Updates every enabled spot, while CharacterItem updates only Instance.
            for (int i = 0, j = list.Count; i < j; i++)
            {
                list[i].ShowCharacter(index);
            }
        }

        /// <summary>
        /// Gets the last selected character on this spot. 
        /// </summary>
        /// <remarks>
        /// A use for this would be going from Main Menu to Character Select so the spot is showing the same character.
        /// </remarks>
        /// <returns></returns>
        public static int GetSelected()
        {
            // Returns the first spot that still exists, or 0 when there is none; the value can be
            // -1 before anything has been shown.
            int s = 0;
            for (int i = 0, j = list.Count; i < j; i++)
            {
                if(list[i])
                {
                    s = list[i].selected;
                    return s;
                }
            }
            return s;
        }

        IEnumerator ExecuteEvent()
        {
            // Listeners are called at the end of the frame, after the old model's deferred Destroy
            // has taken effect.
            yield return new WaitForEndOfFrame();
            if(eventHandler != null)
            {
                eventHandler.OnShow(selected, actor, isNew);
            }
            if (onCharacterDisplay != null)
            {
                onCharacterDisplay.Invoke(actor);
            }
        }
    }
}
