/*
 * Looks up a Hashtable stored in a plyBlox variable by name and returns the entry under a given
 * key. The table name and the key each come from their own string value block. The table is
 * searched first among the owning event's temporary variables, then among the blox's local
 * variables. A missing table or key is logged and returns Error.
 */
using UnityEngine;
using plyBloxKit;
using ExitGames.Client.Photon;


namespace PhotonBlox
{
	[plyBlock("Photon", "Hashtable", "Get", BlockType.Value, ReturnValueType = typeof(SystemObject_Value), ShowName = "Get", ReturnValueString = "Return Any Value", Description = "Return value with the specified key from Hashtable. Return null and error message on console if its invalid.")]
	public class PhotonGetHashtable : SystemObject_Value 
	{
		[plyBlockField("from Hashtable", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), EmptyValueName = "ABC", Description = "Name of the Hashtable.")]
		public String_Value name;

		[plyBlockField("key", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), EmptyValueName = "Key", Description = "Name of key for this value on the Hashtable.")]
		public String_Value key;

		#region Run
		public override BlockReturn Run(BlockReturn param)
		{			
			// pass to unparse data.
			string _hashName = name == null ? null : name.RunAndGetString();

			// Stays null when neither scope defines the name or when the variable holds something
			// other than a Hashtable, and the check below turns that into Error.
			Hashtable _hash = null;

			// Check if defined into Event
			if (owningEvent.TempVariableDefined(_hashName))
			{
				_hash = owningEvent.GetTempVarValue(_hashName) as Hashtable;
			}

			// Check if defined into plyBlox
			else if (owningBlox.LocalVariableDefined(_hashName))
			{
				_hash = owningBlox.GetLocalVarValue(_hashName) as Hashtable;
			}

			if (_hash == null)
			{
				Debug.LogError("Name for Hashtable is undefined on " + owningBlox, owningBlox.gameObject);
				return BlockReturn.Error;
			}

			string _key = key == null ? null : key.RunAndGetString();

            // Keys are compared as the resolved string, so an entry stored under a non-string key
            // of the same text will not match.
            if (_hash.ContainsKey(_key))
            {
                value = _hash[_key];
            }
            else
            {
                Debug.LogError(string.Format("Could not found the key: {0} in Hashtable: {1}.", _key, _hashName));
                return BlockReturn.Error;
            }

			return param;
		}
		#endregion
	}
}
