/*
 * A plyBlox value block that passes PhotonRoundTimerHandler.HasSetStartTime through as its boolean
 * result and returns the incoming param unchanged; it holds no state and takes no inputs.
 */
using UnityEngine;
using plyBloxKit;
using DiaQ;
using ExitGames.Client.Photon;

namespace PhotonBlox {
	[plyBlock ("Photon", "Room", "Has Set Start Time", BlockType.Value, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "Has set Start Time", ReturnValueString = "Return Bool", Description = "Returns true if the masterclient has set the round start time.")]
	public class PhotonHasSetStartTime : plyBloxKit.Bool_Value {
	
		public override BlockReturn Run (BlockReturn param)
		{
			
			value = PhotonRoundTimerHandler.HasSetStartTime ();
			return param;
		}
					
	}
		
}
