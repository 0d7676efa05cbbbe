// Stand-in for the Unity engine: objects, game objects and components, their copies and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, Vector3.zero);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, Vector3.zero);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position);

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (obj) Player.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (obj) Player.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad(Object obj) { }

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

		// A copy of the hierarchy: components copied field by field, references into the copied
		// hierarchy pointed at the copies.
		static Object Clone(Object original, Transform parent, bool atPosition, Vector3 position)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
				return (Object)CopyPlain(original);
			var srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(srcGo, map, parent);
			copy.name = srcGo.name + "(Clone)";
			if (atPosition) copy.transform.position = position;
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			if (copy.activeInHierarchy) copy.Activate();
			return map[original];
		}

		static object CopyPlain(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(src.name);
			go.placeholder = src.placeholder;
			go.layer = src.layer;
			go.tag = src.tag;
			go._activeSelf = src._activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			var t = go.transform;
			if (parent != null) t.Attach(parent);
			t._localPosition = src.transform._localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (var child in src.transform.children.ToList())
				CopyTree(child.gameObject, map, t);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (var f in Serialized(src.GetType()))
				f.SetValue(dst, Repoint(f.GetValue(src), map));
			if (src is Behaviour b) ((Behaviour)dst)._enabled = b._enabled;
		}

		static object Repoint(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			if (v is Array a)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Repoint(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) nl.Add(Repoint(e, map));
				return nl;
			}
			return v;
		}

		static readonly Dictionary<Type, FieldInfo[]> serializedCache = new Dictionary<Type, FieldInfo[]>();
		// The fields Unity keeps in a scene or prefab: public or [SerializeField], not delegates,
		// declared below the engine's own base classes.
		internal static FieldInfo[] Serialized(Type type)
		{
			if (serializedCache.TryGetValue(type, out var r)) return r;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						list.Add(f);
			return serializedCache[type] = list.ToArray();
		}
	}

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool isAsset;
		internal bool placeholder;
		public Transform transform { get; private set; }
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Player.objects.Add(this);
			foreach (var t in types) AddComponent(t);
		}

		public GameObject gameObject => this;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => !destroyed && _activeSelf && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) Activate();
			else if (was && !now) Deactivate();
		}

		internal void Activate()
		{
			foreach (var c in components.ToList())
				if (c is MonoBehaviour m) m.Wake();
			foreach (var t in transform.children.ToList())
				if (t.gameObject._activeSelf) t.gameObject.Activate();
		}

		internal void Deactivate()
		{
			foreach (var c in components.ToList())
				if (c is MonoBehaviour m) m.Sleep();
			foreach (var t in transform.children.ToList())
				if (t.gameObject._activeSelf) t.gameObject.Deactivate();
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour m) m.Wake();
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// On a placeholder, a missing concrete component is added where it is asked for.
		T Provide<T>(T found)
		{
			if (found != null || !placeholder || typeof(T).IsAbstract || !typeof(Component).IsAssignableFrom(typeof(T))) return found;
			return (T)(object)AddComponent(typeof(T));
		}

		public T GetComponent<T>() => Provide((T)(object)components.FirstOrDefault(c => c is T && !c.destroyed));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => Provide(GetComponentsInChildren<T>(includeInactive).FirstOrDefault());
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var r = new List<T>();
			Collect(this, includeInactive, r);
			return r.ToArray();
		}
		static void Collect<T>(GameObject go, bool inactive, List<T> r)
		{
			if (!inactive && !go._activeSelf) return;
			r.AddRange(go.GetComponents<T>());
			foreach (var t in go.transform.children) Collect(t.gameObject, inactive, r);
		}

		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool got = false;
			foreach (var c in components.ToList())
				if (c is MonoBehaviour m && !m.destroyed)
					got |= Player.Message(m, method, value);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var first = name.TrimStart('/').Split('/')[0];
				foreach (var g in Player.objects.ToList())
					if (g.transform.parent == null && g.name == first && g.activeInHierarchy)
					{
						var rest = name.TrimStart('/').Substring(first.Length).TrimStart('/');
						var t = rest.Length == 0 ? g.transform : g.transform.Find(rest);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Player.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public partial class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public bool CompareTag(string t) => gameObject.tag == t;
	}

	public partial class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy)
					Player.Message(m, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Player.Invocation> invokes = new List<Player.Invocation>();

		internal void Wake()
		{
			if (destroyed) return;
			if (!awoken)
			{
				awoken = true;
				Player.behaviours.Add(this);
				Player.Message(this, "Awake", null);
			}
			if (_enabled && !destroyed && gameObject.activeInHierarchy) Player.Message(this, "OnEnable", null);
		}

		internal void Sleep()
		{
			if (!awoken) return;
			StopAllCoroutines();
			if (_enabled) Player.Message(this, "OnDisable", null);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because " + name + " is inactive");
				return null;
			}
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopAllCoroutines()
		{
			foreach (var c in coroutines.ToList()) c.Stop();
		}

		public void Invoke(string method, float time) { invokes.Add(new Player.Invocation(method, Time.time + time)); }
	}

	public partial class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 _localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = value; }
		}

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];

		internal void Attach(Transform p)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null)
			{
				p.children.Add(this);
				gameObject.isAsset = p.gameObject.isAsset;
				gameObject.placeholder |= p.gameObject.placeholder;
			}
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			bool was = gameObject.activeInHierarchy;
			var world = position;
			Attach(p);
			if (worldPositionStays) position = world;
			bool now = gameObject.activeInHierarchy;
			if (!was && now) gameObject.Activate();
			else if (was && !now) gameObject.Deactivate();
		}

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				var next = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (next == null)
				{
					if (!gameObject.placeholder) return null;
					next = new GameObject(part).transform;
					next.Attach(t);
				}
				t = next;
			}
			return t;
		}

		public void SetSiblingIndex(int i)
		{
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(Math.Max(0, Math.Min(i, _parent.children.Count)), this);
		}
		public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public partial class RectTransform : Transform { }
}
