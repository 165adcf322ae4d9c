/*
 * Stores a key/value pair in a Photon Hashtable held in a local variable of the owning blox,
 * creating both when the name is not yet defined. The table is looked up by name on the first
 * successful run and then kept in hash. Later runs write to that same instance without reading the
 * variable again. An existing key is overwritten; a new key is added.
 */
using plyBloxKit;


namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Hashtable", "Add", 
		BlockType.Event,
		ShowName = "Add",
		Order = 50,
		Description = "Add a value to the Hashtable. Auto-create Hashtable if it does not exist.")]
	public class PhotonAddHashtable : plyBlock
	{
		[plyBlockFieldAttribute("to Hashtable",
			ShowName = true, ShowValue = true, 
			DefaultObject = typeof(String_Value), EmptyValueName = "ABC",
			Description = "Name of the Hashtable.")]
		public String_Value name;

		[plyBlockFieldAttribute("key",
			ShowName = true, ShowValue = true, 
			DefaultObject = typeof(String_Value), EmptyValueName = "Key",
			Description = "Name of unique key for this value on the Hashtable.")]
		public String_Value key;

		[plyBlockFieldAttribute("with value",
			ShowName = true, ShowValue = true, 
			DefaultObject = typeof(String_Value), EmptyValueName = "-null-",
			Description = "The value to add to this key of the Hashtable.")]
		public plyValue_Block value;

		private ExitGames.Client.Photon.Hashtable hash;

		public override void Created ()
		{	
			// The block counts as valid only when a Hashtable name block is attached.
			blockIsValid = name != null;
		}

		public override void Initialise ()
		{
		}

		public override BlockReturn Run (BlockReturn param)
		{
			string key_ = key == null ? null : key.RunAndGetString ();

			// The name is read only while no table is held; after that, a changed name has no
			// effect for this block instance.
			if (hash == null) {
				string name_ = name == null ? null : name.RunAndGetString ();

				if (string.IsNullOrEmpty (name_)) {
					UnityEngine.Debug.LogError ("Name for Hashtable is undefined.");
					return BlockReturn.Error;
			}
				if (!owningBlox.LocalVariableDefined (name_)) {
					hash = new ExitGames.Client.Photon.Hashtable ();
					owningBlox.SetLocalVarValue (name_, hash);
				} else {
					// If the variable exists but holds something other than a Photon Hashtable,
					// the as-cast yields null and the check below logs an error. The next run then
					// repeats the lookup.
					hash = owningBlox.GetLocalVarValue (name_) as ExitGames.Client.Photon.Hashtable;
				}
		}

		if (hash == null) {
			UnityEngine.Debug.LogError ("Could not found Hashtable.");
			return BlockReturn.Error;
		}

		// An empty value field stores null under the key.
		object value_ = value == null ? null : value.RunAndGetValue ();

			if (hash.ContainsKey(key_)) {
				hash [key_] = value_;
			} else {
				hash.Add (key_, value_);
			}

            return BlockReturn.OK;
        }
    }
}
