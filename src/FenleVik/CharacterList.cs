/*
 * Rebuilds a clickable list of the player characters from PlayerManager, one toggle per entry
 * cloned from a template into the container. Clicking an entry makes every enabled CharacterSpot
 * show that index, and the entry matching the saved selection starts switched on.
 */
using DG.Tweening;
using plyGame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenleVik
{

    [RequireComponent(typeof(ToggleGroup))]
    public class CharacterList : MonoBehaviour
    {

        public GameObject itemTemplate;
        public Transform container;

        public bool useClassInfo;

        private ToggleGroup group;

        private void Awake()
        {
            group = GetComponent<ToggleGroup>();
        }

        // Use this for initialization
        void Start()
        {
            ShowList();
        }

        [ContextMenu("Show List")]
        public void ShowList()
        {
            gameObject.SetActive(true);

            // Old entries are removed before new ones are added; Destroy takes effect at the end
            // of the frame, so both sets coexist until then.
            foreach (Transform t in container)
            {
                Destroy(t.gameObject);
            }
            var list = PlayerManager.Instance.playerCharacters;
            // The template is activated so its clones start active, then it is deactivated again
            // after the loop so it stays hidden.
            itemTemplate.SetActive(true);

            // The index CharacterSpot saved under "characterId" wins over the spot's selection;
            // GetSelected returns -1 from a spot that has not shown anything yet.
            var s = PlayerPrefs.GetInt("characterId", CharacterSpot.GetSelected());

            for (int i = 0, j = list.Count; i < j; i++)
            {
                GameObject go = Instantiate(itemTemplate);
                go.transform.SetParent(container, false);
                PlayerManagerCharacterData data = list[i];

                Actor c = data.characterPrefab.GetComponent<Actor>();
                plyGame.ActorClass d = plyGame.ActorClassesAsset.Instance.GetDefinition(c.classId);

                var toggle = go.GetComponent<Toggle>();
                toggle.group = group;
                toggle.isOn = i == s;

                if (go.transform.Find("Text"))
                {
                    // useClassInfo picks the class definition's name and first sprite over the
                    // actor's own, so that definition needs at least one sprite.
                    go.transform.Find("Text").GetComponent<Text>().text = useClassInfo ? d.def.screenName : c.def.screenName;
                }
                if (go.transform.Find("Preview"))
                {
                    go.transform.Find("Preview").GetComponent<UnityEngine.UI.Image>().sprite = useClassInfo ? d.def.sprites[0] : c.def.sprites[0];
                }

                var et = go.AddComponent<EventTrigger>();

                // The loop variable is copied so each click callback keeps its own index; for
                // example, the third entry always sends 2.
                int index = i;

                EventTrigger.Entry entry = new EventTrigger.Entry
                {
                    eventID = EventTriggerType.PointerClick,
                    callback = new EventTrigger.TriggerEvent()
                };
                entry.callback.AddListener((BaseEventData eventData) => {
                    CharacterSpot.Show(index);
                });

                et.triggers.Add(entry);
            }
            itemTemplate.SetActive(false);
        }
    }
}
