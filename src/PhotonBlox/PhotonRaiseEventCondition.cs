/*
 * A plyBlox condition that is true when the event code in the owning event's eventCode temp
 * variable matches a Raise Event definition from PhotonRaiseEventAsset. The definition is named
 * either through skillNfo or through an ident String block, chosen in Created, and is looked up on
 * the first successful run.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Network", "Is Raise Event", BlockType.Condition, Order=6, ReturnValueString= "Return - Boolean", ReturnValueType = typeof(Bool_Value), Description = "Returns true if the received event is the defined Raise Event.")]
	public class PhotonRaiseEventCondition : Bool_Value
	{
		[plyBlockField ("Raise Event", CustomValueStyle = "plyBlox_BoldLabel")]
		public PhotonRaiseEventData skillNfo = new PhotonRaiseEventData ();

		[plyBlockField ("Is Event:",ShowIfTargetFieldInvalid = "skillNfo", ShowName = true, ShowValue = true, Description="You can either select the Event from a list or choose to identify it by its eventName. Choose 'none' from the list to use the ident method and then add a String block in the provided space so that you can enter the ident.")]
		public String_Value ident;

		/// <summary>
		/// Once set, it is never cleared, so the ident block is evaluated only until a definition
		/// is found.
		/// </summary>
		PhotonRaiseEventData raiseEvent;

		public override void Created ()
		{

			plyGame.GameGlobal.Create ();

			if (string.IsNullOrEmpty (skillNfo.eventName)) {

				if (ident == null) {
					blockIsValid = false;
					Log (LogType.Error, "Item ident is not set.");
					return;
				}		

			} else {
				
				// A name picked from the list takes precedence; dropping ident makes Run use
				// skillNfo.eventName.
				ident = null;
			}

		}

		public override BlockReturn Run (BlockReturn param)
		{

			if (raiseEvent == null) {

				if (ident != null) {

					raiseEvent = PhotonRaiseEventAsset.Instance.GetDefinition (ident.RunAndGetString());
					if (raiseEvent == null) {
						//The id in this particular case does not point to any Event data.
						Log (LogType.Error, "The specified RaiseEvent is not defined: " + ident.RunAndGetString());
						return BlockReturn.Error;

					}

				} else {

					//look it up
					raiseEvent = PhotonRaiseEventAsset.Instance.GetDefinition (skillNfo.eventName);

					if (raiseEvent == null) {

						Log (LogType.Error, "The RaiseEvent does not seem to be defined any longer.");
						return BlockReturn.Error;
					}

				}
			}			

			if (!owningEvent.TempVariableDefined ("eventCode")) {

				Log (LogType.Error, "There is no eventCode defined on this Event. You can only use RaiseEventCondition inside On Photon Raise Event.");
				return BlockReturn.Error;
			
			}
				
			// The temp variable must hold a boxed int for this unboxing cast to succeed.
			value = (raiseEvent.eventCode == (int)owningEvent.GetTempVarValue ("eventCode"));
				
			return param;

		}


	}


}
