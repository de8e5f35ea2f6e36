// Stand-in for the Spine runtime (namespace Spine): AnimationState plays named animations on the engine's simulated
// clock (Engine.OnFrame) while its SkeletonGraphic is active and enabled. A non-looping animation completes after
// 1 s (times the time scales) and raises Complete, the entry's then the state's; a looping one raises it at the end
// of every 1 s loop, as the runtime does.
// Nothing is posed or drawn. Not the real package.
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		static readonly List<AnimationState> playing = new List<AnimationState>();
		readonly SkeletonGraphic graphic;
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
		internal AnimationState(SkeletonGraphic graphic) { this.graphic = graphic; }

		public event TrackEntryDelegate Complete;
		public float TimeScale { get; set; } = 1f;

		/// <summary>Replaces the track's entry; the replaced one does not complete.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = tracks[trackIndex] = new TrackEntry(loop);
			if (!playing.Contains(this)) playing.Add(this);
			Engine.OnFrame -= Frame;
			Engine.OnFrame += Frame;
			return entry;
		}

		static void Frame()
		{
			foreach (AnimationState s in playing.ToArray())
			{
				SkeletonGraphic g = s.graphic;
				if (!g || g.state != s) { playing.Remove(s); continue; }
				if (!g.isActiveAndEnabled) continue;
				foreach (TrackEntry e in s.tracks.Values.ToArray())
				{
					if (!e.loop && e.time >= 1f) continue;
					e.time += Engine.FrameTime * g.timeScale * s.TimeScale;
					if (e.time < 1f - 1e-4f) continue;
					e.time = e.loop ? 0f : 1f;
					Engine.Guard(e.OnComplete);
					Engine.Guard(() => s.Complete?.Invoke(e));
				}
			}
		}
	}

	public class TrackEntry
	{
		internal readonly bool loop;
		internal float time;
		internal TrackEntry(bool loop) { this.loop = loop; }
		public event AnimationState.TrackEntryDelegate Complete;
		internal void OnComplete() { Complete?.Invoke(this); }
		/// <summary>Raises the entry's End handlers in the runtime; the game subscribes none.</summary>
		public void OnEnd() { }
	}

	public class Skeleton { public void SetToSetupPose() { } }
}
