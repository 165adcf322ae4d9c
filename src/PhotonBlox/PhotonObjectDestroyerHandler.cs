/*
 * Removes a target object after a delay, optionally sinking it downward first, and uses PhotonView
 * ownership to choose between network and local destruction. Init must be called first to set the
 * target and arm the timer. Update then counts the timer down. In sink mode it also moves the
 * target toward a point opt_a below its start, at opt_b units per second. The done flag stops
 * Update work, and setForDestroy keeps OnDestroy from destroying the target again.
 */
using UnityEngine;

namespace PhotonBlox
{
    public class PhotonObjectDestroyerHandler : MonoBehaviour
    {
        /// <summary>
        /// Sink depth for SinkAndDestroy; its absolute value is used, so a negative setting still
        /// sinks downward.
        /// </summary>
        public float opt_a = 1f;
        /// <summary>
        /// Speed to be used for DestroyMethod type "Sink" (optional).
        /// </summary>
        public float opt_b = 1f;
        /// <summary>
        /// Delay in seconds before destroying or before sinking starts. With Destroy, a value of
        /// zero or less destroys at once inside Init.
        /// </summary>
        public float opt_c = 10f;

        public DestroyMethod method;
        Transform target;
        PhotonView targetView;
        Vector3 pos;
        float timer;
        /// <summary>
        /// Starts true so that Update does nothing until Init has run.
        /// </summary>
        bool done = true;
        bool setForDestroy;

        /// <summary>
        /// Initialize the handler
        /// </summary>
        /// <param name="target"></param>
        public void Init(Transform target)
        {
            enabled = true;
            setForDestroy = false;
            this.target = target;
            targetView = PhotonView.Get(target);
            timer = 0;
            // DoNothing leaves done true, so no countdown or destruction ever runs for that
            // method.
            done = method == DestroyMethod.DoNothing;
            switch (method)
            {
                case DestroyMethod.Destroy:
                    if (opt_c > 0)
                    {
                        timer = opt_c;
                    }
                    else
                    {
                        done = true;
                        DestroyTarget();
                    }
                    break;
                case DestroyMethod.SinkAndDestroy:
                    pos = target.position;
                    // For example, a target at y 5 with opt_a 2 (or -2) gets a sink point at y 3.
                    pos.y -= Mathf.Abs(opt_a);
                    timer = opt_c;
                    break;
            }
        }

        /// <summary>
        /// Return true if the local player can destroy instantiated PhotonView objects.
        /// </summary>
        /// <returns></returns>
        bool CanDestroyIt()
        {
            if (targetView != null)
            {
                // With a PhotonView only its owner may destroy the target; without one, only the
                // master client may.
                return targetView.isMine;
            }
            return PhotonNetwork.isMasterClient;
        }

        /// <summary>
        /// Destroy the target if it has a PhotonView, destroy on network; otherwise just use Unity Destroy.
        /// </summary>
        void DestroyTarget()
        {
            if (CanDestroyIt())
            {
                setForDestroy = true;
                if (this && target)
                {
                    // Objects with an instantiationId above 1 are removed through
                    // PhotonNetwork.Destroy; any other target is destroyed only on this client.
                    if (targetView != null && targetView.instantiationId > 1)
                    {
                        //This will destroy on network.
                        PhotonNetwork.Destroy(target.gameObject);
                    }
                    else
                    {
                        //This will destroy locally.
                        Destroy(target.gameObject);
                    }
                }
            }
            // Disabled whether or not destruction was allowed, which stops further Update calls.
            enabled = false;
        }

        void CleanUp()
        {
            if (this && target)
            {
                DestroyTarget();
            }
        }

        /// <summary>
        /// setForDestroy is set only when destruction succeeded, so this retries only if the
        /// handler goes away before the target was destroyed.
        /// </summary>
        void OnDestroy()
        {
            //We ensure we destroy the instantiated PhotonView object if this handler gets an unusual OnDestroy call.
            if (this && gameObject && !setForDestroy)
            {
                DestroyTarget();
            }
        }

        void Update()
        {
            if (done)
            {
                return;
            }

            switch (method)
            {
                case DestroyMethod.SinkAndDestroy:
                    UpdateSinkAndDestroy();
                    break;
                default:
                    // Reached only by Destroy, because DoNothing never clears done. With opt_c 10
                    // the target lasts about ten seconds of frame time.
                    if (timer > 0)
                    {
                        timer -= Time.deltaTime;
                    }
                    else
                    {
                        done = true;
                        DestroyTarget();
                    }
                    break;
            }
        }

        void UpdateSinkAndDestroy()
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                // The sink starts only after the delay runs out. At opt_b 1 and depth 1, it takes
                // about one second to arrive.
                target.position = Vector3.MoveTowards(target.position, pos, Time.deltaTime * opt_b);

                // Completion is checked on y alone, within 0.01 units of the sink point.
                if (Mathf.Abs(target.position.y - pos.y) < 0.01f)
                {
                    done = true;
                    DestroyTarget();
                }
            }
        }

        public enum DestroyMethod
        {
            DoNothing = -1,
            Destroy = 0,
            SinkAndDestroy = 1,
        }
    }
}
