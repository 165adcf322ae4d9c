/*
 * Finds a Photon player by id and returns that player's TagObject as a GameObject value. It logs
 * an error and returns Error when the player or its TagObject is missing.
 */
using UnityEngine;
using System;
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlock("Photon", "Photon Network", "Tag Object", BlockType.Value, ReturnValueType = typeof(GameObject_Value), ShowName = "Tag Object", ReturnValueString = "Return GameObject", Description = "Returns the specified player Tag Object.")]
	public class PhotonGetTagObjectById : GameObject_Value 
	{
		[plyBlockField("from Player Id", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), EmptyValueName = "-0-", Description = "The target from the Player Id is get.")]
		public Int_Value id;

		PhotonView pv;

		#region Run
		public override BlockReturn Run(BlockReturn param)
		{
			// An unset id field is treated as player id 0.
			var _playerId = id == null ? 0 : id.RunAndGetInt();

            var _player = PhotonPlayer.Find(_playerId);
            if(_player == null)
            {
                Debug.LogError("Could not find PhotonPlayer with id " + _playerId);
                return BlockReturn.Error;
            }

            if (_player.TagObject == null)
            {
                Debug.LogError("TagObject is not defined on this player " + _player);
                return BlockReturn.Error;
            }

            // TagObject is cast directly, so it must hold a GameObject; unlike PhotonGetTagObject,
            // there is no Player.Instance fallback.
            value = (GameObject)_player.TagObject;

			return param;
		}
		#endregion
	}
}
