// Stand-in for the Unity engine: Resources (tables, view files, blank placeholders for prefabs and
// art), asset types, plain components and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The folder that holds what Unity's Assets/Resources held.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(root, path);
			bool text = typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object);
			if (text)
				foreach (var ext in new[] { ".json", ".txt", ".bytes" })
					if (File.Exists(file + ext))
						return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
			if (type == typeof(TextAsset)) return null;
			string key = path + "|" + (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object) ? "prefab" : type.FullName);
			if (!cache.TryGetValue(key, out var asset) || !asset)
			{
				if (key.EndsWith("|prefab")) asset = Prefab(path, file + ".prefab.json");
				else
				{
					asset = (Object)Activator.CreateInstance(type);
					asset.name = Path.GetFileName(path);
				}
				cache[key] = asset;
			}
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type) ?? go.AddComponent(type);
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		// A prefab: a blank placeholder, with the positions and inspector values of its view file.
		static GameObject Prefab(string path, string viewFile)
		{
			var go = new GameObject(Path.GetFileName(path)) { isAsset = true, placeholder = true };
			if (!File.Exists(viewFile)) return go;
			var view = JsonDocument.Parse(File.ReadAllText(viewFile)).RootElement;
			var props = view.EnumerateObject().ToList();
			foreach (var p in props) At(go, p.Name);
			foreach (var p in props)
			{
				var target = At(go, p.Name);
				foreach (var v in p.Value.EnumerateObject())
				{
					if (v.Name == "localPosition") target.transform.localPosition = Vec(v.Value);
					else if (v.Name == "localScale") target.transform.localScale = Vec(v.Value);
					else if (v.Name == "active") target._activeSelf = v.Value.GetBoolean();
					else if (v.Name == "layer") target.layer = v.Value.GetInt32();
					else
					{
						var type = FindType(v.Name) ?? throw new Exception(viewFile + ": no component type " + v.Name);
						var c = target.GetComponent(type) ?? target.AddComponent(type);
						foreach (var f in v.Value.EnumerateObject())
						{
							if (f.Name == "enabled" && c is Behaviour b) { b._enabled = f.Value.GetBoolean(); continue; }
							var field = FindField(type, f.Name) ?? throw new Exception(viewFile + ": no field " + v.Name + "." + f.Name);
							field.SetValue(c, Value(go, field.FieldType, f.Value));
						}
					}
				}
			}
			return go;
		}

		static GameObject At(GameObject root, string path) => path == "" ? root : root.transform.Find(path).gameObject;
		static Vector3 Vec(JsonElement e) => new Vector3(e[0].GetSingle(), e[1].GetSingle(), e.GetArrayLength() > 2 ? e[2].GetSingle() : 0);

		static object Value(GameObject root, Type t, JsonElement e)
		{
			if (t == typeof(GameObject)) return At(root, e.GetString());
			if (typeof(Component).IsAssignableFrom(t))
			{
				// "path:Type" names the component where the field's type is a base class.
				var parts = e.GetString().Split(':');
				if (parts.Length > 1) t = FindType(parts[1]);
				return At(root, parts[0]).GetComponent(t) ?? At(root, parts[0]).AddComponent(t);
			}
			if (t == typeof(Vector3) || t == typeof(Vector2)) return t == typeof(Vector2) ? (object)(Vector2)Vec(e) : Vec(e);
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
			if (t.IsArray)
			{
				var a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
				int i = 0;
				foreach (var x in e.EnumerateArray()) a.SetValue(Value(root, t.GetElementType(), x), i++);
				return a;
			}
			if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in e.EnumerateArray()) l.Add(Value(root, t.GetGenericArguments()[0], x));
				return l;
			}
			return JsonUtility.FromJson(e.GetRawText(), t);
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (var t = type; t != null; t = t.BaseType)
			{
				var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			return null;
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
				.Where(x => x.Name == name && typeof(Component).IsAssignableFrom(x)).OrderBy(x => x.Namespace == null ? 0 : 1).FirstOrDefault();
			return types[name] = t;
		}
	}

	public class AsyncOperation : YieldInstruction { }

	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) => null;
		public T LoadAsset<T>(string name) where T : Object => null;
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public partial class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; } = "";
	}

	public partial class Texture : Object { }
	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}
	public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
	public partial class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
	}
	public partial class Font : Object { }
	public partial class Mesh : Object { }
	public partial class AudioClip : Object { }

	/// <summary>State only: no sound. What is played is recorded in the log.</summary>
	public partial class AudioSource : Behaviour
	{
		public static readonly List<string> played = new List<string>();
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = true;
			if (clip != null) played.Add(clip.name);
		}
		public void Stop() { isPlaying = false; }
	}

	public partial class Collider : Component
	{
		public bool enabled = true;
	}
	public partial class BoxCollider : Collider
	{
		public Vector3 center, size;
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float time;
		public float normalizedTime => time;
		public bool IsName(string name) => state == name;
	}
	/// <summary>Records the state it plays; a played state ends after one second of game time.</summary>
	public partial class Animator : Behaviour
	{
		string state = "";
		float startTime;
		public void Play(string name) { state = name; startTime = Time.time; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, time = Time.time - startTime };
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type a, Type b) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
