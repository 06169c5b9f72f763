// Stand-in for the game engine (UnityEngine): audio, particles, renderers (visibility messages), materials, cameras, canvas, sprites. They hold what the code sets; nothing is heard or drawn.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds (blank clips: 1).</summary>
		public float length = 1;
	}

	/// <summary>Plays in real time; isPlaying until the clip's length has passed (or while looping).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1;
		float time;
		bool playing, paused;
		public bool isPlaying => playing && !paused && (loop || clip != null && time < clip.length);
		/// <summary>Starts the clip over, or resumes it after Pause.</summary>
		public void Play() { if (!paused) time = 0; playing = true; paused = false; }
		public void Pause() => paused = true;
		public void Stop() => playing = paused = false;
		/// <summary>Fire and forget.</summary>
		public void PlayOneShot(AudioClip clip) { }
		internal override void EngineUpdate(float dt) { if (isPlaying) time += Time.unscaledDeltaTime; }
	}

	/// <summary>A timeline of <see cref="duration"/> seconds, run by the frames (play on awake) or by Simulate; alive until
	/// the duration is over (looping: always). It starts again from 0 when it comes back from being inactive.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 5;
		public bool loop = true;
		float time;
		bool paused;
		int lastFrame;
		bool Left => loop || time < duration;

		public bool IsAlive(bool withChildren = true) => Left || withChildren && Array.Exists(Children(), p => p.IsAlive(false));
		/// <summary>Advances (from 0 if restart) and pauses.</summary>
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
			{
				if (restart) p.time = 0;
				p.time += t;
				p.paused = true;
			}
		}
		ParticleSystem[] Children() => Array.FindAll(GetComponentsInChildren<ParticleSystem>(), p => p != this);

		internal override void EngineUpdate(float dt)
		{
			if (lastFrame != 0 && Time.frameCount != lastFrame + 1) { paused = false; time = 0; }
			lastFrame = Time.frameCount;
			if (!paused) time += dt;
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		internal Renderer owner;
		public Material() { }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name; mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class Renderer : Component
	{
		Material shared;
		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (shared == null || shared.owner != this) shared = new Material(shared) { owner = this };
				return shared;
			}
			set => shared = value;
		}

		bool visible;

		/// <summary>Sends OnBecameVisible / OnBecameInvisible when the renderer's position comes into or leaves every enabled camera's view.</summary>
		internal static void CheckVisibility()
		{
			Camera[] cameras = Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled);
			foreach (Renderer r in System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<Renderer>(all)))
			{
				bool active = Alive(r) && r.gameObject.activeInHierarchy;
				bool v = active && Array.Exists(cameras, c => c.Sees(r.transform.position, r.gameObject.layer));
				if (v == r.visible) continue;
				r.visible = v;
				if (active) r.gameObject.SendMessage(v ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	/// <summary>Projection from the camera's transform (perspective by fieldOfView, or orthographic) onto Screen.width x height.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;
		public int cullingMask = -1;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.CompareTag("MainCamera"));

		float Half(float z) => orthographic ? orthographicSize : z * MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		static float Aspect => (float)Screen.width / Screen.height;

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = Half(l.z);
			return new Vector3((l.x / (h * Aspect) * 0.5f + 0.5f) * Screen.width, (l.y / h * 0.5f + 0.5f) * Screen.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = Half(position.z);
			var l = new Vector3((position.x / Screen.width - 0.5f) * 2 * h * Aspect, (position.y / Screen.height - 0.5f) * 2 * h, position.z);
			return transform.position + transform.rotation * l;
		}
		internal bool Sees(Vector3 position, int layer)
		{
			Vector3 s = WorldToScreenPoint(position);
			return (cullingMask & (1 << layer)) != 0 && s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
			return new Ray(o, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - o);
		}
	}

	public class Canvas : Behaviour { }

	public class Sprite : Object { }
}
