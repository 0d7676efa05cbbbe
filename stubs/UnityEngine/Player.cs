// Stand-in for the Unity engine: the player loop, simulated time, messages, coroutines, Invoke and
// deferred destroys. The host and the tests drive it with Player.Frame and Player.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public const float FrameStep = 1f / 30f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<(Object obj, float time)> destroys = new List<(Object, float)>();
		static float fixedAccum;
		static bool started;
		public static bool quitRequested;

		internal class Invocation
		{
			public string method;
			public float time;
			public Invocation(string method, float time) { this.method = method; this.time = time; }
		}

		/// <summary>Runs the [RuntimeInitializeOnLoadMethod] statics once.</summary>
		public static void Start()
		{
			if (started) return;
			started = true;
			var engine = typeof(Player).Assembly.GetName().Name;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == engine)))
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types)
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
			}
		}

		/// <summary>Clears the scene and the engine's state.</summary>
		public static void Reset()
		{
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			destroys.Clear();
			fixedAccum = 0;
			touching.Clear();
			started = false;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			Application.ResetLog();
			PlayerPrefs.Reload();
			Resources.cache.Clear();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f && !quitRequested; t += FrameStep) Frame();
		}

		static IEnumerable<MonoBehaviour> Live() =>
			behaviours.ToList().Where(b => !b.destroyed && b._enabled && b.gameObject.activeInHierarchy);

		public static void Frame()
		{
			Time.Advance(FrameStep);
			Input.BeginFrame();
			fixedAccum += Time.deltaTime;
			var step = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime; // as in Unity, FixedUpdate sees the fixed step
			while (fixedAccum >= Time.fixedDeltaTime)
			{
				fixedAccum -= Time.fixedDeltaTime;
				foreach (var b in Live()) Message(b, "FixedUpdate", null);
				Triggers();
			}
			Time.deltaTime = step;
			foreach (var b in Live())
				if (!b.started && b.isActiveAndEnabled && !b.destroyed)
				{
					b.started = true;
					var r = Call(b, "Start", null);
					if (r is IEnumerator e) b.StartCoroutine(e);
				}
			foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) Message(b, "Update", null);
			foreach (var b in behaviours.ToList()) RunInvokes(b);
			foreach (var b in behaviours.ToList())
				foreach (var c in b.coroutines.ToList()) if (!c.atEndOfFrame) c.Tick();
			foreach (var b in Live()) if (b.started && b.isActiveAndEnabled) Message(b, "LateUpdate", null);
			GUI.drawn.Clear();
			foreach (var b in Live()) if (b.started) Message(b, "OnGUI", null);
			foreach (var b in behaviours.ToList())
				foreach (var c in b.coroutines.ToList()) if (c.atEndOfFrame) c.Tick();
			foreach (var d in destroys.ToList())
				if (d.time <= Time.time)
				{
					destroys.Remove(d);
					if (d.obj) DestroyNow(d.obj);
				}
			behaviours.RemoveAll(b => b.destroyed);
		}

		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		/// <summary>Two active box colliders that begin to overlap send each other's object OnTriggerEnter.</summary>
		static void Triggers()
		{
			var boxes = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled && c.size.x > 0 && c.size.y > 0).ToArray();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					Vector3 a = boxes[i].transform.position + boxes[i].center, b = boxes[j].transform.position + boxes[j].center;
					if (Math.Abs(a.x - b.x) * 2 >= boxes[i].size.x + boxes[j].size.x || Math.Abs(a.y - b.y) * 2 >= boxes[i].size.y + boxes[j].size.y) continue;
					now.Add((boxes[i], boxes[j]));
					if (touching.Contains((boxes[i], boxes[j]))) continue;
					boxes[i].gameObject.SendMessage("OnTriggerEnter", boxes[j], SendMessageOptions.DontRequireReceiver);
					boxes[j].gameObject.SendMessage("OnTriggerEnter", boxes[i], SendMessageOptions.DontRequireReceiver);
				}
			touching = now;
		}

		static void RunInvokes(MonoBehaviour b)
		{
			if (b.destroyed) return; // as in Unity, an Invoke still runs when its object is inactive
			foreach (var i in b.invokes.ToList())
			{
				if (i.time > Time.time || !b.invokes.Contains(i)) continue;
				b.invokes.Remove(i);
				Message(b, i.method, null);
			}
		}

		/// <summary>The application going to the background (true) and back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (var b in behaviours.ToList()) if (!b.destroyed) Message(b, "OnApplicationPause", paused);
		}

		/// <summary>The player quits: OnApplicationQuit everywhere, then the settings are written.</summary>
		public static void Quit()
		{
			foreach (var b in behaviours.ToList()) if (!b.destroyed) Message(b, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add((obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) go.Deactivate();
				MarkDestroyed(go);
				go.transform.Attach(null);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour m)
				{
					if (c.gameObject.activeInHierarchy) m.Sleep();
					if (m.awoken) Message(m, "OnDestroy", null);
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (var t in go.transform.children.ToList()) MarkDestroyed(t.gameObject);
			foreach (var c in go.components.ToList())
				if (c is MonoBehaviour m && m.awoken) Message(m, "OnDestroy", null);
			foreach (var c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).LastOrDefault();
			return methods[(type, name)] = m;
		}

		/// <summary>Calls the message on the component if its class has it; false when it has none.</summary>
		internal static bool Message(MonoBehaviour b, string name, object arg) { return Call(b, name, arg) != Missing; }
		static readonly object Missing = new object();
		static object Call(MonoBehaviour b, string name, object arg)
		{
			var m = FindMethod(b.GetType(), name);
			if (m == null) return Missing;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}

	public partial class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		float waitUntil;
		Coroutine waitFor;
		internal bool atEndOfFrame, done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal void Tick()
		{
			if (done) return;
			if (waitFor != null && !waitFor.done) return;
			if (Time.time + 1e-5f < waitUntil) return;
			Step();
		}

		internal void Step()
		{
			waitFor = null;
			atEndOfFrame = false;
			waitUntil = 0;
			while (!done)
			{
				if (owner.destroyed) { Stop(); return; }
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is Coroutine co) { waitFor = co; return; }
				if (y is WaitForSeconds w) { waitUntil = Time.time + w.seconds; return; }
				if (y is WaitForEndOfFrame) { atEndOfFrame = true; return; }
				return;
			}
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1;

		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
		internal static void Reset()
		{
			time = deltaTime = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}
}
