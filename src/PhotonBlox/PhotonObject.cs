/*
 * Keeps two static registries of networked objects: crowd, keyed by numeric id, and instances,
 * keyed by prefabId string. On the master client, an object carrying an Item gets a new id from
 * PhotonCrowdManager in Start, is registered as an item, and has its owner tracked through plyBlox
 * equip and unequip events. OnJoinedRoom assigns an id to other objects that still have none.
 * OnDestroy unregisters from the manager and from both registries.
 */
using System.Collections.Generic;
using plyBloxKit;
using plyGame;
using UnityEngine;
using plyCommon;

namespace PhotonBlox
{
	public class PhotonObject : Photon.MonoBehaviour
	{
		/// <summary>
		/// Only objects whose id is not -1 are added here.
		/// </summary>
		public static Dictionary<int, PhotonObject> 	crowd 		= new Dictionary<int, PhotonObject>();
		/// <summary>
		/// The first object registered for a prefabId keeps the entry, and later ones with the same
		/// prefabId are not added.
		/// </summary>
		private static Dictionary<string, PhotonObject> instances 	= new Dictionary<string, PhotonObject>();

		public PhotonCharacter	owner		= null;

		public int 		    id 				= -1;
		public int 			spawnPointId    = -1;
        public UniqueID     prefabId        = new UniqueID();

		private const string EV_ONEQUIP 		= "On Equip Item";
		private const string EV_ONUNEQUIP 	= "On UnEquip Item";
		private const string ITEM 			= "item";
		private const string OWNER 			= "owner";

        protected plyBlox mBlox;
        public plyBlox blox
        {
            get
            {
                if (mBlox == null)
                    mBlox = GetComponent<plyBlox>();
                return mBlox;
            }
        }

        public static PhotonObject FindById(int uniqueId)
		{
			if(crowd.ContainsKey(uniqueId))
				return crowd[uniqueId];
			return null;
		}

		public static PhotonObject FindInstanceById(string id)
		{
			if(instances.ContainsKey(id))
				return instances[id];
			return null;
		}

		protected virtual void OnJoinedRoom()
		{	
			// An id is assigned only while it is still -1, and only on the master client inside a
			// room.
			if (id == -1 && PhotonNetwork.isMasterClient && PhotonNetwork.inRoom)
			{
				    id = PhotonCrowdManager.GetNewID();
				    PhotonCrowdManager.Identify(this);
            }
		}

		protected virtual void Awake()
		{
			PhotonBloxUtils.CacheTarget(gameObject);
		}

		protected virtual void Start()
		{
			Item item = GetComponent<Item>();
			// Item objects on the master listen for equip events and are registered with their
			// pose, drop rotation setting and whether they have a Rigidbody.
			if(item != null && PhotonNetwork.isMasterClient)
			{
				blox.onBloxEvent.AddListener(OnBloxEvent);
				
				id = PhotonCrowdManager.GetNewID();
				PhotonCrowdManager.RegisterItem(id, item.prefabId.ToString(), item.transform.position, item.transform.forward, item.transform.rotation, item.freezeRotWhenDrop, transform.GetComponent<Rigidbody>() != null, 0);
			}
				
			if(!instances.ContainsKey(prefabId.ToString()))
				instances.Add(prefabId.ToString(), this);
			if(id != -1 && !crowd.ContainsKey(id))
				crowd.Add(id, this);
			
			// Any DistanceBasedActivation components are removed from item objects.
			if(item != null)
			{
				var activationBased = GetComponents<DistanceBasedActivation>();
				for (int i = 0, iMax = activationBased.Length; i < iMax; ++i)
				{
					Destroy(activationBased[i]);
				}
			}
			
		}
		
		private void OnBloxEvent(plyEvent ev)
		{
			if(ev.name == EV_ONEQUIP)
			{
				// The owner is the PhotonCharacter on the event's owner object, and its Photon
				// owner id is registered with the manager.
				owner = (ev.GetTempVarValue(OWNER) as GameObject).GetComponent<PhotonCharacter>();	
				Debug.Log("OnBloxEvent " + owner);
				PhotonCrowdManager.RegisterOwner(this, owner.photonView.ownerId);
			}
			
			if(ev.name == EV_ONUNEQUIP)
			{
				owner = null;
				PhotonCrowdManager.UnRegisterOwner(this);
			}
		}

		protected virtual void OnDestroy()
		{				
			var item = GetComponent<Item>();
			// Item registration is dropped only for items that no character currently owns.
			if(item != null && owner == null)
			{
				if(blox != null)
					blox.onBloxEvent.RemoveAllListeners();
				if(id != -1 && PhotonNetwork.inRoom)
					PhotonCrowdManager.UnRegisterItem(id);				
			}

			// Objects are removed from the manager when they are not items or when they are
			// unowned items.
			if (PhotonNetwork.inRoom && (item == null || owner == null))
				PhotonCrowdManager.Remove(this);

			if(instances.ContainsKey(prefabId.ToString()))
				instances.Remove(prefabId.ToString());
			if(id != -1 && crowd.ContainsKey(id))
				crowd.Remove(id);
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnPhotonPlayerConnected(PhotonPlayer player)
		{
			// The master tells a newly connected player about non-item objects; items are not sent
			// here.
			if(PhotonNetwork.isMasterClient && GetComponent<Item>() == null)
			{
				PhotonCrowdManager.IdentifyToPlayer(player, this);
			}
		}

	}
}
