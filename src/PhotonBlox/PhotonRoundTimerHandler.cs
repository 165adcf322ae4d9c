using plyBloxKit;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PhotonBlox{
	/// <summary>
	/// PhotonRoundTimerHandler handles round timer events
	///	
	/// </summary>
	[AddComponentMenu("")]
	public class PhotonRoundTimerHandler : plyEventHandler{
		/// <summary>
		/// All timer state is static, so every instance shares it.
		/// </summary>
		private static bool startRoundWhenTimeIsSynced;
		//Static Fields

		/// <summary>
		/// Key for RoomProperty
		/// </summary>
		private const string START_TIME = "stk";
		

		private static float timeRate = 0;

		//Private Static Variables
		private static bool instanceSet = false;
		private static PhotonRoundTimerHandler instance;

		//Instance methods

		public PhotonRoundTimerHandler(){
		}

		/// <summary>
		/// Resets this instance
		/// </summary>
		public override void StateChanged(){
			events.Clear();
		}

		/// <summary>
		/// Adds a plyBlox event
		/// </summary>
		public override void AddEvent(plyEvent e){
			if(e.uniqueIdent == "On Round Timer"){
				events.Add(e);
			}
		}

		/// <summary>
		/// Enables this instance if they are any events
		/// </summary>
		public override void CheckEvents(){
			enabled = events.Count > 0;
			events.TrimExcess();
		}

		private void Awake(){
			base.Awake();
			//Attempt to cache the game object to global store. This makes a event target available to other scripts
			PhotonBloxUtils.CacheTarget(gameObject);
		}

		void Start(){
			// The first instance to start becomes the active one. Later instances disable
			// themselves, and the flag is reset when leaving a room.
			if(!instanceSet){
				instanceSet = true;
				instance = this;
			}
			else{
				enabled = this == instance;
			}

			// -1 means unset. SecondsPerRound is read only once and has to hold a float for the
			// cast to work.
			if(secsPerRound == -1 && bloxObject.BloxGlobal.VariableDefined("SecondsPerRound")){
				secsPerRound = (float)bloxObject.BloxGlobal.GetVarValue("SecondsPerRound");
			}
		}

		[ContextMenu("Set Start Time")]void DoSetTime(){
			SetStartTime();
		}

		public static void SetStartTime(){
			if(!PhotonNetwork.isMasterClient){
				return;
			}
			// Server time reads 0 until it is synced, so the request is deferred and Update
			// retries it every frame.
			if(PhotonNetwork.time < 0.0001){
				startRoundWhenTimeIsSynced = true;
				return;
			}
			else{
				startRoundWhenTimeIsSynced = false;
			}
			ExitGames.Client.Photon.Hashtable roomProps = new ExitGames.Client.Photon.Hashtable();
			// Stored as a room property so every client, including late joiners, counts from the
			// same server time.
			roomProps[START_TIME] = PhotonNetwork.time;
			PhotonNetwork.room.SetCustomProperties(roomProps);
		}

		public static bool HasSetStartTime(){
			return PhotonNetwork.room != null && PhotonNetwork.room.CustomProperties.ContainsKey(START_TIME);
		}
		//Photon methods

		public void OnJoinedRoom(){
			Debug.Log("OnJoinedRoom " + HasSetStartTime());
			if(PhotonNetwork.isMasterClient){
				SetStartTime();
			}
			else{
				Debug.Log("StartTime already set: " + HasSetStartTime());
				if(HasSetStartTime()){
					// Non-master clients take the start time that is already in the room. The
					// master writes a new one instead.
					StartTime = (double)PhotonNetwork.room.CustomProperties[START_TIME];
				}
			}
		}

		void OnLeftRoom(){
			instanceSet = false;
			startRoundWhenTimeIsSynced = false;
			// Clears the round so the next room starts without an old start time.
			StartTime = -1;
		}

		public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged) {
			if(propertiesThatChanged.ContainsKey(START_TIME))
			{
				StartTime = (double)propertiesThatChanged[START_TIME];
			}
		}

		public void OnMasterClientSwitched(PhotonPlayer newMasterClient){
			// A new master starts a round only if none was started, so a running round keeps its
			// time.
			if(!PhotonNetwork.room.CustomProperties.ContainsKey(START_TIME)){
				Debug.Log("The new master starts a new round, cause we didn't start yet.");
				SetStartTime();
			}
		}
		//Private variables

		private static List<plyEvent> events = new List<plyEvent>();
		private static double StartTime = -1;
		private static float secsPerRound = -1;

		void Update(){
			if(startRoundWhenTimeIsSynced){
				SetStartTime();
			}
			// Events fire at most once per second of unscaled time, so a timeScale of 0 does not
			// stop them.
			if(PhotonNetwork.inRoom && StartTime != -1 &&  Time.unscaledTime > timeRate)
			{
				// Run the text ever one second so there isn't constant refreshing on screen
				timeRate = Time.unscaledTime + 1;
				float secs = (float)PhotonNetwork.time - (float)StartTime;
				if(secsPerRound != -1){
					if(secsPerRound != 0){
						//-------------------Count down------------
						float countDown = secsPerRound - (secs % secsPerRound);
						System.TimeSpan t = System.TimeSpan.FromSeconds(countDown);
						//Format time as string
						string format = string.Format("{0:0}:{1:00}",t.Minutes, t.Seconds);
						RunEvents(events, new plyEventArg("remainingSeconds",t.Seconds), new plyEventArg("remainingMinutes",t.Minutes), new plyEventArg("remainingFormatted",format));
						//------------End count down-----------
					}
					else{
						// A round length of 0 disables the countdown, and the events receive -1
						// and "N/A".
						RunEvents(events, new plyEventArg("remainingSeconds",-1), new plyEventArg("remainingMinutes",-1), new plyEventArg("remainingFormatted","N/A"));
					}
				}
				else{
					
					//-------------------Count Up------------
					//Convert to a TimeSpan to get minutes and second
					System.TimeSpan t = System.TimeSpan.FromSeconds(secs);
					//Format time as string
					string format = string.Format("{0:00}:{1:00}",t.Minutes, t.Seconds);
					RunEvents(events, new plyEventArg("elapsedSeconds",t.Seconds), new plyEventArg("elapsedMinutes",t.Minutes), new plyEventArg("elapsedFormatted",format));
					//------------End Count Up-----------
				}
			}
		}
	}
}
