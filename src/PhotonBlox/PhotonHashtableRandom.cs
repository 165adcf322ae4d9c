/*
 * A plyBlox value block that finds a Hashtable by name, checking the owning event's temp variables
 * before the blox's local variables, and outputs one of its values picked uniformly at random.
 */
using UnityEngine;
using plyBloxKit;
using System.Linq;

namespace PhotonBlox {
	[plyBlock ("Photon", "Hashtable", "Get Random Value", BlockType.Value, ReturnValueType = typeof(SystemObject_Value), ShowName = "Random value", ReturnValueString = "Return Any Value", Description = "Returns a random value from the specified Hashtable.")]
	public class PhotonHashtableRandom : SystemObject_Value {

		[plyBlockField ("from Hashtable", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), EmptyValueName="ABC", Description = "Name of the Hashtable.")]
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

			// An unknown name and a variable of another type both land here, because the as cast
			// gives null.
			if(hashtable == null) {

				Debug.LogError("Name for Hashtable is undefined on " + owningBlox, owningBlox.gameObject);
				return BlockReturn.Error;

			}

			// Values are copied to a list because Hashtable values have no index; keys are
			// ignored, so the block does not report which key was chosen.
			var values = hashtable.Values.ToList();
			if(values.Count == 0) {

				Debug.LogError("Hashtable " + hashname + " is empty on " + owningBlox, owningBlox.gameObject);
				return BlockReturn.Error;

			}
			// The integer Range excludes its upper bound, so with 3 values the index is 0, 1 or 2;
			// an empty hashtable is reported above.
			value = values[UnityEngine.Random.Range(0, values.Count)];
			return param;


		}
					
	}
		
}
