// Test helper: starts a scene through the host and drives it with the host's commands, as a player would.
using System.IO;
using plyBloxKit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public static class Play
	{
		public static void Start(string scene)
		{
			Engine.Reset();
			Host.Scenes.Register();
			Host.Commands.Load(scene);
		}

		// Runs host command lines; returns what they printed.
		public static string Do(params string[] lines)
		{
			StringWriter output = new StringWriter();
			foreach (string line in lines)
				Host.Commands.Run(line, output);
			return output.ToString().Trim();
		}

		// A fresh engine with objects built as a scene file would give them (Awake after the build).
		public static void Load(System.Action build)
		{
			Engine.Reset();
			Engine.Load(build);
			Engine.Step();
		}
	}

	// Block field values, as a graph's constant fields hold them.
	public static class Values
	{
		internal static String_Value S(string v) { return new String_Value { value = v }; }
		internal static Int_Value I(int v) { return new Int_Value { value = v }; }
		internal static Bool_Value B(bool v) { return new Bool_Value { value = v }; }
		internal static Float_Value F(float v) { return new Float_Value { value = v }; }
		internal static Vector3_Value V(Vector3 v) { return new Vector3_Value { value = v }; }
		internal static GameObject_Value G(GameObject v) { return new GameObject_Value { value = v }; }
		internal static SystemObject_Value O(object v) { return new SystemObject_Value { value = v }; }
	}
}
