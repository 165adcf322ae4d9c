/*
 * Reads one custom property of a Photon player and returns it as an object value. The property
 * name comes from a string block. The player comes from an optional value block and is resolved
 * the same way as in PhotonGetPlayerName.
 */
using UnityEngine;
using System;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Player", "Get Property", BlockType.Value, ReturnValueType = typeof(SystemObject_Value), ShowName = "Get", ReturnValueString = "Return Object", Description = "Returns the specified property from Player's Custom Properties.")]
	public class PhotonGetPlayerProperty : SystemObject_Value 
	{
		[plyBlockField("property", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), EmptyValueName = "-null-", Description = "The property name to get.")]
		public String_Value key;

		[plyBlockField("from Player", ShowName = true, ShowValue = true, EmptyValueName = "-Local-", Description = "The target PhotonPlayer.")]
		public plyValue_Block p;

		PhotonView pv;

		#region Run
		public override void Created()
		{
			// if we have values - return true to start
			blockIsValid = key != null;
		}
		/// <summary>
		/// Unlike the other blocks here, success returns OK rather than the incoming param.
		/// </summary>
		public override BlockReturn Run(BlockReturn param)
		{
			PhotonPlayer pl = null;

			// if we don't have all the value - return that block has error
			if (key == null)
			{
				Log(LogType.Error, "A player property must be defined.");
				return BlockReturn.Error;
			}

			// pass to unparse data.
			string _key = key.RunAndGetString();

			if (p == null)
			{
				pl = PhotonNetwork.player;
			}
			else
			{
				object obj = p.RunAndGetValue();
			
				if (obj is PhotonPlayer)
				{
					pl = obj as PhotonPlayer;
				}
				else if (obj is GameObject)
				{
					pl = (obj as GameObject).GetPhotonView().owner;
				}
				else if (obj is PhotonView)
				{
					pl = (obj as PhotonView).owner;
				}
			}

			// This check runs after the player source block has already been evaluated, so that
			// block runs even when the name turns out empty.
			if (string.IsNullOrEmpty(_key))
			{
				Debug.LogError("The property is null or empty");
				return BlockReturn.Error;
			}

			// If no player could be resolved, value is set to null instead of keeping an earlier
			// result.
			value = pl != null ? pl.GetProperty<object>(_key) : null;
			
			return BlockReturn.OK;
		}
		#endregion
	}
}
