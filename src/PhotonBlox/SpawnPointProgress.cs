/*
 * Shows a PhotonSpawnPoint's wave progress on a slider and labels. GetTarget binds to the assigned
 * or first active spawn point and subscribes to its spawning, spawned, kill, initialization and
 * clear events. Nearly every event funnels into UpdateProgress, which reads the spawn point's
 * counts and formats the label according to displayType. When a point is cleared, the component
 * unbinds and rebinds to the next active one, and OnJoinedRoom performs the first binding.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using plyGame;

namespace PhotonBlox
{

    public class SpawnPointProgress : MonoBehaviour
    {
        /// <summary>
        /// Chooses the label text: SpawnCount out of GroupSpawnCount, SpawnCount alone, or their
        /// ratio as a whole percent.
        /// </summary>
        public enum DisplayType
        {
            Progress,
            UnitsLeft,
            Percentage
        }

        // UI

        [SerializeField]
        Text progressLabel;

        [SerializeField]
        Text groupLabel;

        [SerializeField]
        DisplayType displayType;

        [SerializeField]
        Slider progressBar;

        [SerializeField]
        string progressFormat = "{0} / {1}";

        [SerializeField]
        string unitsFormat = "{0}";

        [SerializeField]
        string percentageFormat = "{0} %";

        [SerializeField]
        string groupFormat = "Wave {0}";

        /// <summary>
        /// Shown before any update and whenever the spawn point reports no NPCs in total.
        /// </summary>
        [SerializeField]
        string emptyMessage = "Wait...";

        /// <summary>
        /// Shown when a group is fully killed, until the next progress update replaces it.
        /// </summary>
        [SerializeField]
        string compleMessage = "Excelent!";

        /// <summary>
        /// Shown together with a full bar once the spawn point is Closed.
        /// </summary>
        [SerializeField]
        string closedMessage = "Complete";


        // SpawnPoint

        [SerializeField]
        PhotonSpawnPoint target;

        void Start()
        {
            progressBar.value = 0;
            progressLabel.text = emptyMessage;

            PhotonBloxUtils.CacheTarget(gameObject);
        }

        /// <summary>
        /// OnSpawnedGroup serves both the spawning and the spawned events, so it is removed from
        /// both.
        /// </summary>
        void Clear()
        {
            if (target == null) return;
            target.onSpawningGroup.RemoveListener(OnSpawnedGroup);
            target.onSpawnedGroup.RemoveListener(OnSpawnedGroup);
            target.onKilledGroup.RemoveListener(OnKilledGroup);
            target.onKilledNPC.RemoveListener(OnKilledNPC);
            target.onInitialized.RemoveListener(OnInitialized);
            target.onCleared.RemoveListener(OnCleared);
            target = null;
        }

        void GetTarget()
        {
            if (target == null)
                target = PhotonSpawnPoint.GetFirstActive();

            if (target == null)
            {
                Debug.LogWarning("There is no PhotonSpawnPoint defined");
                return;
            }

            // Listeners left from an earlier join are removed first, so each is added once.
            PhotonSpawnPoint current = target;
            // Clear nulls target, so the reference saved just before is restored afterwards.
            Clear();
            target = current;

            target.onSpawningGroup.AddListener(OnSpawnedGroup);
            target.onSpawnedGroup.AddListener(OnSpawnedGroup);
            target.onKilledGroup.AddListener(OnKilledGroup);
            target.onKilledNPC.AddListener(OnKilledNPC);
            target.onInitialized.AddListener(OnInitialized);
            target.onCleared.AddListener(OnCleared);
        }

        void OnCleared(PhotonSpawnPoint arg0)
        {
            Clear();
            GetTarget();
        }

        void OnInitialized(int arg0, int arg1, int arg2)
        {
            UpdateProgress();
        }

        void OnDestroy()
        {
            Clear();
        }

        void OnSpawnedGroup(int groupCount, int spawnCount)
        {
            UpdateProgress();
        }

        void OnKilledGroup(int npcCount)
        {
            progressBar.DOValue(0, 0.3f).SetEase(Ease.Linear);
            progressLabel.text = compleMessage;
        }

        void OnKilledNPC(PhotonNPC npc, int groupId, PhotonSpawnPoint.SpawnInfo info, int npcsLeft)
        {
            UpdateProgress();
        }

        /// <summary>
        /// Handlers only run while subscribed, and OnJoinedRoom returns early without a target, so
        /// target is set whenever this runs.
        /// </summary>
        void UpdateProgress()
        {
            if (target.state == PhotonSpawnPoint.State.Closed)
            {
                progressBar.value = 1;
                progressLabel.text = closedMessage;
                return;
            }

            // For example, SpawnCount 3 of GroupSpawnCount 10 gives 0.3, so the bar tweens to 0.7
            // and Percentage shows 30 %; 0 of 0 is NaN and is treated as 0.
            float _progress = (float)target.SpawnCount / (float)target.GroupSpawnCount;

            if (float.IsNaN(_progress))
                _progress = 0;

            progressBar.DOValue(1 - _progress, 0.3f).SetEase(Ease.Linear);

            if (groupLabel != null)
            {
                groupLabel.text = string.Format(groupFormat, target.Group);
            }

            string _output = emptyMessage;

            if(target.TotalNPCs > 0)
            {
                switch (displayType)
                {
                    case DisplayType.Percentage:
                        // The int cast truncates, so 0.337 shows as 33.
                        _output = string.Format(percentageFormat, (int)(_progress * 100));
                        break;

                    case DisplayType.Progress:
                        _output = string.Format(progressFormat, target.SpawnCount, target.GroupSpawnCount);
                        break;

                    case DisplayType.UnitsLeft:
                        _output = string.Format(unitsFormat, target.SpawnCount);
                        break;
                }
            }

            progressLabel.text = _output;
        }


        void OnJoinedRoom()
        {
            GetTarget();

            if (target == null)
            {
                return;
            }

            UpdateProgress();
        }

    }
}
