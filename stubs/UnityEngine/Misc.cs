// Stand-in for Unity's small services and plain components: Time (a fixed step per frame), Debug,
// Screen (1280x720), Application, PlayerPrefs (kept in memory, saved as JSON), Input and Touch,
// Camera (orthographic), Renderer, SpriteRenderer, AudioSource (silent), Canvas, TextMesh,
// GUIText and the art assets Sprite, AudioClip and Texture2D (empty placeholders).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	public static class Time {
		internal const float step = 1f / 30f;
		static int frames;
		internal static float levelStart;
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static float time { get { return frames * step; } }
		public static float deltaTime { get { return step; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }

		internal static void Advance() {
			frames++;
		}

		internal static void Reset() {
			frames = 0;
			levelStart = 0;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}
	}

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Application {
		internal static string levelName = "";
		internal static string dataPath = Path.Combine(Path.GetTempPath(), "UnityPlayerData");

		// The folder the host gives with Player.SetDataFolder.
		public static string persistentDataPath { get { return dataPath; } }
		public static string loadedLevelName { get { return levelName; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		// The level is loaded at the end of the current frame.
		public static void LoadLevel(string name) {
			World.pendingLevel = name;
		}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		const string FileName = "PlayerPrefs.json";

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		// 0 for a key that is not set (or set as another type).
		public static int GetInt(string key) {
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static float GetFloat(string key) {
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : 0;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }

		// Writes persistentDataPath/PlayerPrefs.json: { "ints": {...}, "floats": {...}, "strings": {...} }.
		public static void Save() {
			Dictionary<string, int> ints = new Dictionary<string, int>();
			Dictionary<string, float> floats = new Dictionary<string, float>();
			Dictionary<string, string> strings = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> kv in values) {
				if (kv.Value is int) {
					ints[kv.Key] = (int)kv.Value;
				} else if (kv.Value is float) {
					floats[kv.Key] = (float)kv.Value;
				} else {
					strings[kv.Key] = (string)kv.Value;
				}
			}
			Dictionary<string, object> all = new Dictionary<string, object> {
				{ "ints", ints }, { "floats", floats }, { "strings", strings }
			};
			Directory.CreateDirectory(Application.dataPath);
			string json = JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true });
			File.WriteAllText(Path.Combine(Application.dataPath, FileName), json);
		}

		internal static void Clear() {
			values.Clear();
		}

		// Reads the saved file of the data folder, if there is one, in place of what is in memory.
		internal static void Read() {
			values.Clear();
			string path = Path.Combine(Application.dataPath, FileName);
			if (!File.Exists(path)) {
				return;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path))) {
				JsonElement root = doc.RootElement;
				JsonElement part;
				if (root.TryGetProperty("ints", out part)) {
					foreach (JsonProperty p in part.EnumerateObject()) {
						values[p.Name] = p.Value.GetInt32();
					}
				}
				if (root.TryGetProperty("floats", out part)) {
					foreach (JsonProperty p in part.EnumerateObject()) {
						values[p.Name] = p.Value.GetSingle();
					}
				}
				if (root.TryGetProperty("strings", out part)) {
					foreach (JsonProperty p in part.EnumerateObject()) {
						values[p.Name] = p.Value.GetString();
					}
				}
			}
		}
	}

	public enum TouchPhase {
		Began,
		Moved,
		Ended
	}

	public struct Touch {
		Vector2 pos;
		TouchPhase touchPhase;

		internal Touch(Vector2 pos, TouchPhase phase) {
			this.pos = pos;
			touchPhase = phase;
		}

		public Vector2 position { get { return pos; } }
		public TouchPhase phase { get { return touchPhase; } }
	}

	// The state of this frame, set by the Player before the frame runs. Only the left mouse button
	// (0) is ever pressed; "Fire1" is that button.
	public static class Input {
		static Vector3 mouse;
		static bool held;
		static bool down;
		static bool up;
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		public static bool GetButton(string buttonName) {
			return buttonName == "Fire1" && held;
		}

		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		internal static void Set(Vector2 mousePos, bool isHeld, bool isDown, bool isUp, Touch[] frameTouches) {
			mouse = new Vector3(mousePos.x, mousePos.y, 0);
			held = isHeld;
			down = isDown;
			up = isUp;
			touchList = frameTouches ?? new Touch[0];
		}

		// No button and no finger; the mouse stays where it was.
		internal static void Release() {
			held = false;
			down = false;
			up = false;
			touchList = new Touch[0];
		}

		internal static void Reset() {
			Release();
			mouse = Vector3.zero;
		}
	}

	// An orthographic camera looking along +z; its view is orthographicSize high each side of its
	// position and aspect times that wide.
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public float aspect = 1280f / 720f;
		// Cameras with a higher depth draw later, on top; taps try them first.
		public float depth;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Camera c in World.cameras) {
					if (c.isActiveAndEnabled && c.go.tag == "MainCamera") {
						return c;
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras {
			get {
				List<Camera> list = new List<Camera>();
				foreach (Camera c in World.cameras) {
					if (c.isActiveAndEnabled) {
						list.Add(c);
					}
				}
				return list.ToArray();
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - c.y) / (2 * orthographicSize) + 0.5f, w.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// The world rectangle this camera shows.
		internal Rect View() {
			Vector3 c = transform.position;
			float h = orthographicSize;
			float w = orthographicSize * aspect;
			return new Rect(c.x - w, c.y - h, 2 * w, 2 * h);
		}
	}

	public class Renderer : Component {
		static readonly List<string> sortingLayers = new List<string> { "Default" };

		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		string m_SortingLayerName = "Default";

		public int sortingOrder;

		public bool enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// Layer names get numbers in the order they are first used; "Default" is 0.
		public int sortingLayerID {
			get { return LayerNumber(m_SortingLayerName); }
			set {
				while (sortingLayers.Count <= value) {
					sortingLayers.Add("Layer" + sortingLayers.Count);
				}
				m_SortingLayerName = value >= 0 ? sortingLayers[value] : "Default";
			}
		}

		public string sortingLayerName {
			get { return m_SortingLayerName; }
			set {
				m_SortingLayerName = value ?? "Default";
				LayerNumber(m_SortingLayerName);
			}
		}

		static int LayerNumber(string layerName) {
			int i = sortingLayers.IndexOf(layerName);
			if (i < 0) {
				sortingLayers.Add(layerName);
				i = sortingLayers.Count - 1;
			}
			return i;
		}

		// Inside the main camera's view: the object's collider if it has one, else its position.
		public bool isVisible {
			get {
				if (!m_Enabled || destroyed || !go.inLevel || !go.activeInHierarchy) {
					return false;
				}
				Camera cam = Camera.main;
				if (cam == null) {
					return false;
				}
				Rect view = cam.View();
				Collider2D col = go.GetComponent<Collider2D>();
				if (col != null) {
					Rect b = col.Bounds();
					return b.x <= view.x + view.width && b.x + b.width >= view.x && b.y <= view.y + view.height && b.y + b.height >= view.y;
				}
				Vector3 p = transform.position;
				return p.x >= view.x && p.x <= view.x + view.width && p.y >= view.y && p.y <= view.y + view.height;
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	// Art assets: placeholders with a name only.
	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class Texture2D : Object {
	}

	// No sound is made: Play and Stop only switch isPlaying.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() {
			playing = true;
		}

		public void Stop() {
			playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
		}
	}

	public class Canvas : Behaviour {
		public Camera worldCamera;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class GUIText : Behaviour {
	}
}
