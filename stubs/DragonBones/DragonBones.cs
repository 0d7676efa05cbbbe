// Stand-in for the DragonBones Unity runtime: draws nothing; each play of an animation ends after one second of game time.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
	public delegate void ListenerDelegate<T>(string type, T eventObject);

	public class EventObject
	{
		public const string COMPLETE = "complete";
		public const string LOOP_COMPLETE = "loopComplete";
		public AnimationState animationState;
	}

	public class AnimationState
	{
		public string name;
		internal int playTimes, loops;
		internal float time;
	}

	public class Animation
	{
		// Game time one play of any animation takes.
		public const float Duration = 1f;
		internal AnimationState current;

		// playTimes 0 or below loops for ever; n plays n times.
		public AnimationState Play(string animationName = null, int playTimes = -1)
		{
			return current = new AnimationState { name = animationName, playTimes = playTimes };
		}

		internal void Advance(float delta, UnityArmatureComponent owner)
		{
			var s = current;
			if (s == null) return;
			s.time += delta;
			while (s.time >= Duration && current == s)
			{
				s.time -= Duration;
				s.loops++;
				owner.Raise(EventObject.LOOP_COMPLETE, s);
				if (s.playTimes > 0 && s.loops >= s.playTimes && current == s)
				{
					current = null;
					owner.Raise(EventObject.COMPLETE, s);
				}
			}
		}
	}

	public class UnityArmatureComponent : MonoBehaviour
	{
		Animation _animation = new Animation();
		readonly Dictionary<string, ListenerDelegate<EventObject>> listeners = new Dictionary<string, ListenerDelegate<EventObject>>();

		public Animation animation { get { return _animation; } }

		public bool HasEventListener(string type)
		{
			return listeners.ContainsKey(type);
		}

		public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
		{
			ListenerDelegate<EventObject> l;
			listeners[type] = listeners.TryGetValue(type, out l) ? l + listener : listener;
		}

		public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
		{
			ListenerDelegate<EventObject> l;
			if (!listeners.TryGetValue(type, out l)) return;
			l -= listener;
			if (l == null) listeners.Remove(type); else listeners[type] = l;
		}

		// Stops the armature and drops its listeners; with disposeProxy its object goes too.
		public void Dispose(bool disposeProxy = true)
		{
			listeners.Clear();
			_animation.current = null;
			if (disposeProxy) Destroy(gameObject);
		}

		internal void Raise(string type, AnimationState state)
		{
			ListenerDelegate<EventObject> l;
			if (listeners.TryGetValue(type, out l)) l(type, new EventObject { animationState = state });
		}

		void Update()
		{
			_animation.Advance(Time.deltaTime, this);
		}
	}

	public class TextureAtlasData
	{
	}

	public class UnityFactory
	{
		public static readonly UnityFactory factory = new UnityFactory();
		readonly Dictionary<string, TextureAtlasData> atlases = new Dictionary<string, TextureAtlasData>();

		public TextureAtlasData GetTextureAtlasData(string name)
		{
			TextureAtlasData d;
			return name != null && atlases.TryGetValue(name, out d) ? d : null;
		}

		public void LoadData(UnityDragonBonesData data)
		{
			atlases[data.dataName] = new TextureAtlasData();
		}

		// Puts the armature on gameObject (or a new object), with one child for its display.
		public UnityArmatureComponent BuildArmatureComponent(string armatureName, string dragonBonesName = "", string skinName = "", string textureAtlasName = "", GameObject gameObject = null)
		{
			if (gameObject == null) gameObject = new GameObject(armatureName);
			var display = new GameObject(armatureName);
			display.transform.SetParent(gameObject.transform, false);
			return gameObject.AddComponent<UnityArmatureComponent>();
		}
	}

	// The exported data: a placeholder asset named after its path ("..._Data") when no file holds it.
	public class UnityDragonBonesData : UnityEngine.Object
	{
		string _dataName;
		TextAsset _json;

		public string dataName
		{
			get
			{
				if (_dataName != null) return _dataName;
				var n = name ?? "";
				n = n.Substring(n.LastIndexOf('/') + 1);
				return n.EndsWith("_Data") ? n.Substring(0, n.Length - 5) : n;
			}
			set { _dataName = value; }
		}

		public TextAsset dragonBonesJSON
		{
			get { if (ReferenceEquals(_json, null)) _json = new TextAsset { name = dataName + "_ske" }; return _json; }
			set { _json = value; }
		}
	}
}
