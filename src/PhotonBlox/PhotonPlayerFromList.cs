/*
 * A plyBlox value block that outputs the PhotonPlayer at a given index of
 * PhotonNetwork.playerList.
 */
using UnityEngine;
using plyBloxKit;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace PhotonBlox {

	[plyBlock ("Photon", "Photon Network", "Player from List", BlockType.Value, ReturnValueType = typeof(plyBloxKit.SystemObject_Value), ShowName = "Player from List", ReturnValueString = "Return SystemObject", Description = "Returs PhotonPlayer from playerList at the specified index.")]
	public class PhotonPlayerFromList : plyBloxKit.SystemObject_Value {

		[plyBlockField ("at", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), EmptyValueName="0", Description = "The player index.")]
		public Int_Value id;

		public override BlockReturn Run (BlockReturn param)
		{


			// No index block means index 0; otherwise the index is used as given, so it must lie
			// between 0 and playerList.Length - 1.
			value = PhotonNetwork.playerList[id == null ? 0 : id.RunAndGetInt()];

			return param;
		}
					
	}
		
}
