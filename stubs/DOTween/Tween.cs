// Stand-in for the DOTween tween library (DG.Tweening): tweens, sequences, settings and the frame runner.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public enum Ease { Linear, OutQuad, InCubic, OutCubic, InQuart, OutQuart, InBack, OutBack }
	public enum LoopType { Restart, Yoyo }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Full3D }
	public enum RotateMode { Fast, FastBeyond360 }

	public delegate void TweenCallback();

	/// <summary>A tween: plays its duration `loops` times (-1 = forever) after its delay.</summary>
	public abstract class Tween
	{
		internal object target;
		internal Sequence parent;
		internal float duration, delay, waited, position;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool unscaled, speedBased, closePath, started, killed, completed;
		internal TweenCallback onComplete;

		protected Tween() { TweenRunner.Add(this); }

		internal virtual void Startup() { }
		/// <summary>Sets the target from the eased fraction (0 = start, 1 = end; may overshoot).</summary>
		internal abstract void Apply(float f);

		/// <summary>Renders the tween at time t (delay excluded); true once all loops are played.</summary>
		internal bool Goto(float t)
		{
			if (!started) { started = true; Startup(); }
			bool done = loops >= 0 && t >= duration * loops;
			float x = 1;
			if (duration > 0)
			{
				if (done) t = duration * loops;
				int loop = (int)(t / duration);
				x = t / duration - loop;
				if (done && loop > 0) { loop--; x = 1; }
				if (loopType == LoopType.Yoyo && loop % 2 == 1) x = 1 - x;
			}
			else if (loopType == LoopType.Yoyo && loops % 2 == 0) x = 0;
			Apply(Evaluate(ease, x));
			return done;
		}

		internal void Update()
		{
			if (target is Object o && o == null) { killed = true; return; }
			waited += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			if (waited < delay) return;
			position += waited - delay;
			waited = delay;
			if (Goto(position)) Complete();
		}

		internal void Complete()
		{
			killed = completed = true;
			onComplete?.Invoke();
		}

		static float Evaluate(Ease e, float x)
		{
			const float s = 1.70158f;
			float y = x - 1;
			switch (e)
			{
				case Ease.OutQuad: return x * (2 - x);
				case Ease.InCubic: return x * x * x;
				case Ease.OutCubic: return y * y * y + 1;
				case Ease.InQuart: return x * x * x * x;
				case Ease.OutQuart: return 1 - y * y * y * y;
				case Ease.InBack: return x * x * ((s + 1) * x - s);
				case Ease.OutBack: return y * y * ((s + 1) * y + s) + 1;
				default: return x;
			}
		}
	}

	/// <summary>A tween of one value; it reads the start value when it starts (after its delay).</summary>
	public class Tweener : Tween
	{
		readonly Func<Tweener, Action<float>> init;
		Action<float> set;

		internal Tweener(object target, float duration, Func<Tweener, Action<float>> init)
		{
			this.target = target;
			this.duration = duration;
			this.init = init;
		}

		internal override void Startup() { set = init(this); }
		internal override void Apply(float f) { set(f); }
	}

	/// <summary>Plays its tweens in order (Append) or at given times (Insert); ease Linear by default.</summary>
	public sealed class Sequence : Tween
	{
		readonly List<(float at, Tween t)> items = new List<(float, Tween)>();

		internal Sequence() { ease = Ease.Linear; }

		public Sequence Append(Tween t) { return Insert(duration, t); }

		public Sequence Insert(float atPosition, Tween t)
		{
			t.parent = this;
			items.Add((atPosition, t));
			duration = Mathf.Max(duration, atPosition + t.delay + t.duration * Mathf.Max(t.loops, 1));
			return this;
		}

		internal override void Apply(float f)
		{
			float now = f * duration;
			foreach (var (at, t) in items)
			{
				float local = now - at - t.delay;
				if (local < 0 || t.target is Object o && o == null) continue;
				if (t.Goto(local) && !t.completed) t.Complete();
			}
		}
	}

	/// <summary>Settings kept apart and given to a tween with SetAs.</summary>
	public class TweenParams
	{
		internal int loops = 1;
		internal LoopType loopType;
		internal bool speedBased;

		public TweenParams SetLoops(int loops, LoopType loopType = LoopType.Restart)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public TweenParams SetSpeedBased(bool isSpeedBased = true) { speedBased = isSpeedBased; return this; }
	}

	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }

		/// <summary>Kills the running tweens whose target is targetOrId.</summary>
		public static void Kill(object targetOrId, bool complete = false)
		{
			foreach (Tween t in TweenRunner.all.ToArray())
				if (!t.killed && t.parent == null && ReferenceEquals(t.target, targetOrId)) t.Kill(complete);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		/// <summary>true: the tween runs on unscaled time (ignores Time.timeScale).</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetAs<T>(this T t, TweenParams p) where T : Tween
		{
			t.speedBased = p.speedBased;
			return t.SetLoops(p.loops, p.loopType);
		}

		/// <summary>Path tweens: closePath adds a last segment back to the start.</summary>
		public static Tweener SetOptions(this Tweener t, bool closePath) { t.closePath = closePath; return t; }

		/// <summary>Stops the tween (null is ignored); complete: jumps to the end and runs OnComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || t.killed) return;
			if (complete && t.loops >= 0) { t.Goto(t.duration * t.loops); t.Complete(); }
			t.killed = true;
		}
	}

	/// <summary>Hidden object that advances every running tween each frame.</summary>
	internal sealed class TweenRunner : MonoBehaviour
	{
		static TweenRunner instance;
		internal static readonly List<Tween> all = new List<Tween>();

		internal static void Add(Tween t)
		{
			if (instance == null)
			{
				all.Clear();
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<TweenRunner>();
			}
			all.Add(t);
		}

		/// <summary>A tween that throws (e.g. in OnComplete) is killed; the others still run, then the
		/// first error is thrown on to the engine's report.</summary>
		void Update()
		{
			Exception error = null;
			foreach (Tween t in all.ToArray())
			{
				if (t.killed || t.parent != null) continue;
				try { t.Update(); }
				catch (Exception e) { t.killed = true; error = error ?? e; }
			}
			all.RemoveAll(t => t.killed || t.parent != null);
			if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
		}
	}
}
