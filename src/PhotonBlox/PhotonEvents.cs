using plyBloxKit;
using PhotonBlox;

namespace PhotonBlox
{	
	/// <summary>
	/// 
	/// Photon Action Slot Ready
	/// 
	/// This event is called on an Action Slot
	/// whenever a skill its ready to use after cooldown.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/UI", "On Action Slot Ready",
		Description = "This event is called on an Action Slot " +
			"whenever a skill its ready to use after cooldown.")]
	public class ActionSlotReady : plyEvent
	{
		/// <summary>
		/// Scripts receive this event only where an ActionSlotHandler component is present.
		/// </summary>
		public override System.Type HandlerType ()
		{
			return typeof (ActionSlotHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon Character Jump
	/// 
	/// Called when character jumps.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Character", "On Character Jump",
		Description = "Called when character jumps.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- jumpCount (int):</b> The number of the jump. " +
			"Useful for double jumps.")]
	public class OnJump : plyEvent
	{
		/// <summary>
		/// Jump, land and run all share JumpHandler, so that one handler must be present for any of
		/// them to fire.
		/// </summary>
		public override System.Type HandlerType ()
		{
			return typeof (JumpHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon Character Landed
	/// 
	/// Called when character lands after jump.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Character", "On Character Landed",
		Description = "Called when character lands after jump.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- landPos (Vector3):</b> The position where the character " +
			"landed.\n" +
			"<b>- fallDistance (float):</b> The distance of the fall. Useful " +
				"for damage the actor if the fall distance is too high")]
	public class OnLand : plyEvent
	{
		public override System.Type HandlerType ()
		{
			// Landed uses the same JumpHandler as jump; the handler sets landPos and fallDistance.
			return typeof (JumpHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon Character Run
	/// 
	/// Called when character starts running.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Character", "On Character Run",
		Description = "Called when character starts running.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- runSpeed (float):</b> The run speed of this character.")]
	public class OnRun : plyEvent
	{
		public override System.Type HandlerType ()
		{
			// The run event is also routed through JumpHandler, not a separate run handler.
			return typeof (JumpHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon Character Instantiated
	/// 
	/// The following Temporary variable will be set:
	/// 
	/// - tagObject (Gameobject): The tagObject of the local player character.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Character", "On Character Instantiated",
		Description = "This event is called when the main/local PhotonCharacter gets instantiated.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- tagObject (Gameobject):</b> The tagObject of the local player character.")]
	public class PhotonCharacterEvent : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// Instantiated, death and restore all share PhotonCharacterEventHandler, which sets
			// tagObject for each.
			return typeof (PhotonCharacterEventHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon Character Death
	/// 
	/// The following Temporary variable will be set:
	/// 
	/// - tagObject (Gameobject): The tagObject of the local player character.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Character", "On Character Death",
		Description = "This event is called when the main/local PhotonCharacter dies.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- tagObject (Gameobject):</b> The tagObject of the local player character.")]
	public class OnCharacterDeath : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// Same handler as the instantiated event; only the event type tells them apart.
			return typeof (PhotonCharacterEventHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Character Restore
	/// 
	/// The following Temporary variable will be set:
	/// 
	/// - tagObject (Gameobject): The tagObject of the local player character.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Character", "On Character Restore",
		Description = "This event is called when the main/local PhotonCharacter restores.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- tagObject (Gameobject):</b> The tagObject of the local player character.")]
	public class OnCharacterRestore : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// Same handler as instantiated and death.
			return typeof (PhotonCharacterEventHandler);
		}
	}

	/// <summary>
	/// 
	/// Photon On Round Timer
	/// 
	/// Returns network synched room timer.
	/// Useful for timed matches.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Photon", "On Round Timer",
		Description = "Returns network synched room timer. Useful for " +
			"timed matches.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- elapsedSeconds (float):</b> Calculated elapsed time in seconds." +
			"\n<b>- elapsedMinutes (float):</b> Calculated elapsed time in minutes." +
			"\n<b>- elapsedFormatted (string):</b> Formatted elapsed time as hh:mm:ss." +
			"\n\nIf you define a global variable called " +
			"SecondsPerRound the following Temporary variables will be set:" +
			"\n\n<b>- remainingSeconds (float):</b> " +
			"Calculated remaining time in seconds." +
			"\n<b>- remainingMinutes (float):</b> " +
			"Calculated remaining time in minutes." +
			"\n<b>- remainingFormatted (string):</b> " +
			"Formatted remaining time as hh:mm:ss.")]
	public class OnRoundTimer : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// The remaining* variables exist only if a global SecondsPerRound is defined; the
			// elapsed* ones always do.
			return typeof (PhotonRoundTimerHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon OnRPC
	/// 
	/// Receives RPC callback.
	/// 
	/// The following Temporary variable will be set:
	/// 
	/// - param1 (any): Parameter received from the RPC if its defined.
	/// - param2 (any): Parameter received from the RPC if its defined.
	/// - param3 (any): Parameter received from the RPC if its defined.
	/// 
	/// Note: Remember to ignore this event if needed to transfer a parameter 
	/// to a different object using the RPC System.
	/// </summary>
	[plyEvent("LorvaLin/Photon", "[RPC]YourMethod",
		Description = "Receives RPC callback.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- param1 (any):</b> Parameter received from the RPC if its defined." +
			"\n<b>- param2 (any):</b> Parameter received from the RPC if its defined." +
			"\n<b>- param3 (any):</b> Parameter received from the RPC if its defined.")]
	public class OnRPC : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// The block's display name "[RPC]YourMethod" is a pattern; the RPC name is taken from
			// the event's name.
			return typeof (PhotonRPCHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon OnRPCList
	/// 
	/// Receives RPC callback.
	/// 
	/// The following Temporary variable will be set:
	/// 
	/// - parameters (Hashtable): Parameter received from the RPC if its defined.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Photon", "On RPC List",
		Description = "Receives RPC callback.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- parameters (Hashtable):</b> Parameter received from the RPC if its defined.")]
	public class OnRPCList : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// Shares PhotonRPCHandler with OnRPC, but hands over parameters as one Hashtable
			// instead of param1..param3.
			return typeof (PhotonRPCHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon On Raise Event
	/// 
	/// Receives Hashtable events for this application.
	/// 
	/// The following Temporary variable will be set:
	/// 
	/// - eventCode (int): A byte identifying the type of event. You might want to use a code per action or to signal which content can be expected. Allowed: 0..199.
	/// - eventContent (object): Some serializable object like string, byte, integer, float (etc) and arrays of those. Hashtables with byte keys are good to send variable content.
	/// - senderId (int): Id of the player who sent this event.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Photon", "On Raise Event",
		Description = "Sends fully customizable events in a room. Events consist of at least an EventCode (0..199) and can have content.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- eventCode (int):</b> A byte identifying the type of event. " +
				"You might want to use a code per action or to signal which content can be expected. " +
				"Allowed: 0..199.\n" +
			"<b>- eventContent (object):</b> Some serializable object like string, byte, " +
				"integer, float (etc) and arrays of those. Hashtables with byte keys are good to send variable content.\n" +
			"<b>- senderId (int):</b> Id of the player who sent this event.")]
	public class OnRaiseEvent : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// Event codes are bytes limited to 0..199; the codes above that are held back by
			// Photon.
			return typeof (PhotonRaiseEventHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon OnPhotonSerializeView
	/// 
	/// The following Temporary variable will be set:
	/// 
	/// - isReading (bool): If true, this client should read data send by another client.
	/// - isWriting (bool): If true, this client should add data to the stream to send it.
	/// - stream (PhotonStream): This container is used in OnPhotonSerializeView() to either provide incoming data of a PhotonView or for you to provide it.
	/// - view (PhotonView): PhotonView of the owner.
	/// - sender (PhotonPlayer): The player who sent this.
	/// - timeStamp (double): Server time at which this was executed.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Photon", "On Photon Serialize View",
		Description = "Called by PUN several times per second, so that your script can write and read synchronization data for the PhotonView.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- isReading (bool):</b> If true, this client should read data send by another client." +
			"\n<b>- isWriting (bool):</b> If true, this client should add data to the stream to send it." +
			"\n<b>- stream (PhotonStream):</b> This container is used in OnPhotonSerializeView() to either provide incoming data of a PhotonView or for you to provide it." +
			"\n<b>- view (PhotonView):</b> PhotonView of the owner." +
			"\n<b>- sender (PhotonPlayer):</b> The player who sent this." +
			"\n<b>- timeStamp (double):</b> Server time at which this was executed." +
			"\n")]
	public class OnPhotonSerializeEvent : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// This is the event that sets the "stream" temp variable that the Synch Agent and
			// Synch Character blocks read.
			return typeof (PhotonSerializationHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon OnConnectingToPhoton
	/// 
	/// No Parameters Description
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Photon", "On Connecting To Photon",
		Description = "Called when the initial connection is started but before you can use the server. " +
			"OnJoinedLobby() or OnConnectedToMaster() are called when PUN is ready.")]
	public class OnConnectingToPhotonEvent : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// Connecting, connected, instantiate and joining room all go through the shared
			// PhotonEventHandler.
			return typeof (PhotonEventHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon OnConnectedToPhoton
	/// 
	/// No Parameters Description
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Photon", "On Connected To Photon",
		Description = "Called when the initial connection got established but before you can use the server. " +
			"OnJoinedLobby() or OnConnectedToMaster() are called when PUN is ready.")]
	public class OnConnectedToPhotonEvent : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// Fires before the server can be used; room and lobby calls must wait for
			// OnJoinedLobby or OnConnectedToMaster.
			return typeof (PhotonEventHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon OnPhotonInstantiate
	/// 
	/// The following Temporary variable will be set:
	/// 
	/// - view (PhotonView): PhotonView of the owner.
	/// - sender (PhotonPlayer): The player who send this.
	/// - timeStamp (double): Server time at which this was executed.
	/// - data1 (Any Value): The first paramenter sent on instantiationData.
	/// - data2 (Any Value): The second paramenter sent on instantiationData.
	/// 
	/// Note: You can use data1, data2, data3... and so on depending on the amount of parameters you sent on instantiation.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Photon", "On Photon Instantiate",
		Description = "Called on all scripts on a GameObject (and children) " +
			"that have been Instantiated using PhotonNetwork.Instantiate. \n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- view (PhotonView):</b> PhotonView of the owner." +
			"\n<b>- sender (PhotonPlayer):</b> The player who send this." +
			"\n<b>- timeStamp (double):</b> Server time at which this was executed." +
			"\n<b>- data1 (Any Value):</b> The first paramenter sent on instantiationData." +
			"\n<b>- data2 (Any Value):</b> The second paramenter sent on instantiationData.\n\n" +
			"<b>Note:</b> You can use data1, data2, data3... and so " +
			"on depending on the amount of parameters you sent on instantiation.")]
	public class OnPhotonInstantiateEvent : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// data1, data2 and so on follow the order of the instantiation data array, such as the
			// one built by Photon Spawn Player.
			return typeof (PhotonEventHandler);
		}
	}
	
	/// <summary>
	/// 
	/// Photon On Joining Room
	/// 
	/// The following Temporary variable will be set:
	/// 
	/// - roomName: The name of the room that the local user/client is joining.
	/// 
	/// </summary>
	[plyEvent("LorvaLin/Photon", "On Joining Room",
		Description = "Called when the local user/client requests to join a room.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- roomName:</b> The name of the room that the local user/client is joining.")]
	public class OnJoiningRoomEvent : plyEvent
	{
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		//
		// Methods
		//
		/////////////////////////////////////////////////////////////////////////////////////////////////////
		public override System.Type HandlerType ()
		{
			// Fires when the join is requested, before the room is actually joined.
			return typeof (PhotonEventHandler);
		}
	}
}
