/*
 * Scans every player in the room for an integer custom property and returns the player holding the
 * largest value.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Player", "Highest Player with Property", BlockType.Value, ReturnValueType = typeof(SystemObject_Value), ShowName = "Highest Player", ReturnValueString = "Return SystemObject", Description = "Returns the highest Photon Player with property.")]
	public class PhotonGetHighestPlayerWithProperty : SystemObject_Value 
	{
		[plyBlockField("with property", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), EmptyValueName = "-null-", Description = "The property name to get.")]
		public String_Value key;

		#region Run
		public override BlockReturn Run(BlockReturn param)
		{
		    string _key = key.RunAndGetString();

		    // Because the search starts at 0, players with zero, negative or missing values
		    // (GetInt default 0) never win. If none exceeds 0, index 0, the first player in
		    // playerList, is returned.
		    int highestValue = 0;
		    int highestIndice = 0;

            for (int i = 0, imax = PhotonNetwork.playerList.Length; i < imax; i++)
            {
                var plr = PhotonNetwork.playerList[i];
                var result = PhotonPlayerProps.GetInt(plr, _key, 0);
                // The strict comparison keeps the earliest player on ties: values 2, 7, 7 pick
                // index 1.
                if (result > highestValue)
                {
                    highestValue = result;
                    highestIndice = i;
                }
            }

            value = PhotonNetwork.playerList[highestIndice];

            return param;
		}
		#endregion
	}
}
