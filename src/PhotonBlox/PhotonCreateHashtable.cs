/*
 * Creates a Photon Hashtable and stores it in a local variable of the owning blox, under a name
 * taken from a block. The table is created once per block instance, and later runs return OK
 * without doing anything.
 */
using plyBloxKit;


namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Hashtable", "Create", 
		BlockType.Event,
		ShowName = "Create Hashtable",
		Order = 50,
		Description = "Creates a Hashtable which can be accessed by a local variable created with name defined.")]
	public class PhotonCreateHashtable : plyBlock
	{
		[plyBlockFieldAttribute("with name",
			ShowName = false, ShowValue = true, 
			DefaultObject = typeof(String_Value), EmptyValueName = "ABC",
			Description = "Name of the Hashtable.")]
		public String_Value name;

		private ExitGames.Client.Photon.Hashtable hash;

		public override void Created ()
		{	
			blockIsValid = name != null;
		}

		public override void Initialise ()
		{
		}

		public override BlockReturn Run (BlockReturn param)
		{
			if (hash == null) {
				string name_ = name == null ? null : name.RunAndGetString ();

				if (string.IsNullOrEmpty (name_)) {
					UnityEngine.Debug.LogError ("Name for Hashtable is undefined.");
					return BlockReturn.Error;
				}

				hash = new ExitGames.Client.Photon.Hashtable ();
				// An already defined variable of that name is left untouched. In that case the new
				// table is held only in hash and cannot be reached by name.
				if (!owningBlox.LocalVariableDefined (name_))
					owningBlox.SetLocalVarValue (name_, hash);
			}

			return BlockReturn.OK;
		}
	}
}
