/*
 * A plyBlox value block that outputs the event code of a Raise Event definition held by
 * PhotonRaiseEventAsset. Created decides how the definition is identified: by the name picked in
 * skillNfo, or by a String block in ident. Run looks the definition up and keeps it in raiseEvent
 * while cacheTarget is set.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Photon Network", "Raise Event", BlockType.Value, Order=6, ReturnValueString= "Return - Int", ReturnValueType = typeof(Int_Value), CustomStyle = "plyBlox_VarYellowDark", Description = "Returns a reference to defined Raise Event.")]
	public class PhotonRaiseEventBlock : Int_Value
	{
		[plyBlockField ("Raise Event", CustomValueStyle = "plyBlox_BoldLabel")]
		public PhotonRaiseEventData skillNfo = new PhotonRaiseEventData ();

		[plyBlockField ("Event:",ShowIfTargetFieldInvalid = "skillNfo", ShowName = true, ShowValue = true, Description="You can either select the Event from a list or choose to identify it by its eventName. Choose 'none' from the list to use the ident method and then add a String block in the provided space so that you can enter the ident.")]
		public String_Value ident;

		[plyBlockField ("Cache target", Description = "Tell plyBlox if it can cache a reference to the Event, if you know it will not change, improving performance a little. This is done either way when the skill was selected from a list.")]
		public bool cacheTarget;

		/// <summary>
		/// Cached definition; null means Run must look it up again.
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

				// With a name picked from the list, the lookup is always cached and the ident
				// block is dropped, so Run uses skillNfo.eventName.
				cacheTarget = true;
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

			value = raiseEvent.eventCode;

			// Without caching, the reference is cleared, so the next run repeats the lookup and
			// sees a changed ident string.
			if (!cacheTarget) {
				raiseEvent = null;
			}

			return BlockReturn.Success;

		}


	}


}
