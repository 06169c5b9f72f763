using UnityEngine;

/// <summary>
/// Game time scale with a pause on top: unpausing returns to the normal scale last set.
/// </summary>
public static class TimeScaleTool
{
	private static float normalTimeScale = 1f;
	private static bool isPause;

	public static void SetPause(bool pause)
	{
		isPause = pause;
		Time.timeScale = pause ? 0f : normalTimeScale;
	}

	public static void SetNormalTimeScale(float timeScale)
	{
		normalTimeScale = timeScale;
		if (!isPause)
		{
			Time.timeScale = timeScale;
		}
	}
}
