/// <summary>
/// The name Player looks for on the wing's particles: the project's unscale, which steps them by
/// real time.
/// </summary>
public class ParticleIgnoreTimeScale : unscale
{
}
