/*
 * Block that returns one of a faction's sprites, picking the faction by its screen name. Created
 * marks the block invalid when no faction name input is set. Run asks ActorFactionManager for the
 * runtime faction by screen name and indexes its definition's sprite array with the chosen image
 * number.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;

namespace FenleVik
{
	[plyBlockAttribute("LorvaLin", "plyGame", "Get Faction Sprite", BlockType.BlockCode, Order = 1,
		ShowName = "Get",
		ReturnValueString = "Return - Unity.Object",
		ReturnValueType = typeof(UnityObject_Value),
		CustomStyle = "plyBlox_VarYellowDark",
		Description = "Returns sprite of a Faction from its common definition data (ident, screenName, shortName, meta, etc).")]
	public class GetFactionSprite : UnityObject_Value
	{
		/// <summary>
		/// Cast to int in Run, so Image1, Image2 and Image3 select sprites[0], sprites[1] and
		/// sprites[2].
		/// </summary>
		public enum ImageNumber {Image1,Image2,Image3}
		[plyBlockField("Sprite",
			ShowValue = true,
			CustomValueStyle = "plyBlox_BoldLabel",
			SubName = "Sprite Number",
			Description = "The sprite to get. There are normally 3 different sprites available.")]
		public ImageNumber imgNum;
		[plyBlockField("from Faction", ShowName = true, ShowValue = true, EmptyValueName = "-invalid-", SubName = "Faction - String",
			Description = "Should be a Faction Screen Name.")]
		public String_Value target;

		public override void Created()
		{
			blockIsValid = target != null;
			if (!blockIsValid)
			{
				Log(LogType.Error, "The Target must be set");
			}
		}
		
		public override BlockReturn Run(BlockReturn param)
		{
			ActorFaction t = ActorFactionManager.Instance.GetRuntimeByIdent(target.RunAndGetString(), plyGameObjectIdentifyingType.screenName);
			// If no faction matches, value keeps whatever it held from the previous run and the
			// block still returns OK.
			if (t != null)
			{
				value = t.def.sprites[(int)imgNum];
			}
			return BlockReturn.OK;
		}
	}
}
