// Stand-in for the core of Unity's player loop: the objects in the level, the messages sent to
// scripts by reflection (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy...),
// coroutines, destruction at the end of the frame and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	internal static class World {
		// Live objects and components of the level, in the order they were made.
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();

		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

		// True while the host builds a level: Awake and OnEnable wait until it is done.
		internal static bool building;
		internal static int frameCount;
		internal static string pendingLevel;
		internal static Action<string> levelBuilder;

		internal static void AddObject(GameObject go) {
			objects.Add(go);
		}

		internal static void AddComponent(Component c) {
			components.Add(c);
			if (c is Camera) {
				cameras.Add((Camera)c);
			} else if (c is Collider2D) {
				colliders.Add((Collider2D)c);
			} else if (c is Rigidbody2D) {
				bodies.Add((Rigidbody2D)c);
			}
		}

		// ---- finding

		internal static Object[] Find(Type type, bool firstOnly) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects) {
				if (go.destroyed || !go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					found.Add(go);
				} else {
					foreach (Component c in go.components) {
						if (type.IsInstanceOfType(c)) {
							found.Add(c);
						}
					}
				}
				if (firstOnly && found.Count > 0) {
					break;
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) {
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		// ---- messages

		// The method a script answers to name with: parameterless when argType is null, otherwise
		// one parameter that takes argType. The type and its bases are searched, public or not.
		internal static MethodInfo FindMethod(Type type, string name, Type argType) {
			var key = (type, name, argType);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) {
				return found;
			}
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(flags)) {
					if (m.Name != name || m.IsGenericMethodDefinition) {
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (argType == null ? ps.Length == 0 : (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType))) {
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object Send(MonoBehaviour b, string name) {
			MethodInfo m = FindMethod(b.GetType(), name, null);
			return m != null ? Call(b, m, null) : null;
		}

		internal static void Send(MonoBehaviour b, string name, object arg) {
			MethodInfo m = FindMethod(b.GetType(), name, arg.GetType());
			if (m != null) {
				Call(b, m, new object[] { arg });
			}
		}

		// An exception in a script is printed and the frame goes on.
		internal static object Call(object target, MethodInfo m, object[] args) {
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			} catch (Exception e) {
				Report(e);
			}
			return null;
		}

		internal static void Report(Exception e) {
			Console.WriteLine(e.ToString());
		}

		internal static void SendUpwards(GameObject go, string name, object value) {
			bool answered = false;
			for (Transform t = go.tr; t != null; t = t.parentTr) {
				if (!t.go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in t.go.components.ToArray()) {
					if (!(c is MonoBehaviour)) {
						continue;
					}
					MethodInfo m = null;
					if (value != null) {
						m = FindMethod(c.GetType(), name, value.GetType());
					}
					if (m != null) {
						Call(c, m, new object[] { value });
					} else {
						m = FindMethod(c.GetType(), name, null);
						if (m == null) {
							continue;
						}
						Call(c, m, null);
					}
					answered = true;
				}
			}
			if (!answered) {
				Console.WriteLine("SendMessage " + name + " has no receiver!");
			}
		}

		// Brings the scripts of go and its children up to date with their active/enabled state:
		// Awake once when first active, then OnEnable or OnDisable when that state changes.
		internal static void Refresh(GameObject go) {
			if (building || !go.inLevel || go.destroyed) {
				return;
			}
			Wake(go);
		}

		static void Wake(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) {
					continue;
				}
				if (!b.awoken && go.activeInHierarchy && !go.destroyed) {
					b.awoken = true;
					Send(b, "Awake");
				}
				bool on = b.awoken && b.enabled && !b.destroyed && !go.destroyed && go.activeInHierarchy;
				if (on && !b.enabledSent) {
					b.enabledSent = true;
					Send(b, "OnEnable");
				} else if (!on && b.enabledSent) {
					b.enabledSent = false;
					Send(b, "OnDisable");
				}
			}
			foreach (Transform child in go.tr.children.ToArray()) {
				if (!child.go.destroyed) {
					Wake(child.go);
				}
			}
		}

		static void WakeAll() {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.tr.parentTr == null) {
					Wake(go);
				}
			}
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			co.stepFrame = frameCount;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine co in coroutines) {
				if (co.owner == owner) {
					co.done = true;
				}
			}
		}

		// Runs the coroutine to its next wait. null, 0 or any other value waits one frame; an
		// IEnumerator runs nested; a Coroutine is waited for.
		static void Step(Coroutine co) {
			while (true) {
				if (co.waitFor != null) {
					if (!co.waitFor.done) {
						return;
					}
					co.waitFor = null;
				}
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Report(e);
					co.done = true;
					return;
				}
				if (!more) {
					co.stack.Pop();
					if (co.stack.Count == 0) {
						Finish(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.stack.Push((IEnumerator)y);
				} else if (y is Coroutine) {
					co.waitFor = (Coroutine)y;
				} else {
					return;
				}
			}
		}

		// Those waiting for a finished coroutine go on in the same frame.
		static void Finish(Coroutine co) {
			co.done = true;
			foreach (Coroutine w in coroutines.ToArray()) {
				if (w.waitFor == co && !w.done) {
					w.stepFrame = frameCount;
					Step(w);
				}
			}
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) {
					continue;
				}
				// Coroutines stop with their object's destruction or deactivation.
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) {
					co.done = true;
					continue;
				}
				// Each runs at most once a frame, and not in the frame it started.
				if (co.stepFrame != frameCount) {
					co.stepFrame = frameCount;
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.done);
		}

		// ---- the frame

		// One frame after the input for it is set: physics, Start, Update, coroutines, LateUpdate,
		// then destruction; the clock moves, then a pending level load is done.
		internal static void Frame(Action atInput) {
			frameCount++;
			if (atInput != null) {
				try {
					atInput();
				} catch (Exception e) {
					Report(e);
				}
			}
			Physics2D.Step();
			// Scripts made during this frame have not started, so they get no Update or LateUpdate
			// before the next frame: one list serves the whole frame.
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours) {
				if (b.enabledSent && !b.started && !b.destroyed) {
					b.started = true;
					IEnumerator routine = Send(b, "Start") as IEnumerator;
					if (routine != null) {
						b.StartCoroutine(routine);
					}
				}
			}
			RunAll(behaviours, "Update");
			RunCoroutines();
			RunAll(behaviours, "LateUpdate");
			ProcessDestroys();
			Time.Advance();
			// A level loaded now starts with the next frame's clock.
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in components) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) {
					list.Add(b);
				}
			}
			return list;
		}

		static void RunAll(List<MonoBehaviour> behaviours, string message) {
			foreach (MonoBehaviour b in behaviours) {
				if (b.started && b.enabledSent && !b.destroyed) {
					MethodInfo m = FindMethod(b.GetType(), message, null);
					if (m != null) {
						Call(b, m, null);
					}
				}
			}
		}

		// ---- destruction

		internal static void QueueDestroy(Object obj) {
			if (obj == null || destroyQueue.Contains(obj)) {
				return;
			}
			destroyQueue.Add(obj);
		}

		static void ProcessDestroys() {
			while (destroyQueue.Count > 0) {
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) {
					DestroyNow(o);
				}
			}
			Purge();
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) {
				return;
			}
			GameObject go = o as GameObject;
			if ((object)go != null) {
				DestroyTree(go);
				return;
			}
			Component c = o as Component;
			if ((object)c != null) {
				if (c is Transform) {
					Console.WriteLine("Destroying the transform component is not allowed.");
					return;
				}
				Kill(c);
				c.go.components.Remove(c);
				return;
			}
			o.destroyed = true;
		}

		// OnDisable and OnDestroy for each script, children first; then the object is gone.
		static void DestroyTree(GameObject go) {
			foreach (Transform child in go.tr.children.ToArray()) {
				DestroyTree(child.go);
			}
			foreach (Component c in go.components.ToArray()) {
				Kill(c);
			}
			if (go.tr.parentTr != null) {
				go.tr.parentTr.children.Remove(go.tr);
			}
			go.destroyed = true;
		}

		static void Kill(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.destroyed) {
				if (b.enabledSent) {
					b.enabledSent = false;
					Send(b, "OnDisable");
				}
				if (b.awoken) {
					Send(b, "OnDestroy");
				}
			}
			c.destroyed = true;
		}

		static void Purge() {
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			cameras.RemoveAll(c => c.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(c => c.destroyed);
		}

		// ---- levels

		// Destroys every level object not kept by DontDestroyOnLoad, has the host build the level,
		// then wakes everything that was made.
		internal static void LoadLevel(string name) {
			ProcessDestroys();
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.tr.parentTr == null && !go.keepOnLoad) {
					DestroyTree(go);
				}
			}
			Purge();
			Object.StartLevelIds(objects, components);
			Application.levelName = name;
			Time.levelStart = Time.time;
			if (levelBuilder == null) {
				Console.WriteLine("No level builder set: level '" + name + "' is empty.");
			} else {
				building = true;
				Object.numberingLevel = true;
				try {
					levelBuilder(name);
				} catch (Exception e) {
					Report(e);
				} finally {
					building = false;
					Object.numberingLevel = false;
				}
			}
			WakeAll();
			// What destroyed itself in Awake is gone before the level's first frame, so it never starts.
			ProcessDestroys();
		}

		internal static void SendQuit() {
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.destroyed && b.go.activeInHierarchy) {
					Send(b, "OnApplicationQuit");
				}
			}
		}

		// Destroys every object (scripts get OnDisable/OnDestroy) and forgets all running state.
		internal static void Clear() {
			for (int pass = 0; pass < 5 && (objects.Count > 0 || destroyQueue.Count > 0); pass++) {
				destroyQueue.Clear();
				foreach (GameObject go in objects.ToArray()) {
					if (!go.destroyed && go.tr.parentTr == null) {
						DestroyTree(go);
					}
				}
				foreach (GameObject go in objects.ToArray()) {
					if (!go.destroyed) {
						DestroyTree(go);
					}
				}
				Purge();
			}
			destroyQueue.Clear();
			coroutines.Clear();
			pendingLevel = null;
			building = false;
		}
	}
}
