// The level scene: the engine, the wave master, the HUD and shop, the camera, and the prefabs the level spawns.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildLevel()
		{
		}
	}
}
