/*
 * Caches Unity's scaled and unscaled frame time and delta once per Update in static properties,
 * which stay zero until an instance first updates.
 */
using UnityEngine;

public class TimeMgr : MonoBehaviour {
	public static float deltaTime { get; private set; }
	public static float unscaledDeltaTime { get; private set; }
	public static float time { get; private set; }
	public static float unscaledTime { get; private set; }

	void Update () {
		deltaTime = Time.deltaTime;
		unscaledDeltaTime = Time.unscaledDeltaTime;
		time = Time.time;
		unscaledTime = Time.unscaledTime;
	}
}
