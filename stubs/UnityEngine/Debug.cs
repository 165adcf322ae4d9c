// Stand-in for UnityEngine.Debug (console), Application, SystemInfo, Screen, Cursor, QualitySettings,
// RenderSettings and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
			Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text + (stackTrace != "" ? "\n" + stackTrace : ""));
			Application.Raise(text, stackTrace, type);
		}
		public static void Log(object message) { Write(LogType.Log, message, ""); }
		public static void Log(object message, Object context) { Write(LogType.Log, message, ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, ""); }
		public static void LogError(object message) { Write(LogType.Error, message, ""); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, ""); }
		public static void LogException(Exception exception)
		{
			var trace = new List<string>();
			foreach (string line in (exception.StackTrace ?? "").Split('\n'))
				if (line.Contains("System.Reflection.") || line.Contains("InvokeStub_") || line.Contains("UnityEngine.Engine.")) break; else trace.Add(line.TrimEnd());
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, string.Join("\n", trace).Trim('\n'));
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarning(string.Format(format, args)); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event Action quitting;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return Folder("Data"); } }
		public static string persistentDataPath { get { return Folder("Persistent"); } }

		/// <summary>
		/// Both paths are folders under the system temp directory, created on access, unlike
		/// Unity's platform-specific install and user-data folders.
		/// </summary>
		static string Folder(string name) { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "UnityGame", name)).FullName; }
		internal static void Raise(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
		}
		internal static void Reset()
		{
			platform = RuntimePlatform.WindowsPlayer;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Cursor.lockState = CursorLockMode.None;
			QualitySettings.SetQualityLevel(3);
			RenderSettings.fogEndDistance = 300f;
		}
		/// <summary>
		/// Only logs the URL; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// The process keeps running here after OnApplicationQuit and quitting are raised, whereas
		/// a Unity player exits.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour))) Engine.Send(o, "OnApplicationQuit");
			if (quitting != null) quitting();
		}
		public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Derived here from an MD5 hash of the machine name, formatted as 32 hex digits; Unity
		/// takes it from the platform's device id.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return new Guid(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToString("N"); } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed writable fields here; Unity's Screen.width and height are read-only and follow the
		/// actual window.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static CursorLockMode lockState;
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		/// <summary>
		/// applyExpensiveChanges is ignored here and the index is stored as given.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class RenderSettings
	{
		public static float fogEndDistance = 300f;
	}

	// Unity's JsonUtility rules: public and [SerializeField] fields of serializable types; Objects by instanceID.
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint })) WriteObject(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			object o = Cloner.Create(type);
			FromJsonOverwrite(json, o);
			return o;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument d = JsonDocument.Parse(json)) ReadObject(d.RootElement, objectToOverwrite);
		}

		static void WriteObject(Utf8JsonWriter w, object obj)
		{
			w.WriteStartObject();
			foreach (FieldInfo f in Cloner.Fields(obj.GetType(), true))
			{
				w.WritePropertyName(f.Name);
				WriteValue(w, f.GetValue(obj), f.FieldType);
			}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, object v, Type t)
		{
			if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", (Object)v ? ((Object)v).GetInstanceID() : 0); w.WriteEndObject(); }
			else if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
			else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
			else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
			else if (t.IsPrimitive) w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture).Replace("Infinity", "1e999").Replace("NaN", "0"));
			else if (v is IList || v == null && (t.IsArray || typeof(IList).IsAssignableFrom(t)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				w.WriteStartArray();
				if (v != null) foreach (object x in (IList)v) WriteValue(w, x, et);
				w.WriteEndArray();
			}
			else WriteObject(w, v ?? Cloner.Create(t));
		}

		static void ReadObject(JsonElement e, object target)
		{
			foreach (FieldInfo f in Cloner.Fields(target.GetType(), true))
			{
				JsonElement v;
				if (e.TryGetProperty(f.Name, out v)) f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target)));
			}
		}

		static object ReadValue(JsonElement e, Type t, object current)
		{
			if (typeof(Object).IsAssignableFrom(t))
			{
				JsonElement id;
				if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty("instanceID", out id)) return null;
				foreach (Object o in Engine.all) if (o.GetInstanceID() == id.GetInt32()) return o;
				return null;
			}
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t.IsArray || typeof(IList).IsAssignableFrom(t))
			{
				if (e.ValueKind != JsonValueKind.Array) return current;
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
				foreach (JsonElement x in e.EnumerateArray()) list.Add(ReadValue(x, et, null));
				if (!t.IsArray) return list;
				Array a = Array.CreateInstance(et, list.Count);
				list.CopyTo(a, 0);
				return a;
			}
			if (e.ValueKind != JsonValueKind.Object) return current;
			object o2 = current ?? Cloner.Create(t);
			ReadObject(e, o2);
			return o2;
		}
	}
}
