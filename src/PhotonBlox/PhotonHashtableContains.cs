/*
 * A plyBlox value block that looks up a Hashtable by name among the owning event's temp variables
 * and then among the blox's local variables, and reports whether that table contains the given
 * key.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {

	[plyBlock ("Photon", "Hashtable", "Contains Key", BlockType.Value, ReturnValueType = typeof(plyBloxKit.Bool_Value), ShowName = "Hashtable contains", ReturnValueString = "Return Bool", Description = "Returns True if the hashtable contains the specified key.")]
	public class PhotonHashtableContains : plyBloxKit.Bool_Value {

		[plyBlockField ("key", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), EmptyValueName="Key", Description = "Name of key for this value on the Hashtable.")]
		public String_Value key;

		[plyBlockField ("from", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), EmptyValueName="ABC", Description = "Name of the Hashtable.")]
		public String_Value name;

		public override BlockReturn Run (BlockReturn param)
		{
			 string hashname = name == null ? null : name.RunAndGetString ();

			ExitGames.Client.Photon.Hashtable hashtable = null;

			// Temp variables win: if both scopes define the name, the local variable is never
			// read.
			if(owningEvent.TempVariableDefined(hashname)) {

				hashtable = owningEvent.GetTempVarValue (hashname) as ExitGames.Client.Photon.Hashtable;

			} else if (owningBlox.LocalVariableDefined (hashname)) {

				hashtable = owningBlox.GetLocalVarValue (hashname) as ExitGames.Client.Photon.Hashtable;

			}

			// A name that is undefined and one holding a non-Hashtable value both end here, since
			// the as cast yields null.
			if(hashtable == null) {

				Debug.LogError("Name for Hashtable is undefined on " + owningBlox, owningBlox.gameObject);
				return BlockReturn.Error;

			}
			 
			string  k = key == null ? null : key.RunAndGetString ();
			 
			value = hashtable.ContainsKey (k);

			return param;


		}
					
	}
		
}
