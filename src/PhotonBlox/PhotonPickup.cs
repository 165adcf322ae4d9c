/*
 * Works as a pickup point that shows an item and raises a plyBlox event when the local player
 * picks it up. Start copies the item under this transform with its local pose and scale reset,
 * then destroys only the copy's Item component, so the visual stays but is no longer an item.
 * OnPickedUp sets the event's target to the local player's tagged object and its item to the
 * configured prefab, then triggers the event. Gizmos show the sphere collider's radius.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;

namespace PhotonBlox
{
    [RequireComponent(typeof(SphereCollider))]
    [RequireComponent(typeof(plyBlox))]
    public class PhotonPickup : MonoBehaviour
    {
        public Item item;

        private plyBlox mBlox;
        public plyBlox blox
        {
            get
            {
                if (mBlox == null) mBlox = GetComponent<plyBlox>();
                return mBlox;
            }
        }

        public string pickUpEvent = "On Pick Up";

        private void Awake()
        {
            PhotonBloxUtils.CacheTarget(gameObject);
        }
        void Start()
        {
            if (item != null)
            {
                var invItem = Instantiate(item, transform, false);
                invItem.transform.localEulerAngles = Vector3.zero;
                invItem.transform.localPosition = Vector3.zero;
                invItem.transform.localScale = Vector3.one;
                // invItem is the Item component, so this removes that component and leaves the
                // copied GameObject in place.
                Destroy(invItem);
            }
        }

        public void OnPickedUp(PickupItem item)
        {
            // The event fires only on the client whose pickup this is.
            if (item.PickupIsMine)
            {
                plyEvent ev = blox.GetEvent(pickUpEvent);
                ev.SetTempVarValue("target", PhotonNetwork.player.TagObject as GameObject);
                ev.SetTempVarValue("item", this.item);
                blox.TriggerEvent(pickUpEvent);
            }

        }

        private void OnDrawGizmos()
        {
            Color c = Color.magenta;
            c.a = 0.3f;
            Gizmos.color = c;
            Gizmos.DrawSphere(transform.position, GetComponent<SphereCollider>().radius);
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(transform.position, GetComponent<SphereCollider>().radius);
        }
    }
}
