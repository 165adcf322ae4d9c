/*
 * Adds an amount from a block to a named integer custom property of a Photon player. The
 * arithmetic and the network update are handed to PhotonPlayerProps.AddInt. The local player is
 * used when the player field is empty; otherwise the block result is cast to PhotonPlayer. A
 * missing or empty property name stops the run with an error before AddInt is called.
 */
using plyBloxKit;
using UnityEngine;

namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Photon Player", "Add to Property", 
		BlockType.Event,
		ShowName = "Add",
		Order = 50,
		Description = "Increments a specific player numeric property.")]
	public class PhotonAddPlayerProperty : plyBlock
    {
		[plyBlockFieldAttribute("to",
			ShowName = false, ShowValue = true, EmptyValueName = "0",
			DefaultObject = typeof(Int_Value),
			Description = "The property value.")]
		public Int_Value propValue;

		[plyBlockFieldAttribute("to player",
			ShowName = true, ShowValue = true, 
			EmptyValueName = "-Local-",
			Description = "The target PhotonPlayer.")]
		public SystemObject_Value p;

		[plyBlockFieldAttribute("property",
			ShowName = true, ShowValue = true, 
			DefaultObject = typeof(String_Value), EmptyValueName = "-null-",
			Description = "The property name to set.")]
		public String_Value prop;
		
		/// <summary>
		/// A plain bool set in the editor rather than a value block, passed straight through to
		/// AddInt.
		/// </summary>
		[plyBlockFieldAttribute("webForward",
			ShowName = true, ShowValue = true, 
			DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", SubName = "Boolean",
			EmptyValueName = "-False-",
			Description = "Set to true, to forward the set properties to a WebHook, defined for this app (in Dashboard). Ignored in OfflineMode.")]
		public bool webForward;

		public override void Created ()
		{	
			blockIsValid = true;
		}

		public override void Initialise ()
		{
		}

        public override BlockReturn Run(BlockReturn param)
        {
			// A missing name block becomes an empty string, so the single IsNullOrEmpty check
			// below covers both cases.
			string name = prop == null ? string.Empty : prop.RunAndGetString();

			PhotonPlayer plr;
			if (p == null) plr = PhotonNetwork.player;
			else plr = p.RunAndGetSystemObject() as PhotonPlayer;

			if (string.IsNullOrEmpty(name))
			{
				Debug.LogError("The property is null or empty");
				return BlockReturn.Error;
			}

			// An empty propValue adds its label's value, 0.
			PhotonPlayerProps.AddInt(plr, name, propValue == null ? 0 : propValue.RunAndGetInt(), webForward);

            return BlockReturn.OK;
        }
    }
}
