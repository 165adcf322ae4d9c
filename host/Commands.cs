// The host's commands: what a player's clicks and typing, or the engine's physics and animation events, would do.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public static class Commands
	{
		// Runs one command line; false on quit.
		public static bool Run(string line, TextWriter output)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return true;
			string arg = words.Length > 1 ? words[1] : "";
			string rest = words.Length > 2 ? words[2] : "";
			switch (words[0])
			{
				case "quit":
					return false;
				case "wait":
					Wait(float.Parse(arg, CultureInfo.InvariantCulture));
					return true;
				case "scene":
					SceneManager.LoadScene(arg);
					break;
				case "click":
					Click(Find(arg, output));
					break;
				case "type":
					Type(Find(arg, output), rest);
					break;
				case "show":
					output.WriteLine(Show(Find(arg, output)));
					break;
				case "send":
					Send(Find(arg, output), rest);
					break;
				default:
					output.WriteLine("unknown command: " + words[0]);
					break;
			}
			Engine.Step();
			return true;
		}

		// Runs frames for the given seconds of game time, giving the network a moment each frame.
		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds; t += 1f / 60f)
			{
				Engine.Step();
				System.Threading.Thread.Sleep(1);
			}
		}

		static GameObject Find(string path, TextWriter output)
		{
			GameObject go = GameObject.Find(path);
			if (go == null)
				output.WriteLine("not found: " + path);
			return go;
		}

		static void Click(GameObject go)
		{
			if (go == null)
				return;
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null)
				toggle.isOn = !toggle.isOn;
			Button button = go.GetComponent<Button>();
			if (button != null && button.interactable)
				button.onClick.Invoke();
		}

		// Types into an InputField, or sets a Slider to the typed value.
		static void Type(GameObject go, string text)
		{
			if (go == null)
				return;
			InputField field = go.GetComponent<InputField>();
			if (field != null)
				field.text = text;
			Slider slider = go.GetComponent<Slider>();
			if (slider != null)
				slider.value = float.Parse(text, CultureInfo.InvariantCulture);
		}

		static string Show(GameObject go)
		{
			if (go == null)
				return "";
			Text text = go.GetComponent<Text>();
			if (text != null)
				return text.text;
			InputField field = go.GetComponent<InputField>();
			if (field != null)
				return field.text;
			TMPro.TMP_Text tmp = go.GetComponent<TMPro.TMP_Text>();
			if (tmp != null)
				return tmp.text;
			Slider slider = go.GetComponent<Slider>();
			if (slider != null)
				return slider.value.ToString(CultureInfo.InvariantCulture);
			return go.activeInHierarchy ? "active" : "inactive";
		}

		// MESSAGE [ARG]: ARG is an object's path (its Collider if it has one), a number, true/false or text.
		static void Send(GameObject go, string rest)
		{
			if (go == null)
				return;
			string[] parts = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 1)
			{
				go.SendMessage(parts[0], SendMessageOptions.DontRequireReceiver);
				return;
			}
			go.SendMessage(parts[0], Value(parts[1]), SendMessageOptions.DontRequireReceiver);
		}

		static object Value(string text)
		{
			GameObject target = GameObject.Find(text);
			if (target != null)
			{
				Collider collider = target.GetComponent<Collider>();
				return collider != null ? collider : target;
			}
			if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
				return i;
			if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
				return f;
			if (bool.TryParse(text, out bool b))
				return b;
			return text;
		}
	}
}
