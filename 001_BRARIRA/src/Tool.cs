using UnityEngine;
using System;
using System.Collections;

public static class Tool
{
	/// <summary>
	/// num give or take up to 10%; also called as num.GetAddRandom().
	/// </summary>
	public static int GetAddRandom(this int num)
	{
		return Mathf.RoundToInt(num * UnityEngine.Random.Range(0.9f, 1.1f));
	}

	public static float GetAngleToRadian(float angle)
	{
		return angle * Mathf.Deg2Rad;
	}

	/// <summary>
	/// Runs action on mono after delay seconds of game time, or of real time when
	/// isIgnoreTimeScale is set.
	/// </summary>
	public static Coroutine SetCoroutine(MonoBehaviour mono, Action action, float delay, bool isIgnoreTimeScale)
	{
		return mono.StartCoroutine(SetDelayAction(action, delay, isIgnoreTimeScale));
	}

	private static IEnumerator SetDelayAction(Action action, float delay, bool isIgnoreTimeScale)
	{
		for (float time = 0; time < delay; time += isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)
		{
			yield return null;
		}
		action();
	}

	public static void SetLocalPositionX(Transform tf, float x)
	{
		Vector3 v3 = tf.localPosition;
		v3.x = x;
		tf.localPosition = v3;
	}

	public static void SetDrawGizmosStraight(Vector3[] points)
	{
		for (int i = 1; i < points.Length; i++)
		{
			Gizmos.DrawLine(points[i - 1], points[i]);
		}
	}

	/// <summary>
	/// A Catmull-Rom curve through the points, 10 lines per span.
	/// </summary>
	public static void SetDrawGizmosCurved(Vector3[] points)
	{
		for (int i = 1; i < points.Length; i++)
		{
			Vector3 p0 = points[Mathf.Max(i - 2, 0)];
			Vector3 p1 = points[i - 1];
			Vector3 p2 = points[i];
			Vector3 p3 = points[Mathf.Min(i + 1, points.Length - 1)];
			Vector3 last = p1;
			for (int j = 1; j <= 10; j++)
			{
				float t = j / 10f;
				Vector3 v3 = 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t + (3f * p1 - p0 - 3f * p2 + p3) * t * t * t);
				Gizmos.DrawLine(last, v3);
				last = v3;
			}
		}
	}
}
