// Stand-in for the Unity engine's sound, particles, lights, renderers and settings: plain data,
// with the timing that the scripts read. Starting a clip writes a log line, which is how a run is
// heard.
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }

		/// <summary>
		/// A silent placeholder lengthSamples / frequency seconds long.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		bool playing;
		double startTime;

		/// <summary>
		/// Playing until clip length / pitch has passed, while its object is active.
		/// </summary>
		public bool isPlaying {
			get { return playing && gameObject.activeInHierarchy && clip != null && World.time - startTime < clip.length / pitch; }
		}

		public void Play() {
			playing = true;
			startTime = World.time;
			Log(clip, volume);
		}

		public void Stop() {
			playing = false;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) {
			Log(oneShot, volume * volumeScale);
		}

		void Log(AudioClip sound, float level) {
			Debug.Log(name + " plays " + (sound == null ? "nothing" : sound.name) + " at volume " + level.ToString("0.00"));
		}
	}

	public class ParticleSystem : Component {
		public float duration = 1f;
		public float startLifetime = 1f;
		public bool playOnAwake = true;
		public MinMaxGradient startColor = new MinMaxGradient(Color.white);
		public MinMaxCurve startSize = new MinMaxCurve(1f);
		public MinMaxCurve rate = new MinMaxCurve(10f);
		double playTime = double.NegativeInfinity;

		public MainModule main { get { return new MainModule { system = this }; } }

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }

		internal override void Activate() {
			if (playOnAwake) Play();
		}

		public void Play() {
			playTime = World.time;
		}

		/// <summary>
		/// Alive until duration + startLifetime has passed since it played.
		/// </summary>
		public bool IsAlive(bool withChildren = true) {
			// The withChildren argument is ignored and no child systems are checked. Unity's
			// IsAlive with withChildren true also counts particle systems on child objects.
			return gameObject.activeInHierarchy && World.time - playTime < duration + startLifetime;
		}

		public struct MainModule {
			internal ParticleSystem system;

			public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value; } }
			public MinMaxCurve startSize { get { return system.startSize; } }
		}

		public struct EmissionModule {
			internal ParticleSystem system;

			public MinMaxCurve rate { get { return system.rate; } set { system.rate = value; } }
		}

		public struct MinMaxGradient {
			public Color color;

			public MinMaxGradient(Color color) { this.color = color; }
		}

		public struct MinMaxCurve {
			public float constant;

			public MinMaxCurve(float constant) { this.constant = constant; }
		}
	}

	public class Light : Component {
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class Renderer : Component {
	}

	public class Collider : Component {
	}

	public class TrailRenderer : Component {
		public Color startColor = Color.white;
		public Color endColor = Color.white;

		/// <summary>
		/// No trail points are kept, so this has nothing to clear. Unity's TrailRenderer.Clear
		/// removes the points drawn so far.
		/// </summary>
		public void Clear() {
		}
	}

	public class CanvasGroup : Component {
		public float alpha = 1f;
	}

	public class Material : Object {
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public float GetFloat(string property) { float f; floats.TryGetValue(property, out f); return f; }
		public void SetFloat(string property, float value) { floats[property] = value; }
		public Color GetColor(string property) { Color c; colors.TryGetValue(property, out c); return c; }
		public void SetColor(string property, Color value) { colors[property] = value; }
	}

	public static class RenderSettings {
		public static Material skybox;
		public static float fogDensity;
		public static Color fogColor;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static float bounceThreshold = 2f;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
