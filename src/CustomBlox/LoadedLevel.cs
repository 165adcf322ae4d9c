/*
 * Block that returns the build index of the currently active scene as an integer, read fresh from
 * SceneManager on every run.
 */
using UnityEngine;
using plyBloxKit;
using UnityEngine.SceneManagement;

namespace CustomBlox
{	
	[plyBlockAttribute("LorvaLin", "System", "Loaded Level", BlockType.BlockCode,
		ReturnValueType = typeof(Int_Value),
		ShowName = "Loaded Level", 
		ReturnValueString = "Return Int",
		Description="The level index that was loaded.")]
	public class LoadedLevel : Int_Value
	{
		public override BlockReturn Run(BlockReturn param){
			// A scene that is not in the build settings reports -1.
			value = SceneManager.GetActiveScene().buildIndex;
			return param;
		}
	}
}
