// Stands in for the Unity engine's rendering, sound and effects components. Nothing is drawn or heard:
// they keep their state (cameras, lights, materials, blank textures, particles, animations), and a played
// sound is reported to the host, the stand-in for the speakers.
using System.Linq;

namespace UnityEngine
{
	public enum LightShadows { None, Hard, Soft }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public class Camera : Behaviour
	{
		public float depth;
		public Color backgroundColor;

		// The first active, enabled camera tagged MainCamera.
		public static Camera main
		{
			get { return Engine.SceneObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c is not null && c.enabled); }
		}
	}

	public class Light : Behaviour
	{
		public LightShadows shadows;
		public float shadowStrength = 1f;
		public int cullingMask = -1;
	}

	public class Renderer : Component
	{
		public Material material;
		public bool castShadows = true, receiveShadows = true;
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader = new Shader();

		// The shader text is kept as the shader's name.
		public Material(string contents) { shader.name = contents; }

		public void SetTexture(string propertyName, Texture texture) { }
		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public static class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void TexCoord2(float x, float y) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission, maxEmission;

		public void Simulate(float deltaTime) { }
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;

		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
	}

	public class AudioClip : Object
	{
	}

	// A source plays until stopped (placeholder clips have no length to run out).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		[System.NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (Playable(clip)) playing = true;
		}

		public void PlayOneShot(AudioClip clip) { Playable(clip); }

		bool Playable(AudioClip sound)
		{
			if (!enabled || !gameObject.active) { Debug.LogWarning("Can not play a disabled audio source"); return false; }
			if (sound is null) return false;
			Host.sounds.Add(sound.name);
			return true;
		}

		public void Stop() { playing = false; }
	}
}
