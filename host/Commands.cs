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
			string rest = line.Trim();
			string command = Word(ref rest);
			if (command == "")
				return true;
			string arg = Word(ref rest);
			switch (command)
			{
				case "quit":
					return false;
				case "wait":
					Wait(float.Parse(arg, CultureInfo.InvariantCulture));
					return true;
				case "scene":
					Load(arg);
					return true;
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
				case "mouse":
					Mouse(arg, rest, output);
					break;
				default:
					output.WriteLine("unknown command: " + command);
					break;
			}
			Engine.Step();
			return true;
		}

		// Loads a scene and runs its first frames, as Unity shows it before the player can click: the level's player
		// joins its room and starts in them.
		public static void Load(string scene)
		{
			SceneManager.LoadScene(scene);
			for (int i = 0; i < 5; i++)
				Engine.Step();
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

		// Takes the next word off the line; a word in quotes may hold spaces.
		static string Word(ref string line)
		{
			bool quoted = line.StartsWith("\"");
			int end = quoted ? line.IndexOf('"', 1) : line.IndexOf(' ');
			if (end < 0)
				end = line.Length;
			string word = quoted ? line.Substring(1, Math.Max(end - 1, 0)) : line.Substring(0, end);
			line = end < line.Length ? line.Substring(end + 1).TrimStart() : "";
			return word;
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

		// A left click: the button down for a frame at the screen point X Y, or where the object at PATH shows on the
		// main camera; it comes up in the next frame.
		static void Mouse(string x, string y, TextWriter output)
		{
			if (float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out float px) && float.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out float py))
				Input.mousePosition = new Vector3(px, py, 0);
			else
			{
				GameObject go = Find(x, output);
				if (go == null)
					return;
				Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
			}
			Input.SetMouseButton(0, true);
			Engine.Step();
			Input.SetMouseButton(0, false);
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
			string message = Word(ref rest);
			if (rest == "")
			{
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				return;
			}
			go.SendMessage(message, Value(rest.Trim('"')), SendMessageOptions.DontRequireReceiver);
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
