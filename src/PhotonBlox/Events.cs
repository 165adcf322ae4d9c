/*
 * Declares plyBlox events and three event handlers. Each plyEvent subclass carries a category,
 * label and description in its attribute, and uses HandlerType to name the handler type that
 * serves it: PhotonEventHandler for the Photon callbacks and PhotonSpawnPointHandler for the spawn
 * point events. The three handlers defined here share one pattern. StateChanged replaces their
 * event lists, AddEvent files each event into a list by its uniqueIdent, and CheckEvents enables
 * the component only when some list holds an event. A trigger (an action slot call, a controller
 * jump or run callback, or a character becoming current, dying or restoring) then passes its list
 * to RunEvents with named arguments.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

using plyBloxKit;

namespace PhotonBlox
{
    #region Photon Handler
    /// <summary>
    /// All Photon events below have the same shape: an empty constructor and a HandlerType
    /// override, with only the attribute telling them apart. None of these classes holds state or
    /// logic of its own.
    /// </summary>
    [plyEvent("Example Studio/Photon","On Joining Random Room",Description = "Called when the local user/client requests to join a random room.")]
    public class OnJoiningRandomRoomEvent : plyEvent
    {
        public OnJoiningRandomRoomEvent(){
        }
        /// <summary>
        /// HandlerType returns a Type, not an instance. Every event in the Photon region returns
        /// the same PhotonEventHandler type, so moving one event to another handler means changing
        /// only its own override.
        /// </summary>
        public override Type HandlerType(){
            return typeof(PhotonEventHandler);
        }
    }

    /// <summary>
    /// The roomName variable named in the description is not set anywhere in this class; the class
    /// only points to PhotonEventHandler.
    /// </summary>
    [plyEvent("Example Studio/Photon","On Creating Room",Description = "Called when the local user/client requests to creat a room." +
        "\n\nThe following Temporary variable will be set:"+
        "\n\n<b>- roomName:</b> The name of the room that the local user/client is creating.")]
    public class OnCreatingRoomEvent : plyEvent
    {
        public OnCreatingRoomEvent(){
        }
        public override Type HandlerType(){
            return typeof(PhotonEventHandler);
        }
    }

	[plyEvent("Example Studio/Photon","On Left Room",Description = "Called when the local user/client left a room.")]
	public class OnLeftRoomEvent : plyEvent
	{
		public OnLeftRoomEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Master Client Switched",Description = "Called after switching to a new MasterClient when the current one leaves. The former already got removed from the player list.")]
	public class OnMasterClientSwitchedEvent : plyEvent
	{
		public OnMasterClientSwitchedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	/// <summary>
	/// This event and the join and random-join failure events describe the same pair of temporary
	/// variables, code and message, so blox written for one failure can read the others the same
	/// way.
	/// </summary>
	[plyEvent("Example Studio/Photon","On Photon Create Room Failed",Description = "Called when a CreateRoom() call failed." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- code:</b> Error type." +
		"\n<b>- message:</b> Error message.")]
	public class OnPhotonCreateRoomFailedEvent : plyEvent
	{
		public OnPhotonCreateRoomFailedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}

	[plyEvent("Example Studio/Photon","On Photon Join Room Failed",Description = "Called when a JoinRoom() call failed." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- code:</b> Error type." +
		"\n<b>- message:</b> Error message.")]
	public class OnPhotonJoinRoomFailedEvent : plyEvent
	{
		public OnPhotonJoinRoomFailedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Created Room",Description = "Called when this client created a room and entered it. OnJoinedRoom() will be called as well.")]
	public class OnCreatedRoomEvent : plyEvent
	{
		public OnCreatedRoomEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}

	[plyEvent("Example Studio/Photon","On Joined Lobby",Description = "Called on entering a lobby on the Master Server. The actual room-list updates will call OnReceivedRoomListUpdate().")]
	public class OnJoinedLobbyEvent : plyEvent
	{
		public OnJoinedLobbyEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Left Lobby",Description = "Called after leaving a lobby.")]
	public class OnLeftLobbyEvent : plyEvent
	{
		public OnLeftLobbyEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Failed To Connect To Photon",Description = "Called if a connect call to the Photon server failed before the connection was established, followed by a call to OnDisconnectedFromPhoton()." +
        "\n\nThe following Temporary variable will be set:"+
        "\n\n<b>- cause:</b> Reason of the failed connection.")]
	public class OnFailedToConnectToPhotonEvent : plyEvent
	{
		public OnFailedToConnectToPhotonEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Connection Fail",Description = "Called when something causes the connection to fail (after it was established), followed by a call to OnDisconnectedFromPhoton()." +
        "\n\nThe following Temporary variable will be set:"+
        "\n\n<b>- cause:</b> Reason of the failed connection.")]
	public class OnConnectionFailEvent : plyEvent
	{
		public OnConnectionFailEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Disconnected From Photon",Description = "Called after disconnecting from the Photon server.")]
	public class OnDisconnectedFromPhotonEvent : plyEvent
	{
		public OnDisconnectedFromPhotonEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	/// <summary>
	/// The description promises a RoomList list and a countOfRooms variable; this class builds
	/// neither and only names its handler type.
	/// </summary>
	[plyEvent("Example Studio/Photon","On Received Room List Update",Description = "Called for any update of the room-listing while in a lobby (PhotonNetwork.insideLobby) on the Master Server." +
        "\n\nA list with the name <b>RoomList</b> will be created automatically on this blox." +
        "\n\nThe following Temporary variable will be set:"+
        "\n\n<b>- countOfRooms:</b> Total number of available rooms.")]
	public class OnReceivedRoomListUpdateEvent : plyEvent
	{
		public OnReceivedRoomListUpdateEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}

	[plyEvent("Example Studio/Photon","On Joined Room",Description = "Called when entering a room (by creating or joining it). Called on all clients (including the Master Client).")]
	public class OnJoinedRoomEvent : plyEvent
	{
		public OnJoinedRoomEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Photon Player Connected",Description = "Called when a remote player entered the room. This PhotonPlayer is already added to the playerlist at this time." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- player (PhotonPlayer):</b> The PhotonPlayer that connected.")]
	public class OnPhotonPlayerConnectedEvent : plyEvent
	{
		public OnPhotonPlayerConnectedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Photon Player Disconnected",Description = "Called when a remote player left the room. This PhotonPlayer is already removed from the playerlist at this time." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- player (PhotonPlayer):</b> The PhotonPlayer that disconnected.")]
	public class OnPhotonPlayerDisconnectedEvent : plyEvent
	{
		public OnPhotonPlayerDisconnectedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Photon Random Join Failed",Description = "Called when a JoinRandom() call failed. The parameter provides ErrorCode and message." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- code:</b> Error type." +
		"\n<b>- message:</b> Error message.")]
	public class OnPhotonRandomJoinFailedEvent : plyEvent
	{
		public OnPhotonRandomJoinFailedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Connected To Master",Description = "Called after the connection to the master is established and authenticated but only when PhotonNetwork.autoJoinLobby is false.")]
	public class OnConnectedToMasterEvent : plyEvent
	{
		public OnConnectedToMasterEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Photon Max Ccu Reached",Description = "Because the concurrent user limit was (temporarily) reached, this client is rejected by the server and disconnecting.")]
	public class OnPhotonMaxCccuReachedEvent : plyEvent
	{
		public OnPhotonMaxCccuReachedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Photon Custom Room Properties Changed",Description = "Called when a room's custom properties changed. The propertiesThatChanged contains all that was set via Room.SetCustomProperties." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- properties (Hashtable):</b> The properties that changed.")]
	public class OnPhotonCustomRoomPropertiesChangedEvent : plyEvent
	{
		public OnPhotonCustomRoomPropertiesChangedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Photon Player Properties Changed",Description = "Called when custom player-properties are changed. Player and the changed properties are passed as object[]." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- player (PhotonPlayer):</b> The affected PhotonPlayer." +
		"\n<b>- props (Hashtable):</b> The Hashtable of properties that changed.")]
	public class OnPhotonPlayerPropertiesChangedEvent : plyEvent
	{
		public OnPhotonPlayerPropertiesChangedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}

	[plyEvent("Example Studio/Photon","On Updated Friend List",Description = "Called when the server sent the response to a FindFriends request and updated PhotonNetwork.Friends.")]
	public class OnUpdatedFriendListEvent : plyEvent
	{
		public OnUpdatedFriendListEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Custom Authentication Failed",Description = "Called when the custom authentication failed. Followed by disconnect!/n/nCustom Authentication can fail due to user-input, bad tokens/secrets./nIf authentication is successful, this method is not called. Implement OnJoinedLobby() or OnConnectedToMaster() (as usual)./n/nDuring development of a game, it might also fail due to wrong configuration on the server side./nIn those cases, logging the debugMessage is very important./n/nUnless you setup a custom authentication service for your app (in the [Dashboard](https://www.exitgames.com/dashboard)), this won't be called!" +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- debugMessage (String):</b> Contains a debug message why authentication failed. This has to be fixed during development time.")]
	public class OnCustomAuthenticationFailedEvent : plyEvent
	{
		public OnCustomAuthenticationFailedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	/// <summary>
	/// The data variable is described as a Dictionary&lt;string, object&gt; that may be empty, so a
	/// blox reading it should check for the key it needs.
	/// </summary>
	[plyEvent("Example Studio/Photon","On Custom Authentication Response",Description = "Called when your Custom Authentication service responds with additional data./n/nCustom Authentication services can include some custom data in their response./nWhen present, that data is made available in this callback as Dictionary./nWhile the keys of your data have to be strings, the values can be either string or a number (in Json)./nYou need to make extra sure, that the value type is the one you expect. Numbers become (currently) int64." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- data (Dictionary<string, object>):</b> Returned custom data from web service. This could be empty.")]
	public class OnCustomAuthenticationResponseEvent : plyEvent
	{
		public OnCustomAuthenticationResponseEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Web Rpc Response",Description = "Called by PUN when the response to a WebRPC is available. See PhotonNetwork.WebRPC.")]
	public class OnWebRpcResponseEvent : plyEvent
	{
		public OnWebRpcResponseEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	/// <summary>
	/// This event and On Ownership Transfered below both describe two temporary variables tied to a
	/// PhotonView's owner.
	/// </summary>
	[plyEvent("Example Studio/Photon","On Ownership Request",Description = "Called when another player requests ownership of a PhotonView from you (the current owner)." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- view (PhotonView):</b> The photonView." +
		"\n<b>- requestingPlayer (PhotonPlayer):</b> The requesting PhotonPlayer.")]
	public class OnOwnershipRequestEvent : plyEvent
	{
		public OnOwnershipRequestEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Lobby Statistics Update",Description = "Called when the Master Server sent an update for the Lobby Statistics, updating PhotonNetwork.LobbyStatistics.")]
	public class OnLobbyStatisticsUpdateEvent : plyEvent
	{
		public OnLobbyStatisticsUpdateEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Photon Player Activity Changed",Description = "Called when a remote Photon Player activity changed. This will be called ONLY if PlayerTtl is greater than 0.\n\nUse PhotonPlayer.IsInactive to check a player's current activity state." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- player (PhotonPlayer):</b> The affected PhotonPlayer.")]
	public class OnPhotonPlayerActivityChangedEvent : plyEvent
	{
		public OnPhotonPlayerActivityChangedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	
	[plyEvent("Example Studio/Photon","On Ownership Transfered",Description = "Called when ownership of a PhotonView is transfered to another player." +
		"\n\nThe following Temporary variable will be set:"+
		"\n\n<b>- newOwner (PhotonPlayer):</b> The photonView." +
		"\n<b>- oldOwner (PhotonPlayer):</b> The requesting PhotonPlayer.")]
	public class OnOwnershipTransferedEvent : plyEvent
	{
		public OnOwnershipTransferedEvent(){
		}
		public override Type HandlerType(){
			return typeof(PhotonEventHandler);
		}
	}
	#endregion


	#region Spawn Point Handler
	/// <summary>
	/// The spawn point events use their own category path and return PhotonSpawnPointHandler, so a
	/// different handler serves them than the Photon callbacks above.
	/// </summary>
	[plyEvent("Example Studio/Spawn Point","On Spawn Point Cleared",Description = "This Event is triggered in the PhotonSpawnPoint's Blox when all NPC's are killed and there is no more to spawn.")]
    public class OnSpawnPointCleared : plyEvent
    {
        public OnSpawnPointCleared(){
        }
        public override Type HandlerType(){
            return typeof(PhotonSpawnPointHandler);
        }
    }

    [plyEvent("Example Studio/Spawn Point","On Spawning",Description = "This Event is triggered in the PhotonSpawnPoint's Blox when SpawnPoint is ready and its starting to spawn." +
        "\n\nThe following Temporary Variables will be set:"+
        "\n\n- <b>npcCount</b>: (Int) The number of NPC's this is going to spawn."+
        "\n- <b>timeBeforeSpawn</b>: (Int) The time is going to take before start spawning.")]
    public class OnSpawning : plyEvent
    {
        public OnSpawning(){
        }
        public override Type HandlerType(){
            return typeof(PhotonSpawnPointHandler);
        }
    }

    /// <summary>
    /// The group start and group spawned events describe the same groupCount and npcCount
    /// variables, and both state that they need the GroupSpawn spawn method.
    /// </summary>
    [plyEvent("Example Studio/Spawn Point","On Start Spawn Group",Description = "This Event is triggered in the PhotonSpawnPoint's Blox when starts spawning a group of NPC's. "+
        "\n\n <b>Note:</b> Spawn Method needs to be set to GroupSpawn in order for this to work."+
				"\n\nThe following Temporary Variables will be set:"+
        "\n\n- <b>groupCount</b>: (Int) The number of the group."+
        "\n- <b>npcCount</b>: (Int) The number of npcs.")]
    public class OnSpawningGroup : plyEvent
    {
        public OnSpawningGroup(){
        }
        public override Type HandlerType(){
            return typeof(PhotonSpawnPointHandler);
        }
    }

    [plyEvent("Example Studio/Spawn Point","On Spawned Group",Description = "This Event is triggered in the PhotonSpawnPoint's Blox when finish spawning a group of NPC's. "+
        "\n\n <b>Note:</b> Spawn Method needs to be set to GroupSpawn in order for this to work."+
				"\n\nThe following Temporary Variables will be set:"+
        "\n\n- <b>groupCount</b>: (Int) The number of the group."+
        "\n- <b>npcCount</b>: (Int) The number of npcs.")]
    public class OnSpawnedGroup : plyEvent
    {
        public OnSpawnedGroup(){
        }
        public override Type HandlerType(){
            return typeof(PhotonSpawnPointHandler);
        }
    }

    [plyEvent("Example Studio/Spawn Point","On Killed Group",Description = "This Event is triggered in the PhotonSpawnPoint's Blox when all NPC's of a group is dies. "+
        "\n\n <b>Note:</b> Spawn Method needs to be set to GroupSpawn in order for this to work."+
				"\n\nThe following Temporary Variables will be set:"+
        "\n\n- <b>groupCount</b>: (Int) The number of the group.")]
    public class OnKilledGroup : plyEvent
    {
        public OnKilledGroup(){
        }
        public override Type HandlerType(){
            return typeof(PhotonSpawnPointHandler);
        }
    }

    /// <summary>
    /// spawnType is documented as an int where 0 is a normal NPC and 1 a boss; On Spawned NPC below
    /// describes the same encoding.
    /// </summary>
    [plyEvent("Example Studio/Spawn Point","On Killed NPC",Description = "This Event is triggered in the PhotonSpawnPoint's Blox when an NPC from the SpawnPoint gets killed (character)." +
        "\n\nThe following Temporary Variables will be set:"+
        "\n\n- <b>npc</b>: The NPC (GameObject) that was created."+
        "\n- <b>npcData</b>: Data (System.Object) of NPC. This can be used with the data retrieval Blocks to get info like def.ident, name, def.meta, etc."+
        "\n- <b>groupId</b>: (Int) The group Id of the the NPC that was killed."+
        "\n- <b>deaths</b>: (Int) The number of deaths from the group of the NPC."+
        "\n- <b>npcCount</b>: (Int) The number of npcs left."+
        "\n- <b>spawnType</b>: (Int) 0 = Normal NPC, 1 = Boss NPC.")]
    public class OnKilledNPC : plyEvent
    {
        public OnKilledNPC(){
        }
        public override Type HandlerType(){
            return typeof(PhotonSpawnPointHandler);
        }
    }

    [plyEvent("Example Studio/Spawn Point","On Spawned NPC",Description = "This Event is triggered in the PhotonSpawnPoint's Blox when the SpawnPoint created a new NPC (character)." +
        "\n\nThe following Temporary Variables will be set:"+
        "\n\n- <b>npc</b>: The NPC (GameObject) that was created."+
        "\n- <b>npcData</b>: Data (System.Object) of NPC. This can be used with the data retrieval Blocks to get info like def.ident, name, def.meta, etc." +
        "\n- <b>spawnType</b>: (Int) 0 = Normal NPC, 1 = Boss NPC.")]
    public class OnSpawnedNPC : plyEvent
    {
        public OnSpawnedNPC(){
        }
        public override Type HandlerType(){
            return typeof(PhotonSpawnPointHandler);
        }
    }
		#endregion

		#region Action Slot Handler
		/// <summary>
		/// AddComponentMenu with an empty path keeps this handler out of Unity's Add Component
		/// menu, as with the other handlers in this file.
		/// </summary>
		[AddComponentMenu("")]
    public class ActionSlotHandler : plyEventHandler
    {
        /// <summary>
        /// Holds the events registered for the action slot ready trigger. StateChanged replaces
        /// this list rather than clearing it.
        /// </summary>
        private List<plyEvent> slotReadyEvents = new List<plyEvent>();

        /// <summary>
        /// Assigning a fresh list drops every event added before the state change; AddEvent then
        /// refills it.
        /// </summary>
        public override void StateChanged(){
            slotReadyEvents = new List<plyEvent>();
        }

        /// <summary>
        /// Only an event whose uniqueIdent is exactly "On Action Slot Ready" is kept. The switch
        /// has no default, so any other event is ignored without error, and adding the same event
        /// twice keeps both entries.
        /// </summary>
        public override void AddEvent(plyEvent e){
            switch(e.uniqueIdent){
                case "On Action Slot Ready":
                slotReadyEvents.Add(e);
                break;
            }
        }

        /// <summary>
        /// The component stays enabled only if at least one slot ready event was added. TrimExcess
        /// then releases the list capacity left over after filling.
        /// </summary>
        public override void CheckEvents(){
            enabled = slotReadyEvents.Count > 0;
            slotReadyEvents.TrimExcess();
        }

        /// <summary>
        /// Public entry point: each call runs every registered slot ready event, with no event
        /// arguments.
        /// </summary>
        public void ActionSlotReady(){
            RunEvents(slotReadyEvents);
        }
    }
    #endregion

	#region Jump Handler
	[AddComponentMenu("")]
    [RequireComponent(typeof(plyGame.PlayerBaseController))]
    public class JumpHandler : plyEventHandler
    {
        /// <summary>
        /// Assigned in Start. HandleJump and CheckIfLanded read it, and they are reached only
        /// through the subscriptions Start makes, so it is set by then.
        /// </summary>
        private plyGame.PlayerBaseController controller;

        /// <summary>
        /// Holds the "On Character Jump" events; landEvents and runEvents hold the landed and run
        /// events.
        /// </summary>
        private List<plyEvent> events = new List<plyEvent>();
        private List<plyEvent> landEvents = new List<plyEvent>();
        private List<plyEvent> runEvents = new List<plyEvent>();

        private bool hasLanded = false;
        /// <summary>
        /// Null until the first jump. After that it refers to the most recently started landing
        /// check, whether finished or not.
        /// </summary>
        private Coroutine landCheck;

        /// <summary>
        /// Subscribes to the controller in Start, so jump and run events can only fire after the
        /// first frame this component is active. RequireComponent makes sure GetComponent finds a
        /// PlayerBaseController. The onRun hook exists only on
        /// MELNEDOR.PlayerThirdPersonController, so other controllers never fire run events.
        /// </summary>
        void Start(){
            // Unity calls Start only once the component is enabled, so a handler left disabled by
            // CheckEvents makes no subscription until it is enabled.
            controller = GetComponent<plyGame.PlayerBaseController>();
            controller.onJump += HandleJump;
            // The type check guards the cast below. Any other PlayerBaseController subtype gets
            // only the jump subscription.
            if(controller is MELNEDOR.PlayerThirdPersonController){
                (controller as MELNEDOR.PlayerThirdPersonController).onRun += HandleRun;
            }
        }

        /// <summary>
        /// Fires the run events with runSpeed under the temporary variable name "runSpeed". This
        /// handler is subscribed only when the controller is a MELNEDOR.PlayerThirdPersonController,
        /// so the cast here does not fail.
        /// </summary>
        private object HandleRun(object sender, object[] args){
            // runSpeed is read at the moment the controller raises onRun, not cached, so the event
            // sees the current value.
            RunEvents(runEvents, new plyBloxKit.plyEventArg("runSpeed", (controller as MELNEDOR.PlayerThirdPersonController).runSpeed));
            // Both controller callbacks return a boxed 1.0f, because the delegate they are
            // attached to returns object.
            return 1.00f;
        }

        private object HandleJump(object sender, object[] args){
            // Each jump stops any CheckIfLanded coroutine still waiting and starts a new one, so
            // one landing fires the land events once.
            if(landCheck != null) StopCoroutine(landCheck);
            landCheck = StartCoroutine(CheckIfLanded());

            // When args is not null, its first element must be a boxed int. The (int) unboxing
            // throws InvalidCastException for any other boxed type, and an empty array throws
            // IndexOutOfRangeException. For example, args {2} gives jumpCount 2, and null args
            // give jumpCount 0.
            if(args != null){
                RunEvents(events, new plyBloxKit.plyEventArg("jumpCount", (int)args[0]));
            } else {
                RunEvents(events, new plyBloxKit.plyEventArg("jumpCount", 0));
            }

            return 1.00f;
        }

        /// <summary>
        /// Polls controller.Grounded() once per frame, runs the land events on the first frame it
        /// returns true, then ends.
        /// </summary>
        System.Collections.IEnumerator CheckIfLanded(){
            bool check = true;
            while(check){
                // Yielding before the first check skips the jump frame itself, so a Grounded()
                // still true at takeoff is not taken as a landing.
                yield return null;

                if(controller.Grounded()){
                    check = false;

                    // fallDistance stays 0 unless the controller is a
                    // MELNEDOR.PlayerThirdPersonController. For that controller it is the stored
                    // lastYPos minus the current height. For example, lastYPos 12.5 and landing at
                    // 10.0 gives 2.5. Landing higher than lastYPos gives a negative number.
                    float fallDistance = 0;

                    MELNEDOR.PlayerThirdPersonController c = controller as MELNEDOR.PlayerThirdPersonController;
                    if(c != null){
                        fallDistance = c.lastYPos - controller.transform.position.y;
                    }

                    // landPos is the transform's Vector3 position on that first grounded frame,
                    // passed together with the fallDistance worked out above.
                    RunEvents(landEvents, new plyBloxKit.plyEventArg("landPos", controller.transform.position), new plyBloxKit.plyEventArg("fallDistance", fallDistance));
                }
            }
        }

        /// <summary>
        /// Replaces all three lists. The controller subscriptions made in Start stay in place, so
        /// later jumps and runs use the new, possibly empty, lists.
        /// </summary>
        public override void StateChanged(){
            events = new List<plyEvent>();
            landEvents = new List<plyEvent>();
            runEvents = new List<plyEvent>();
        }

        /// <summary>
        /// Sorts each event by its exact uniqueIdent. Unknown idents fall through and are ignored,
        /// and a duplicate event is added twice and so runs twice.
        /// </summary>
        public override void AddEvent(plyEvent e){
            switch(e.uniqueIdent){
                case "On Character Jump":
                events.Add(e);
                break;


                case "On Character Landed":
                landEvents.Add(e);
                break;

                case "On Character Run":
                runEvents.Add(e);
                break;
            }
        }

        public override void CheckEvents(){
            // A single non-empty list is enough to keep the handler enabled; with all three empty
            // it is disabled.
            enabled = events.Count > 0 || landEvents.Count > 0 || runEvents.Count > 0;

            events.TrimExcess();
            landEvents.TrimExcess();
            runEvents.TrimExcess();
        }
    }
    #endregion

	#region Character Events
	[AddComponentMenu("")]
	public class PhotonCharacterEventHandler : plyEventHandler
	{
			/// <summary>
			/// One list per character trigger. AddEvent fills each list, and the matching callback
			/// passes it whole to RunEvents.
			/// </summary>
			private List<plyEvent> characterInstantiatedEvents = new List<plyEvent>();
			private List<plyEvent> characterDeathEvents = new List<plyEvent>();
			private List<plyEvent> characterRestoreEvents = new List<plyEvent>();

			/// <summary>
			/// The listener is added to a static event and is removed when this component is
			/// destroyed.
			/// </summary>
			void Start(){
				PhotonCharacter.onCurrentCharacter.AddListener(OnCharacter);
			}

			/// <summary>
			/// Without this removal, the static event would keep a reference to this destroyed
			/// handler and keep calling OnCharacter.
			/// </summary>
			void OnDestroy(){
				PhotonCharacter.onCurrentCharacter.RemoveListener(OnCharacter);
			}

			public override void StateChanged(){
					characterInstantiatedEvents = new List<plyEvent>();
					characterDeathEvents = new List<plyEvent>();
					characterRestoreEvents = new List<plyEvent>();
			}

			/// <summary>
			/// Uses the same matching as the other handlers: exact ident strings, no default case,
			/// and duplicates kept.
			/// </summary>
			public override void AddEvent(plyEvent e){
					switch(e.uniqueIdent){
							case "On Character Instantiated":
							characterInstantiatedEvents.Add(e);
							break;


							case "On Character Death":
							characterDeathEvents.Add(e);
							break;


							case "On Character Restore":
							characterRestoreEvents.Add(e);
							break;
					}
			}

			/// <summary>
			/// Disables the handler when no character event was registered in any of the three
			/// lists.
			/// </summary>
			public override void CheckEvents(){
					enabled = characterInstantiatedEvents.Count > 0 || characterDeathEvents.Count > 0 || characterRestoreEvents.Count > 0;

					characterInstantiatedEvents.TrimExcess();
					characterDeathEvents.TrimExcess();
					characterRestoreEvents.TrimExcess();
			}


			/// <summary>
			/// Each time a character becomes current, listeners are added to that character's
			/// onDeath and onRestore. This happens before the instantiated events run, so a death
			/// or restore raised while those events run is already heard.
			/// </summary>
			private void OnCharacter(){
					PhotonCharacter.Current.onDeath.AddListener(OnDead);
					PhotonCharacter.Current.onRestore.AddListener(OnRestore);
					// tagObject is the local player's TagObject cast to GameObject. A null
					// TagObject passes null, and a TagObject of any other type makes the cast
					// throw InvalidCastException before any event runs.
					RunEvents(characterInstantiatedEvents, new plyBloxKit.plyEventArg("tagObject", (GameObject)PhotonNetwork.player.TagObject));
			}

			/// <summary>
			/// The character argument is not used. The argument passed is again the local player's
			/// TagObject, whichever character raised the death.
			/// </summary>
			private void OnDead(PhotonCharacter character){
					RunEvents(characterDeathEvents, new plyBloxKit.plyEventArg("tagObject", (GameObject)PhotonNetwork.player.TagObject));
			}

			/// <summary>
			/// Mirrors OnDead for restores, with the same TagObject cast rule and the character
			/// argument likewise unused.
			/// </summary>
			private void OnRestore(PhotonCharacter character){
					RunEvents(characterRestoreEvents, new plyBloxKit.plyEventArg("tagObject", (GameObject)PhotonNetwork.player.TagObject));
			}
	}
	#endregion
}
