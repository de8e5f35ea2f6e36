// Stand-in for DOTween (DG.Tweening): tweens and sequences on the engine's simulated clock (Engine.OnFrame, 1/30 s a
// frame), linear whatever the ease, with only the members the game calls. Not the real package.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();
	/// <summary>
	/// Only three eases are defined here, while DOTween has many more, and SetEase ignores
	/// whichever is given.
	/// </summary>
	public enum Ease { Linear, OutCubic, OutBack }
	public enum ScrambleMode { None }

	public abstract class Tween
	{
		static readonly List<Tween> playing = new List<Tween>();
		public float timeScale = 1f;
		readonly object target;
		internal float duration, elapsed;
		internal bool started, done;
		internal TweenCallback onStart, onPlay, onUpdate, onComplete;

		internal Tween(object target, float duration)
		{
			this.target = target;
			this.duration = duration;
			playing.Add(this);
			Engine.OnFrame -= Frame;
			Engine.OnFrame += Frame;
		}
		static void Frame()
		{
			foreach (Tween t in playing.ToArray())
			{
				bool finished = true;
				Engine.Guard(() => finished = t.Goto(t.elapsed + Engine.FrameTime * t.timeScale));
				if (finished) playing.Remove(t);
			}
		}
		internal static void Nest(Tween t) { playing.Remove(t); }
		internal static int CompleteAll(object target)
		{
			int n = 0;
			foreach (Tween t in playing.ToArray()) if (t.target == target && playing.Remove(t)) { t.Goto(t.duration); n++; }
			return n;
		}

		/// <summary>Moves to the given time from the start; true once finished (completed, or its target destroyed).</summary>
		internal bool Goto(float time)
		{
			if (done || target is Object o && !o) return done = true;
			if (!started) { started = true; Begin(); onStart?.Invoke(); onPlay?.Invoke(); }
			done = time >= duration - 1e-4f;
			elapsed = done ? duration : time;
			Apply(elapsed);
			onUpdate?.Invoke();
			if (done) onComplete?.Invoke();
			return done;
		}
		internal virtual void Begin() { }
		internal abstract void Apply(float time);

		/// <summary>Tweens play by themselves.</summary>
		public Tween Play() { return this; }
		public bool IsPlaying() { return !done; }
	}

	/// <summary>Takes its start values when it starts; then sets the value for each progress from 0 to 1.</summary>
	public class Tweener : Tween
	{
		readonly System.Func<System.Action<float>> begin;
		System.Action<float> apply;
		internal Tweener(object target, float duration, System.Func<System.Action<float>> begin) : base(target, duration) { this.begin = begin; }
		internal override void Begin() { apply = begin(); }
		internal override void Apply(float time) { apply(done ? 1f : time / duration); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();
		internal Sequence() : base(null, 0f) { }
		public Sequence Append(Tween t)
		{
			Nest(t);
			items.Add((duration, t));
			duration += t.duration;
			return this;
		}
		internal override void Apply(float time)
		{
			foreach (var i in items) if (time >= i.start - 1e-4f) i.tween.Goto(time - i.start);
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }
		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) { return To(null, getter, setter, endValue, duration, Vector2.Lerp); }
		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) { return To(null, getter, setter, endValue, duration, Vector3.LerpUnclamped); }
		internal static Tweener To<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, System.Func<T, T, float, T> lerp)
		{
			return new Tweener(target, duration, () => { T start = getter(); return p => setter(lerp(start, endValue, p)); });
		}
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>Accepted; every tween here is linear.</summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}
}
