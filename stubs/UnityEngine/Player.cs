// Stand-in for the Unity player itself, driven by the example program and the tests (the game's
// code never calls it): the data folder, the level builder and level loading, running frames,
// and the player's taps, drags and pinches, fed to Input frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {

	public static class Player {
		// Frames a drag or pinch moves over, between the press and the release.
		const int MoveFrames = 10;
		// A second click on the same handler within this many seconds of game time is a double tap.
		const float DoubleClickTime = 0.3f;

		static GameObject lastClicked;
		static float lastClickTime;
		static int lastClickCount;

		// Application.persistentDataPath becomes path, and PlayerPrefs are read from it.
		public static void SetDataFolder(string path) {
			Directory.CreateDirectory(path);
			Application.dataPath = path;
			PlayerPrefs.Read();
		}

		// The host's scene builder, called with a level name; what it makes is woken when it returns.
		public static void SetLevelBuilder(Action<string> build) {
			World.levelBuilder = build;
		}

		// At once: the level's objects go (not those kept by DontDestroyOnLoad), then the level is
		// built and its objects get Awake and OnEnable.
		public static void LoadLevel(string name) {
			World.LoadLevel(name);
		}

		public static void RunFrames(int n) {
			for (int i = 0; i < n; i++) {
				Input.Release();
				World.Frame(null);
			}
		}

		public static void RunSeconds(float s) {
			RunFrames((int)Math.Round(s / Time.deltaTime));
		}

		// Mouse (and one finger) down in one frame, up in the next; on the release the topmost
		// click handler under the point gets the click. Cameras with a higher depth are tried first.
		public static void Tap(Vector2 screenPoint) {
			Press(screenPoint, delegate {
				foreach (Camera cam in CamerasByDepth()) {
					Vector3 world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
					GameObject handler = TopHandler(world);
					if (handler != null) {
						Click(handler, screenPoint, world);
						return;
					}
				}
			});
		}

		// A tap at a point of the world, seen through the main camera.
		public static void TapWorld(Vector3 worldPoint) {
			Vector2 screen = ScreenOf(worldPoint);
			Press(screen, delegate {
				GameObject handler = TopHandler(worldPoint);
				if (handler != null) {
					Click(handler, screen, worldPoint);
				}
			});
		}

		// Clicks that object wherever it is: its own click handlers, or those of the nearest parent
		// that has some (a Toggle flips, a Button calls onClick). False when it is not in the level,
		// inactive, has no handler, or its Selectable is not interactable.
		public static bool Tap(GameObject target) {
			if (target == null || !target.inLevel || !target.activeInHierarchy) {
				return false;
			}
			GameObject handler = HandlerOf(target);
			if (handler == null) {
				return false;
			}
			foreach (Selectable s in handler.GetComponents<Selectable>()) {
				if (!s.IsInteractable()) {
					return false;
				}
			}
			Vector3 world = target.transform.position;
			Vector2 screen = ScreenOf(world);
			Press(screen, delegate {
				if (handler && handler.activeInHierarchy) {
					Click(handler, screen, world);
				}
			});
			return true;
		}

		// Mouse and one finger pressed at from, moved to to over several frames, then released.
		public static void Drag(Vector2 fromScreen, Vector2 toScreen) {
			Frame(fromScreen, true, true, false, Finger(fromScreen, TouchPhase.Began), null);
			for (int i = 1; i <= MoveFrames; i++) {
				Vector2 p = fromScreen + (toScreen - fromScreen) * ((float)i / MoveFrames);
				Frame(p, true, false, false, Finger(p, TouchPhase.Moved), null);
			}
			Frame(toScreen, false, false, true, Finger(toScreen, TouchPhase.Ended), null);
			Input.Release();
		}

		// Two fingers about the screen's centre moving together (in) or apart (out); no mouse button.
		public static void Pinch(bool zoomIn) {
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Vector2 mouse = Input.mousePosition;
			float from = zoomIn ? 400 : 100;
			float to = zoomIn ? 100 : 400;
			Frame(mouse, false, false, false, Fingers(centre, from, TouchPhase.Began), null);
			for (int i = 1; i <= MoveFrames; i++) {
				float d = from + (to - from) * ((float)i / MoveFrames);
				Frame(mouse, false, false, false, Fingers(centre, d, TouchPhase.Moved), null);
			}
			Frame(mouse, false, false, false, Fingers(centre, to, TouchPhase.Ended), null);
			Input.Release();
		}

		// OnApplicationQuit to every live script, PlayerPrefs saved, then everything is destroyed and
		// the clock and input start over.
		public static void Quit() {
			World.SendQuit();
			PlayerPrefs.Save();
			Clear();
		}

		// For tests: like Quit without OnApplicationQuit or saving; PlayerPrefs are emptied.
		public static void Reset() {
			Clear();
			PlayerPrefs.Clear();
		}

		static void Clear() {
			World.Clear();
			Time.Reset();
			Input.Reset();
			Physics2D.Reset();
			Resources.ClearCache();
			Application.levelName = "";
			lastClicked = null;
			lastClickCount = 0;
		}

		// ---- input frames

		static void Frame(Vector2 mouse, bool held, bool down, bool up, Touch[] touches, Action atInput) {
			Input.Set(mouse, held, down, up, touches);
			World.Frame(atInput);
		}

		static void Press(Vector2 screen, Action onRelease) {
			Frame(screen, true, true, false, Finger(screen, TouchPhase.Began), null);
			Frame(screen, false, false, true, Finger(screen, TouchPhase.Ended), onRelease);
			Input.Release();
		}

		static Touch[] Finger(Vector2 p, TouchPhase phase) {
			return new Touch[] { new Touch(p, phase) };
		}

		static Touch[] Fingers(Vector2 centre, float distance, TouchPhase phase) {
			Vector2 half = new Vector2(distance / 2, 0);
			return new Touch[] { new Touch(centre - half, phase), new Touch(centre + half, phase) };
		}

		static Vector2 ScreenOf(Vector3 world) {
			Camera cam = Camera.main;
			if (cam == null) {
				return new Vector2(Screen.width / 2f, Screen.height / 2f);
			}
			return cam.WorldToScreenPoint(world);
		}

		static List<Camera> CamerasByDepth() {
			// Stable: equal depths keep the order the cameras were made in.
			List<Camera> sorted = new List<Camera>();
			foreach (Camera c in Camera.allCameras) {
				int i = 0;
				while (i < sorted.Count && sorted[i].depth >= c.depth) {
					i++;
				}
				sorted.Insert(i, c);
			}
			return sorted;
		}

		// ---- clicks

		// The object (go or its nearest parent) that has an enabled click handler.
		static GameObject HandlerOf(GameObject go) {
			for (Transform t = go.tr; t != null; t = t.parentTr) {
				foreach (Component c in t.go.components) {
					if (c is IPointerClickHandler && Enabled(c)) {
						return t.go;
					}
				}
			}
			return null;
		}

		static bool Enabled(Component c) {
			Behaviour b = c as Behaviour;
			return !c.destroyed && (b == null || b.isActiveAndEnabled);
		}

		// Of the colliders holding the point that lead to a handler: nearest the camera (smallest z),
		// then the highest sortingOrder, then the newest.
		static GameObject TopHandler(Vector3 world) {
			Collider2D best = null;
			GameObject bestHandler = null;
			foreach (Collider2D c in World.colliders) {
				if (!c.Live || !c.Contains(world)) {
					continue;
				}
				GameObject handler = HandlerOf(c.go);
				if (handler == null) {
					continue;
				}
				if (best == null || Above(c, best)) {
					best = c;
					bestHandler = handler;
				}
			}
			return bestHandler;
		}

		static bool Above(Collider2D a, Collider2D b) {
			float za = a.transform.position.z;
			float zb = b.transform.position.z;
			if (za != zb) {
				return za < zb;
			}
			int oa = SortingOrder(a.go);
			int ob = SortingOrder(b.go);
			if (oa != ob) {
				return oa > ob;
			}
			return a.go.id > b.go.id;
		}

		static int SortingOrder(GameObject go) {
			Renderer r = go.GetComponent<Renderer>();
			return r != null ? r.sortingOrder : 0;
		}

		static void Click(GameObject handler, Vector2 screen, Vector3 world) {
			int count = 1;
			if ((object)handler == lastClicked && Time.time - lastClickTime <= DoubleClickTime + 1e-4f) {
				count = lastClickCount + 1;
			}
			lastClicked = handler;
			lastClickTime = Time.time;
			lastClickCount = count;
			PointerEventData data = new PointerEventData();
			data.position = screen;
			data.worldPosition = world;
			data.clickCount = count;
			foreach (Component c in handler.components.ToArray()) {
				IPointerClickHandler h = c as IPointerClickHandler;
				if (h != null && Enabled(c)) {
					try {
						h.OnPointerClick(data);
					} catch (Exception e) {
						World.Report(e);
					}
				}
			}
		}
	}
}
