/*
 * Finds a PhotonPlayer by its integer id and stores it as an object value.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Player", "Get Player by ID", BlockType.Value, ReturnValueType = typeof(SystemObject_Value), ShowName = "Get Player", ReturnValueString = "Return SystemObject", Description = "Returns a PhotonPlayer by its ID.")]
	public class PhotonGetPlayerById : SystemObject_Value 
	{
		[plyBlockField("with Id", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), EmptyValueName = "0", Description = "The player ID.")]
		public Int_Value id;

		#region Run
		public override BlockReturn Run(BlockReturn param)
		{
			// An unset id field is looked up as 0. Value is set to whatever PhotonPlayer.Find
			// returns, with no error raised on a miss.
			value = PhotonPlayer.Find(id == null ? 0 : id.RunAndGetInt());
			
			return param;
		}
		#endregion
	}
}
