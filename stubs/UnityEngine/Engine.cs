// Stand-in for the Unity engine, not Unity's code: time, input, saved prefs, levels, GUI, assets and components.
// Assets are named placeholders; nothing is drawn or played.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public enum KeyCode { Return, Space }

	// true in the one frame for which the host pressed the button or key
	public static class Input
	{
		internal static HashSet<string> down = new HashSet<string>();
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static float GetAxis(string axisName) { return down.Contains(axisName) ? 1f : 0f; }
	}

	// kept in a plain text file, a "key value" line each
	public static class PlayerPrefs
	{
		internal static string file = "playerprefs.txt";

		static Dictionary<string, int> read()
		{
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file)) {
					string[] parts = line.Split(' ');
					prefs[parts[0]] = int.Parse(parts[1]);
				}
			return prefs;
		}

		static void write(Dictionary<string, int> prefs)
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> p in prefs) lines.Add(p.Key + " " + p.Value);
			File.WriteAllLines(file, lines);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = read();
			prefs[key] = value;
			write(prefs);
		}

		public static void DeleteAll() { write(new Dictionary<string, int>()); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		// takes effect at the end of the frame
		public static void LoadLevel(int index) { Host.pendingLevel = index; }

		public static void LoadLevel(string name) { LoadLevel(Host.sceneNames.IndexOf(name)); }

		public static void Quit()
		{
			Host.send("OnApplicationQuit");
			Host.quit = true;
		}
	}

	public enum ScaleMode { StretchToFill }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	// records what the frame drew for the host to show
	public static class GUI
	{
		public static Matrix4x4 matrix;

		public static void Label(Rect position, string text, GUIStyle style) { Host.drawn.Add(new KeyValuePair<string, Rect>(text, position)); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Host.drawn.Add(new KeyValuePair<string, Rect>(image.name, position)); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image, scaleMode); }
	}

	public class Texture : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }
	public class Sprite : Object { }

	public class Material
	{
		public Color color;
	}

	// no sound: it keeps the last clip played
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public AudioClip lastPlayed;
		public void Play() { lastPlayed = clip; }
		public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
	}

	public class Camera : Component
	{
		public Rect pixelRect;
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		// each copy gets its own material
		internal override Component clone()
		{
			Renderer r = (Renderer)base.clone();
			r.material = new Material { color = material.color };
			return r;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	// a sphere round the object's position
	public class Collider : Component
	{
		public float radius = 0.05f;
	}

	// each frame the object moves by velocity x deltaTime
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}
}
