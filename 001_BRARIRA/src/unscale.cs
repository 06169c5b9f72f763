/*
 * Steps the attached ParticleSystem and its children by unscaled delta time each frame, so it
 * ignores Time.timeScale.
 */
using UnityEngine;

public class unscale : MonoBehaviour
{
    private ParticleSystem ThisParticleSystem;
    void Start()
    {
        ThisParticleSystem = GetComponent<ParticleSystem>();

    }
    void Update()
    {
        ThisParticleSystem.Simulate(Time.unscaledDeltaTime, true, false);
    }

}
