// Stand-in for the Unity engine: application, screen, log, saved settings, JSON, input and camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }
	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, ChineseSimplified, ChineseTraditional, Unknown }
	public enum LogType { Error, Warning, Log, Exception }

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback registered;
		public static event LogCallback logMessageReceivedThreaded;
		/// <summary>One handler: a new one replaces it, null clears it.</summary>
		public static void RegisterLogCallback(LogCallback cb) { registered = cb; }
		public static string productName => "Game";
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int targetFrameRate { get; set; }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string persistentDataPath
		{
			get { return dataPath; }
			set { dataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
		}
		public static void Quit() { Player.quitRequested = true; }

		internal static void Log(string text, string trace, LogType type)
		{
			registered?.Invoke(text, trace, type);
			logMessageReceivedThreaded?.Invoke(text, trace, type);
		}

		internal static void ResetLog() { registered = null; logMessageReceivedThreaded = null; }
	}

	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
		public static int sleepTimeout { get; set; }
	}

	public static class Debug
	{
		/// <summary>Where the log goes (standard error); null keeps it quiet.</summary>
		public static TextWriter output = Console.Error;
		static void Write(object message, LogType type, string trace = "")
		{
			output?.WriteLine("[" + type + "] " + message);
			Application.Log("" + message, trace, type);
		}
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogException(Exception e) { Write(e, LogType.Exception, e.StackTrace); }
	}

	/// <summary>Kept in memory; read from and written to PlayerPrefs.json in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = System.IO.File.Exists(File)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
						: new Dictionary<string, JsonElement>();
				return values;
			}
		}
		internal static void Reload() { values = null; }

		static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); }
		public static void SetInt(string key, int v) { Set(key, v); }
		public static void SetString(string key, string v) { Set(key, v ?? ""); }
		public static int GetInt(string key, int def = 0) =>
			Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var i) ? i : def;
		public static string GetString(string key, string def = "") =>
			Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
		}
	}

	/// <summary>Public fields and [SerializeField] private ones, handed on to System.Text.Json.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			AllowTrailingCommas = true,
			NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString
				| System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
		};

		static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			info.Properties.Clear();
			for (var t = info.Type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
					var field = f;
					p.Get = o => field.GetValue(o);
					p.Set = (o, v) => field.SetValue(o, v);
					info.Properties.Add(p);
				}
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type) => string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, options);
		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool pretty) =>
			obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = pretty });
	}

	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1 }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	/// <summary>Fed by the host and the tests: SetPointer and PressKey.</summary>
	public static partial class Input
	{
		static Vector3 pointer;
		static bool held, wasHeld, nextHeld;
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), pending = new HashSet<KeyCode>();

		public static void SetPointer(Vector3 screenPos, bool isHeld) { pointer = screenPos; nextHeld = isHeld; }
		public static void PressKey(KeyCode key) { pending.Add(key); }

		internal static void BeginFrame()
		{
			wasHeld = held;
			held = nextHeld;
			pressed.Clear();
			pressed.UnionWith(pending);
			pending.Clear();
			mousePosition = pointer;
		}
		internal static void Reset()
		{
			pointer = mousePosition = Vector3.zero;
			held = wasHeld = nextHeld = false;
			pressed.Clear();
			pending.Clear();
		}

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode k) => pressed.Contains(k);
		public static int touchCount => held || wasHeld ? 1 : 0;
		public static Touch[] touches => Enumerable.Range(0, touchCount).Select(GetTouch).ToArray();
		public static Touch GetTouch(int i) => new Touch
		{
			fingerId = 0,
			position = mousePosition,
		};
	}

	/// <summary>Screen pixels map to world units one to one, with the origin at the screen's centre.</summary>
	public partial class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z);
	}
}
