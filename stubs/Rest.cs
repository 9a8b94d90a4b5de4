// Stand-in for the engine: renderers, lights, animation, sound that prints what it plays, settings
// kept in memory, and links that print what they open.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Material {
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color GetColor (string name) { return colors.GetValueOrDefault(name); }
		public void SetColor (string name, Color value) { colors[name] = value; }
		public float GetFloat (string name) { return floats.GetValueOrDefault(name); }
		public void SetFloat (string name, float value) { floats[name] = value; }
		public Vector2 GetTextureOffset (string name) { return offsets.GetValueOrDefault(name); }
		public void SetTextureOffset (string name, Vector2 value) { offsets[name] = value; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer {
		public Color startColor, endColor;
		public float startWidth, endWidth;
		public Vector3 start, end;

		public void SetColors (Color from, Color to) { startColor = from; endColor = to; }
		public void SetWidth (float from, float to) { startWidth = from; endWidth = to; }
		/// <summary>
		/// Any index but 0 sets the end point in this stub, which keeps only two points; Unity
		/// keeps positionCount points and rejects an index outside them.
		/// </summary>
		public void SetPosition (int index, Vector3 position) {
			if (index == 0) start = position; else end = position;
		}
	}

	public class Light : Component {
		public Color color = Color.white;
	}

	/// <summary>
	/// One clip: it plays for length seconds (0: until stopped) and, when its clip keys the
	/// object's active state off at the end, hides the object then.
	/// </summary>
	public class Animation : Component {
		public bool isPlaying;
		public float length;
		public bool hidesObject;
		private float played;

		public void Play () { isPlaying = true; played = 0; }
		public void Stop () { isPlaying = false; }

		internal void Step () {
			played += Time.deltaTime;
			if (length > 0 && played >= length) {
				isPlaying = false;
				if (hidesObject) gameObject.SetActive(false);
			}
		}
	}

	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	/// <summary>Prints "sound NAME" for each sound played while volume is above 0 and it is not muted.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;

		public void Play () { PlayOneShot(clip); }
		/// <summary>
		/// Empty in this stub: nothing is stopped, whereas Unity halts the source's playing clip.
		/// </summary>
		public void Stop () { }
		public void PlayOneShot (AudioClip sound) {
			if (AudioListener.volume > 0 && !mute && sound != null) Console.WriteLine("sound " + sound.name);
		}
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static int GetInt (string key) { return values.GetValueOrDefault(key) is int i ? i : 0; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static float GetFloat (string key) { return values.GetValueOrDefault(key) is float f ? f : 0; }
		public static void SetFloat (string key, float value) { values[key] = value; }
	}

	public static class QualitySettings {
		private static int level = 2;
		public static int GetQualityLevel () { return level; }
		public static void SetQualityLevel (int index) { level = index; }
	}

	public static class Application {
		public static void OpenURL (string url) { Console.WriteLine("open " + url); }
	}
}

namespace UnityEngine.UI {

	public class Image : Behaviour {
		public Color color = Color.white;
	}

	public class Button : Component {
		public Image image;
	}

	public class Text : Component {
		public string text = "";
	}
}
