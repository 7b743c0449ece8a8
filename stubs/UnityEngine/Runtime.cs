// Stand-in for Unity's application, time, input, screen, camera, resources, audio, animator, renderer, web and device
// classes: the members the game calls, printing what a phone would show or play.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
	public sealed class SerializeField : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The type is ignored and nothing is added, unlike Unity, which adds the required component
	/// when this one is added.
	/// </summary>
	public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

	public sealed class Application {
		public static string loadedLevelName { get { return Engine.LoadedLevel; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.LoadLevel(name, true); }
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
		public static string persistentDataPath {
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "save"); }
		}
	}

	public sealed class Debug {
		public static void Log(object message) { Engine.Print("log: " + message); }
	}

	public sealed class Time {
		/// <summary>
		/// The step is fixed at one sixtieth of a second, unlike Unity, where it is the real time
		/// of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	public enum KeyCode { None, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	// The finger and the keys, set by the host; a press or release is seen as Down/Up on the next frame only.
	public sealed class Input {
		static bool held;
		static int downFrame = -1, upFrame = -1;
		static Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
		public static Vector3 mousePosition { get; set; }
		internal static void Reset() { held = false; downFrame = upFrame = -1; keys.Clear(); mousePosition = Vector3.zero; }
		public static void SetMouse(bool down) {
			if (held == down) return;
			held = down;
			if (down) downFrame = Engine.FrameCount + 1; else upFrame = Engine.FrameCount + 1;
		}
		public static void PressKey(KeyCode key) { keys[key] = Engine.FrameCount + 1; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Engine.FrameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upFrame == Engine.FrameCount; }
		/// <summary>
		/// A key counts as held only on the frame after its press, so GetKey and GetKeyDown agree
		/// here, unlike Unity, where GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keys.TryGetValue(key, out int f) && f == Engine.FrameCount; }
		public static bool GetKeyDown(KeyCode key) { return GetKey(key); }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public sealed class Screen {
		public static int width { get { return 540; } }
		public static int height { get { return 960; } }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static ScreenOrientation orientation { get; set; }
	}

	// Screen pixels map to world units centred on the screen, orthographicSize units to half the height: x -270..270, y -480..480 at 480.
	public sealed class Camera : Behaviour {
		public float orthographicSize = 480;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main {
			get { return Engine.components.OfType<Camera>().FirstOrDefault(c => c.Running && c.tag == "MainCamera"); }
		}
		float Units { get { return orthographicSize / (Screen.height / 2f); } }
		/// <summary>
		/// The camera's own position and rotation play no part, unlike Unity, where the result
		/// follows the camera's transform.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3((p.x - Screen.width / 2f) * Units, (p.y - Screen.height / 2f) * Units, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x / Units + Screen.width / 2f, p.y / Units + Screen.height / 2f, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}

	public sealed class Resources {
		public static Object Load(string path) { return Engine.Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Engine.Load(path, typeof(T)) as T; }
		/// <summary>
		/// This is always empty, unlike Unity, which returns every matching asset under the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
	}

	public class Sprite : Object {
		/// <summary>
		/// The bounds are always zero-sized at the origin, unlike Unity, where they come from the
		/// sprite's image.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }
	}
	public sealed class AudioClip : Object { }
	public class Font : Object { }
	public sealed class Texture2D : Object { }

	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider { }
	public class Renderer : Component {
		public bool enabled { get; set; } = true;
	}
	public sealed class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public sealed class GUIText : Behaviour {
		public string text;
	}
	public class GUI {
		public static void Label(Rect position, string text) { Engine.Print("gui: " + text); }
	}

	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop, playOnAwake = true;
		[SerializeField] bool muted;
		public bool isPlaying { get; private set; }
		public bool mute {
			get { return muted; }
			set { if (muted != value && isPlaying) Engine.Print("sound: " + (value ? "mute " : "unmute ") + gameObject.name); muted = value; }
		}
		void Awake() { if (playOnAwake && clip != null) Play(); }
		public void Play() { isPlaying = true; Report("play", clip); }
		public void PlayOneShot(AudioClip c) { Report("play once", c); }
		public void Stop() { if (isPlaying) Engine.Print("sound: stop " + gameObject.name); isPlaying = false; }
		void Report(string what, AudioClip c) {
			Engine.Print("sound: " + what + " " + (c != null ? c.name : gameObject.name) + " volume " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + (mute ? " muted" : ""));
		}
	}

	public struct AnimatorStateInfo {
		public int nameHash;
	}

	// No animation clips are here: the animator keeps its triggers, bools, speed and the state last played.
	public sealed class Animator : Behaviour {
		public float speed = 1;
		public string state = "";
		public List<string> triggers = new List<string>();
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void Play(string name) { state = name; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { nameHash = StringToHash(state) }; }
		/// <summary>
		/// These hashes differ from Unity's, so they match only other values made by this method.
		/// </summary>
		public static int StringToHash(string name) {
			int h = 17;
			foreach (char c in name) h = h * 31 + c;
			return h;
		}
	}

	public sealed class SystemInfo {
		public static string deviceModel { get { return Environment.MachineName + " (" + System.Runtime.InteropServices.RuntimeInformation.OSArchitecture + ")"; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string deviceUniqueIdentifier {
			get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}
	}

	// Answers the package calls of the Android bridge with this build's version name.
	public class AndroidJavaObject {
		public const string VersionName = "1.0.0";
		public FieldType Get<FieldType>(string field) { return field == "versionName" ? (FieldType)(object)VersionName : default(FieldType); }
		public FieldType GetStatic<FieldType>(string field) {
			return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject() : default(FieldType);
		}
		/// <summary>
		/// The method name and arguments are ignored: any string call gives the same fixed text,
		/// and other calls give a new bridge object or the default, unlike Unity, which calls into
		/// Java.
		/// </summary>
		public ReturnType Call<ReturnType>(string method, params object[] args) {
			if (typeof(ReturnType) == typeof(string)) return (ReturnType)(object)"local.game";
			return typeof(ReturnType) == typeof(AndroidJavaObject) ? (ReturnType)(object)new AndroidJavaObject() : default(ReturnType);
		}
	}
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { }
	}

	// Fetches at once (http, https, file); a coroutine that yields it goes on in the next frame.
	public sealed class WWW {
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public WWW(string url) {
			try {
				if (url.StartsWith("file://")) text = File.ReadAllText(new Uri(url).LocalPath);
				else {
					System.Net.Http.HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult();
					text = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.InnerException?.Message ?? e.Message;
				text = "";
			}
		}
		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
	}

	public enum TouchScreenKeyboardType { Default }

	// The on-screen keyboard: the host's `type` command fills the one last opened and marks it done.
	public sealed class TouchScreenKeyboard {
		public static TouchScreenKeyboard last;
		public string text;
		public bool done;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) {
			Engine.Print("keyboard: open");
			return last = new TouchScreenKeyboard { text = text };
		}
	}

	namespace UI {
		public class Text : MonoBehaviour {
			public string text;
		}
	}
}

// Imported by PlaySound.cs and never used: declared empty.
namespace UnityEngine.SceneManagement { class Empty { } }
namespace UnityEngine.EventSystems { class Empty { } }
