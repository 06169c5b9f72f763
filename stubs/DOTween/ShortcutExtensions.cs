// Stand-in for the DOTween tween library (DG.Tweening): the DO... shortcuts on engine types, and paths.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
		{
			return new Tweener(target, duration, tw => { T s = get(); return f => set(lerp(s, end, f)); });
		}

		static readonly Func<Vector3, Vector3, float, Vector3> V3 = (a, b, f) => a + (b - a) * f;
		static readonly Func<float, float, float, float> F = (a, b, f) => a + (b - a) * f;

		// snapping (round to whole numbers) is only ever passed false by the callers.
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			// The snapping flag is ignored in this stub; DOTween rounds the tweened values to
			// whole numbers when it is true.
			return To(t, () => t.position, v => t.position = v, endValue, duration, V3);
		}

		public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return To(t, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, endValue, duration, F);
		}

		public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return To(t, () => t.position.z, v => { Vector3 p = t.position; p.z = v; t.position = p; }, endValue, duration, F);
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, V3);
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return To(t, () => t.localPosition.x, v => { Vector3 p = t.localPosition; p.x = v; t.localPosition = p; }, endValue, duration, F);
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return To(t, () => t.localPosition.y, v => { Vector3 p = t.localPosition; p.y = v; t.localPosition = p; }, endValue, duration, F);
		}

		public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return To(t, () => t.anchoredPosition3D, v => t.anchoredPosition3D = v, endValue, duration, V3);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return To(t, () => t.localScale, v => t.localScale = v, endValue, duration, V3);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>Fast: each axis turns the short way (under 180°); FastBeyond360: straight to the given angles, full turns included.</summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return To(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, Turn(mode));
		}

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return To(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, Turn(mode));
		}

		static Func<Vector3, Vector3, float, Vector3> Turn(RotateMode mode)
		{
			if (mode == RotateMode.FastBeyond360) return V3;
			return (a, b, f) => a + new Vector3(Short(a.x, b.x), Short(a.y, b.y), Short(a.z, b.z)) * f;
		}

		static float Short(float from, float to)
		{
			float d = (to - from) % 360;
			return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
		}

		public static Tweener DOColor(this Graphic g, Color endValue, float duration)
		{
			return To(g, () => g.color, c => g.color = c, endValue, duration,
				(a, b, f) => new Color(F(a.r, b.r, f), F(a.g, b.g, f), F(a.b, b.b, f), F(a.a, b.a, f)));
		}

		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			return To(g, () => g.color.a, v => { Color c = g.color; c.a = v; g.color = c; }, endValue, duration, F);
		}

		/// <summary>Moves through the target's position at start, then the waypoints, at even speed.
		/// With SetSpeedBased the duration is a speed in units per second.</summary>
		public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
		{
			// The pathMode argument is ignored in this stub; in DOTween it only sets how a look-at
			// orientation is worked out along the path.
			return PathTween(t, () => t.position, v => t.position = v, path, duration, pathType);
		}

		public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
		{
			return PathTween(t, () => t.localPosition, v => t.localPosition = v, path, duration, pathType);
		}

		static Tweener PathTween(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3[] waypoints, float duration, PathType type)
		{
			return new Tweener(t, duration, tw =>
			{
				TweenPath p = new TweenPath(get(), waypoints, type == PathType.CatmullRom, tw.closePath);
				if (tw.speedBased) tw.duration = p.length / tw.duration;
				return f => set(p.Point(f));
			});
		}

		/// <summary>Kills the running tweens of this target (a Transform's moves, an Image's colour...).</summary>
		public static void DOKill(this Component target, bool complete = false)
		{
			DOTween.Kill(target, complete);
		}
	}

	/// <summary>A polyline or Catmull-Rom spline through its points, walked by arc length.</summary>
	sealed class TweenPath
	{
		readonly Vector3[] p;
		readonly bool curve, closed;
		readonly int steps;
		readonly float[] lengths;
		internal readonly float length;

		internal TweenPath(Vector3 start, Vector3[] waypoints, bool curve, bool closed)
		{
			p = new Vector3[waypoints.Length + (closed ? 2 : 1)];
			p[0] = start;
			waypoints.CopyTo(p, 1);
			if (closed) p[p.Length - 1] = start;
			this.curve = curve;
			this.closed = closed;
			steps = curve ? 16 : 1;
			lengths = new float[(p.Length - 1) * steps + 1];
			for (int k = 1; k < lengths.Length; k++)
				lengths[k] = lengths[k - 1] + Vector3.Distance(At((k - 1f) / steps), At((float)k / steps));
			length = lengths[lengths.Length - 1];
		}

		internal Vector3 Point(float f)
		{
			float d = Mathf.Clamp01(f) * length;
			int k = 1;
			while (k < lengths.Length - 1 && lengths[k] < d) k++;
			float seg = lengths[k] - lengths[k - 1];
			return At((k - 1 + (seg > 0 ? (d - lengths[k - 1]) / seg : 1)) / steps);
		}

		/// <summary>u = segment index + fraction along that segment.</summary>
		Vector3 At(float u)
		{
			int i = Mathf.Clamp((int)u, 0, p.Length - 2);
			float t = u - i;
			Vector3 a = p[i], b = p[i + 1];
			if (!curve) return a + (b - a) * t;
			Vector3 c0 = Control(i - 1), c3 = Control(i + 2);
			return 0.5f * (2 * a + (b - c0) * t + (2 * c0 - 5 * a + 4 * b - c3) * (t * t) + (3 * a - c0 - 3 * b + c3) * (t * t * t));
		}

		Vector3 Control(int i)
		{
			if (closed) return i < 0 ? p[p.Length - 2] : i >= p.Length ? p[1] : p[i];
			return p[Mathf.Clamp(i, 0, p.Length - 1)];
		}
	}
}
