using UnityEngine;
using plyBloxKit;
using System.Collections.Generic;

namespace PhotonBlox{
	/// <summary>
	/// PhotonRPCHandler handles events with unique identifier [RPC]
	///	simpelting calling remote RPC's events.
	/// </summary>
	[AddComponentMenu("")]
	public class PhotonRPCHandler : plyEventHandler{
		private const string RPC = "[RPC]";
		private const string PARAM = "param";
		private const string PARAMS = "parameters";

		//Instance Properties
		private Dictionary<string,List<plyEvent>> events = new Dictionary<string, List<plyEvent>>();

		//Instance methods
		public PhotonRPCHandler(): base(){
		}

		/// <summary>
		/// Resets this instance
		/// </summary>
		public override void StateChanged(){
			// Events are collected again after a state change, so the old ones are dropped.
			events.Clear();
		}

		/// <summary>
		/// Adds a plyBlox event
		/// </summary>
		public override void AddEvent(plyEvent e){
			//Look for a RPC prefix
			if(e.uniqueIdent.Contains(RPC)){
				//Remove the prefix.
				string rpc = e.name.Replace(RPC,string.Empty);
				//Create the list of event if we didn't find it before.
				if(!events.ContainsKey(rpc)){
					// Several events can share one name, and all of them run for a single call.
					events.Add(rpc, new List<plyEvent>());
				}
				events[rpc].Add(e);
			}
		}
		/// <summary>
		/// Enables this instance if they are any events
		/// </summary>
		public override void CheckEvents(){
			enabled = events.Count > 0;
		}

		[PunRPC]
		public void SetViewId(int viewID){
			PhotonView view = gameObject.GetPhotonView();
			view.viewID = viewID;
		}

		[PunRPC]
		public void BloxRPC(object[] h){
			List<plyEventArg> args = new List<plyEventArg>();
			//Grouping the arguments in a set order. Start by i=1 the first item in the array the unique identifier.
			for(int i = 0, count = h.Length; i < count; i++){
				if(i == 0)continue;
				args.Add(new plyEventArg(PARAM + i, h[i]));
			}
			if(events.ContainsKey((string)h[0])){
				RunEvents(events[(string)h[0]],args.ToArray());
			}
			else{
				Debug.LogError("[RPC Blox] Couldn't not find RPC {" + (string)h[0] + "} on "  + bloxObject + ". You need to create an event called [RPC]"+(string)h[0]+" on this blox.",bloxObject);
			}
		}

		[PunRPC]
		public void BloxRPCList(ExitGames.Client.Photon.Hashtable h){
			Debug.Log("BloxRPCList " + h.Count);
			// The name is read from key 0 of the hashtable, and the whole hashtable reaches the
			// events as one "parameters" argument.
			RunEvents(events[(string)h[0]],new plyEventArg(PARAMS, h));
		}
	}
}
