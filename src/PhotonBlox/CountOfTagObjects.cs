/*
 * Counts the players in PhotonNetwork.playerList whose TagObject is set, and stores the count as
 * an integer value.
 */
using plyBloxKit;


namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Network", "Count of Tag Objects", BlockType.Value, ReturnValueType = typeof(Int_Value), ShowName = "Count of Tag Objects", ReturnValueString = "Return Int", Description = "Count of player's tag objects in this room.")]
	public class CountOfTagObjects : Int_Value
	{
	    public override BlockReturn Run(BlockReturn param)
	    {
            int tagsCount = 0;

            for (int i = 0, imax = PhotonNetwork.playerList.Length; i < imax; i++)
            {
                var pl = PhotonNetwork.playerList[i];
                var tagObject = pl.TagObject;
                if (tagObject != null)
                {
                    tagsCount++;
                }
            }

	        value = tagsCount;

	        // Returns the incoming param unchanged instead of OK, so the caller's flow state
	        // passes straight through.
	        return param;
	    }
    }
}
