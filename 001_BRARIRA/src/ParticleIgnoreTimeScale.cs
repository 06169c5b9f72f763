using UnityEngine;

/// <summary>
/// Steps the particles by real time, so they keep playing while game time is stopped.
/// </summary>
public class ParticleIgnoreTimeScale : MonoBehaviour
{
	private ParticleSystem myParticleSystem;

	void Awake()
	{
		myParticleSystem = GetComponent<ParticleSystem>();
	}

	void Update()
	{
		myParticleSystem.Simulate(Time.unscaledDeltaTime, true, false);
	}
}
