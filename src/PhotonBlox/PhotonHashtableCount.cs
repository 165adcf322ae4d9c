/*
 * A plyBlox value block that finds a Hashtable by name, first in the owning event's temp variables
 * and then in the blox's local variables, and outputs its entry count.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Hashtable", "Count", BlockType.Value, ReturnValueType = typeof(Int_Value), ShowName = "Count", ReturnValueString = "Return Any Value", Description = "Return the count of Hashtable.")]
	public class PhotonHashtableCount : plyBloxKit.Int_Value {

		[plyBlockField ("of", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), EmptyValueName="ABC", Description = "Name of the Hashtable.")]
		public String_Value name;

		public override BlockReturn Run (BlockReturn param)
		{
			string hashname = name == null ? null : name.RunAndGetString ();

			ExitGames.Client.Photon.Hashtable hashtable = null;

			if(owningEvent.TempVariableDefined(hashname)) {

				hashtable = owningEvent.GetTempVarValue (hashname) as ExitGames.Client.Photon.Hashtable;

			} else if (owningBlox.LocalVariableDefined (hashname)) {

				hashtable = owningBlox.GetLocalVarValue (hashname) as ExitGames.Client.Photon.Hashtable;

			}

			// Reached both when the name is unknown and when the variable holds something other
			// than a Hashtable; an empty table is valid and gives 0.
			if(hashtable == null) {

				Debug.LogError("Name for Hashtable is undefined on " + owningBlox, owningBlox.gameObject);
				return BlockReturn.Error;

			}
				
			value = hashtable.Count;

			return param;


		}
					
	}
		
}
