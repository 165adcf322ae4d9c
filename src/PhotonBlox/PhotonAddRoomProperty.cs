/*
 * Adds an integer amount to a named custom property of the current Photon room. The current value
 * is read from the room's CustomProperties and treated as 0 when missing or null. It is summed
 * with the increment and sent back through SetCustomProperties in a new Hashtable.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Room", "Add to Property", 
		BlockType.Event,
		ShowName = "Add",
		Order = 50,
		Description = "Increments a specific room numeric property.")]
	public class PhotonAddRoomProperty : plyBlock
    {
		[plyBlockFieldAttribute("increment",
			ShowName = false, ShowValue = true, EmptyValueName = "0",
			DefaultObject = typeof(Int_Value),
			Description = "The property value.")]
		public Int_Value propValue;

		[plyBlockFieldAttribute("to room property",
			ShowName = true, ShowValue = true, 
			DefaultObject = typeof(String_Value), EmptyValueName = "-null-",
			Description = "The property name to set.")]
		public String_Value prop;

		public override void Created ()
		{	
			blockIsValid = true;
		}

		public override void Initialise ()
		{
		}

        public override BlockReturn Run(BlockReturn param)
        {
			string name = prop == null ? string.Empty : prop.RunAndGetString();

			if (string.IsNullOrEmpty(name))
			{
				Debug.LogError("The property is null or empty");
				return BlockReturn.Error;
			}

			object val = 0;
			// Example: with the property absent and increment 5, the room gets 5; with 3 stored
			// and increment 5, it gets 8. The (int) cast below unboxes, so a stored value of any
			// type other than int throws InvalidCastException.
			if (!PhotonNetwork.room.CustomProperties.TryGetValue(name, out val) || val == null) val = 0;

			// The outgoing table holds only this one key.
			ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
			hash[name] = (int)val + (propValue == null ? 0 : propValue.RunAndGetInt());

			PhotonNetwork.room.SetCustomProperties(hash);

            return BlockReturn.OK;
        }
    }
}
