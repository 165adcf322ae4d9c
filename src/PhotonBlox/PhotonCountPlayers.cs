/*
 * Exposes PhotonNetwork.countOfPlayers as an integer value and returns the incoming param
 * unchanged.
 */
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Network", "Count of Players", BlockType.Value, ReturnValueType = typeof(Int_Value), ShowName = "Count of Players", ReturnValueString = "Return Int", Description = "The count of players currently using this application (available on MasterServer in 5sec intervals).")]
	public class PhotonCountPlayers : Int_Value
	{
		public override BlockReturn Run(BlockReturn param)
		{
			// The count is read as it stands on each run, with no caching.
			value = PhotonNetwork.countOfPlayers;
			
			return param;
		}        
	}
}
