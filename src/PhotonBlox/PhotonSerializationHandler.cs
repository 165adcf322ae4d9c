using UnityEngine;
using plyBloxKit;
using System.Collections.Generic;

namespace PhotonBlox{
	/// <summary>
	/// PhotonSerializationHandler handles photon serialization events.
	/// </summary>
	[AddComponentMenu("")]
	public class PhotonSerializationHandler : plyEventHandler, IPunObservable{
		//Static Fields

		private const string ISREAD = "isReading";
		private const string ISWRITE = "isWriting";
		private const string STREAM = "stream";
		private const string VIEW = "view";
		private const string SENDER = "sender";
		private const string TIME = "timeStamp";

		//Instance Variables
		private PhotonView photonView;

		private List<plyEvent> serializeViewEvents = new List<plyEvent>();

		//Unity methods

		private void Awake(){
			base.Awake();
			//Attempt to cache the game object to global store. This makes a event target available to other scripts
			PhotonBloxUtils.CacheTarget(gameObject);
		}

		void OnEnable () {
			photonView = PhotonView.Get(this);
			if(photonView != null){
				// Sets the view to UnreliableOnChange and registers this component as observed so
				// OnPhotonSerializeView is called. The Contains check stops duplicates when the
				// component is re-enabled.
				photonView.synchronization = ViewSynchronization.UnreliableOnChange;
				if(!photonView.ObservedComponents.Contains(this)) photonView.ObservedComponents.Add(this);
			}
			else{
				Debug.LogError("Could not found PhotonView on " + gameObject, gameObject);
			}
		}

		//Instance methods

		/// <summary>
		/// Resets this instance
		/// </summary>
		public override void StateChanged(){
			serializeViewEvents = new List<plyEvent>();
		}

		/// <summary>
		/// Adds a plyBlox event
		/// </summary>
		public override void AddEvent(plyEvent e){
			serializeViewEvents.Add(e);
		}
		/// <summary>
		/// Enables this instance if they are any events
		/// </summary>
		public override void CheckEvents(){
			// Stays disabled without events or without a PhotonView found in OnEnable.
			enabled = serializeViewEvents.Count > 0 && photonView != null;
			serializeViewEvents.TrimExcess();
		}

		public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
			// The same events run both when writing and when reading. The blox must branch on
			// isWriting or isReading and read the values in the order they were written.
			RunEvents(serializeViewEvents,new plyEventArg(ISREAD, stream.isReading), new plyEventArg(ISWRITE, stream.isWriting),new plyEventArg(STREAM, stream), new plyEventArg(VIEW, info.photonView), new plyEventArg(SENDER, info.sender), new plyEventArg(TIME, info.timestamp));
		}
	}
}
