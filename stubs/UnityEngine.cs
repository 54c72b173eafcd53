// A plain stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which can't be had here:
// only the members that src/main.cs calls and that the start needs to play the engine's part. No
// renderer, speaker or key device is reached: a sound, a GUI window and a label print a line,
// Debug.Log writes to standard error, and PlayerPrefs keeps its values in a small text file in the
// working folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
	}

	public class GameObject : Object {
		public bool activeSelf { get; private set; } = true;

		public void SetActive (bool value) {
			activeSelf = value;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; } = new GameObject ();
	}

	public class Transform : Component { }
	public class RectTransform : Transform { }
	public class Canvas : Component { }
	public class Sprite : Object { }
	public class GUISkin : Object { }

	public class AudioSource : Component {
		public void Play () {
			Console.WriteLine ("sound: " + name);
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Component {
		readonly List<(IEnumerator routine, float due)> waiting = new List<(IEnumerator, float)> ();

		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ())
				waiting.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// The engine's part in each frame: resumes every coroutine whose wait is over.
		public void RunCoroutines () {
			foreach (var w in waiting.Where (w => w.due <= Time.time).ToList ()) {
				waiting.Remove (w);
				StartCoroutine (w.routine);
			}
		}

		// Calls the named message (Awake, Start, Update, OnGUI), public or not, as the engine does; an
		// exception it throws is logged and the game goes on.
		public void SendMessage (string methodName) {
			try {
				GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, null);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
			}
		}
	}

	// The seconds since the game started, set by the host before each frame.
	public static class Time {
		public static float time;
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		// The key the host pressed in this frame, None in any other.
		public static KeyCode pressed;

		public static bool GetKeyDown (KeyCode key) {
			return key == pressed;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random ();

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}
	}

	public static class Application {
		public static event Action quitting;

		public static void Quit () {
			quitting?.Invoke ();
		}
	}

	public static class PlayerPrefs {
		const string file = "playerprefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null)
					values = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
				return values;
			}
		}

		public static int GetInt (string key) {
			int value;
			int.TryParse (Values.GetValueOrDefault (key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static float GetFloat (string key) {
			float value;
			float.TryParse (Values.GetValueOrDefault (key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static void SetInt (string key, int value) {
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}

		public static void SetFloat (string key, float value) {
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}

		public static void DeleteAll () {
			values = new Dictionary<string, string> ();
			File.Delete (file);
		}

		static void Set (string key, string value) {
			Values [key] = value;
			File.WriteAllLines (file, Values.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public record struct Color (float r, float g, float b, float a = 1f) {
		public static Color yellow => new Color (1f, 1f, 0f);
	}

	public record struct Rect (float x, float y, float width, float height);

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public static class GUI {
		public delegate void WindowFunction (int id);

		public static GUISkin skin;
		public static Color color;

		public static Rect Window (int id, Rect clientRect, WindowFunction func, string text) {
			Console.WriteLine ("window: " + text);
			func (id);
			return clientRect;
		}

		public static void Label (Rect position, string text) {
			Console.WriteLine ("  " + text);
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public Sprite sprite;
		public Color color;
	}

	public class Text : Component {
		public string text;
	}

	public class Button : Component {
		public bool interactable = true;
	}
}
