// Stand-in for the Spine runtime (Spine, Spine.Unity): draws nothing; an animation ends after one second of game time.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		public int TrackIndex;
		public bool Loop;
		internal float time;
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Complete, End;
		// Game time one play of any animation takes.
		public const float Duration = 1f;
		readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return tracks[trackIndex] = new TrackEntry { TrackIndex = trackIndex, Loop = loop };
		}

		internal TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry e;
			return tracks.TryGetValue(trackIndex, out e) ? e : null;
		}

		// A looping animation completes once a cycle; any other completes, ends and leaves its track.
		internal void Update(float delta)
		{
			foreach (var e in new List<TrackEntry>(tracks.Values))
			{
				if (GetCurrent(e.TrackIndex) != e) continue;
				e.time += delta;
				if (e.time < Duration) continue;
				if (e.Loop) { e.time -= Duration; if (Complete != null) Complete(e); continue; }
				tracks.Remove(e.TrackIndex);
				if (Complete != null) Complete(e);
				if (End != null) End(e);
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public string AnimationName;
		public float timeScale = 1f;
		Spine.AnimationState _state;

		public Spine.AnimationState state { get { if (_state == null) _state = new Spine.AnimationState(); return _state; } }
		public Spine.AnimationState AnimationState { get { return state; } }

		public void Initialize(bool overwrite)
		{
			if (overwrite || _state == null) _state = new Spine.AnimationState();
		}

		void Update()
		{
			state.Update(Time.deltaTime * timeScale);
		}
	}
}
