/*
 * Drives a kill-streak display on a CanvasGroup, fed by a PhotonSpawnPoint's NPC kill events. Each
 * kill by the local PhotonCharacter raises the counter, pops the label and refills a progress bar
 * that drains over resetTime. When the bar empties, the panel fades out, the best streak is
 * updated and onScoreStreak fires. GetTarget subscribes to the assigned or first active spawn
 * point, OnCleared moves to the next one, and Clear unsubscribes.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using DG.Tweening;


namespace PhotonBlox
{
    [RequireComponent(typeof(CanvasGroup))]
    public class SpawnPointKillStreak : MonoBehaviour
    {

        // UI

        [SerializeField]
        Text label;

        [SerializeField]
        string countFormat = "x{0}";

        [SerializeField]
        Slider progressBar;

        /// <summary>
        /// Seconds without a kill before the streak ends; each kill restarts this countdown.
        /// </summary>
        [SerializeField]
        float resetTime = 10;

        [SerializeField]
        float fadeInSpeed = 0.3f;

        [SerializeField]
        float fadeOutSpeed = 1;

        [SerializeField]
        Ease fadeEase = Ease.OutExpo;

        [SerializeField]
        float scaleSpeed = 0.8f;

        [SerializeField]
        Ease scaleEase = Ease.OutElastic;

        /// <summary>
        /// The label jumps to this scale on each kill and then tweens back to 1.
        /// </summary>
        [SerializeField]
        Vector3 initialScale = new Vector3(1.3f, 1.3f, 1.3f);


        // SpawnPoint

        [SerializeField]
        PhotonSpawnPoint target;

        public OnScoreStreak onScoreStreak;

        CanvasGroup group;

        /// <summary>
        /// Kills in the current streak; max keeps the longest streak this component has seen.
        /// </summary>
        int counter;
        int max;

        void Awake()
        {
            PhotonBloxUtils.CacheTarget(gameObject);
        }

        void Start()
        {
            group = GetComponent<CanvasGroup>();
            group.alpha = 0;
            progressBar.value = 0;
            counter = 0;
        }

        void Clear()
        {
            if (target == null) return;
            target.onKilledNPC.RemoveListener(OnKilledNPC);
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

            // Removing the handlers before adding them keeps each one registered only once, even
            // if GetTarget runs repeatedly on the same spawn point.
            target.onKilledNPC.RemoveListener(OnKilledNPC);
            target.onCleared.RemoveListener(OnCleared);
            target.onKilledNPC.AddListener(OnKilledNPC);
            target.onCleared.AddListener(OnCleared);
        }

        void OnCleared(PhotonSpawnPoint arg0)
        {
            Clear();
            GetTarget();
        }

        void OnDestroy()
        {
            Clear();
        }

        void OnKilledNPC(PhotonNPC npc, int groupId, PhotonSpawnPoint.SpawnInfo info, int npcsLeft)
        {
            // Kills by anyone other than the local character are ignored.
            if (PhotonCharacter.Current == null) return;
            if (npc.Killer != PhotonCharacter.Current.gameObject)
                return;

            if (group.alpha < 1)
            {
                group.DOFade(1, fadeInSpeed).SetEase(fadeEase);
            }

            counter++;

            label.text = string.Format(countFormat, counter);
            label.transform.localScale = initialScale;
            label.transform.DOScale(Vector3.one, scaleSpeed).SetEase(scaleEase);

            // Killing the running drain tween also cancels its OnComplete. With resetTime 10,
            // kills at 0 s, 4 s and 7 s end one streak at 17 s with counter 3.
            progressBar.DOKill();
            progressBar.value = 1;
            progressBar.DOValue(0, resetTime).SetEase(Ease.Linear).OnComplete(() => {
                group.DOFade(0, fadeOutSpeed).SetEase(fadeEase);

                // onScoreStreak receives the finished streak and the best so far before counter
                // resets to 0.
                max = Mathf.Max(max, counter);

                if (onScoreStreak != null)
                {
                    onScoreStreak.Invoke(counter, max);
                }
                counter = 0;
            });
        }

        void OnJoinedRoom()
        {
            GetTarget();

            if (target == null)
            {
                return;
            }
        }

        [Serializable]
        public class OnScoreStreak : UnityEvent<int, int> { }

    }

}
