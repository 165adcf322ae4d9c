// Stand-in for Photon PUN 1.8x PhotonView and Photon.MonoBehaviour: view ids, ownership, RPC, observed components.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		PhotonView pvCache;
		public PhotonView photonView
		{
			get
			{
				if (pvCache == null) pvCache = PhotonView.Get(this);
				return pvCache;
			}
		}
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	[SerializeField] int viewIdField;
	public int ownerId;
	public int instantiationId;
	public byte group;
	public ViewSynchronization synchronization;
	public OwnershipOption ownershipTransfer = OwnershipOption.Fixed;
	public List<Component> ObservedComponents = new List<Component>();
	object[] instantiationDataField;
	bool didAwake;
	UnityEngine.MonoBehaviour[] rpcCache;

	public int viewID
	{
		get { return viewIdField; }
		// Unlike PUN, which registers an awakened view only when its id was 0 before, this stub
		// unregisters the view and registers it again under any new nonzero id.
		set
		{
			if (didAwake) PhotonNetwork.networkingPeer.RemovePhotonView(this);
			viewIdField = value;
			ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
			if (didAwake && value != 0) PhotonNetwork.networkingPeer.RegisterPhotonView(this);
		}
	}
	public object[] instantiationData
	{
		get { if (instantiationDataField == null) instantiationDataField = PhotonNetwork.networkingPeer.FetchInstantiationData(instantiationId); return instantiationDataField; }
		set { instantiationDataField = value; }
	}
	public int CreatorActorNr { get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; } }
	public bool isSceneView { get { return CreatorActorNr == 0; } }
	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }
	public bool isOwnerActive { get { return ownerId != 0 && owner != null; } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (!isOwnerActive && PhotonNetwork.isMasterClient); } }

	void Awake()
	{
		didAwake = true;
		if (viewIdField != 0) PhotonNetwork.networkingPeer.RegisterPhotonView(this);
	}
	void OnDestroy() { PhotonNetwork.networkingPeer.RemovePhotonView(this); }

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }
	public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }
	public static PhotonView Find(int viewID) { return PhotonNetwork.networkingPeer.GetPhotonView(viewID); }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) { PhotonNetwork.networkingPeer.RPC(this, methodName, target, null, parameters); }
	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters) { PhotonNetwork.networkingPeer.RPC(this, methodName, PhotonTargets.Others, targetPlayer, parameters); }
	public void RefreshRpcMonoBehaviourCache() { rpcCache = GetComponents<UnityEngine.MonoBehaviour>(); }
	public UnityEngine.MonoBehaviour[] RpcMonoBehaviours
	{
		get
		{
			if (!PhotonNetwork.UseRpcMonoBehaviourCache) return GetComponents<UnityEngine.MonoBehaviour>();
			if (rpcCache == null) RefreshRpcMonoBehaviourCache();
			return rpcCache;
		}
	}

	public void TransferOwnership(PhotonPlayer newOwner) { TransferOwnership(newOwner.ID); }
	public void TransferOwnership(int newOwnerId) { PhotonNetwork.networkingPeer.TransferOwnership(this, newOwnerId); }
	public void RequestOwnership() { PhotonNetwork.networkingPeer.RequestOwnership(this, PhotonNetwork.player); }

	public override string ToString() { return string.Format("View {0} on {1} {2}", viewID, gameObject != null ? gameObject.name : "GO==null", isSceneView ? "(scene)" : string.Empty); }
}
