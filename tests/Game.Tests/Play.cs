// Test helper: starts a scene through the host and drives it with the host's commands, as a player would.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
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
			SceneManager.LoadScene(scene);
			Engine.Step();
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
}
