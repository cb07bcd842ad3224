// Stand-in for Unity's object model: Object (with its "destroyed equals null" rule), GameObject,
// Component, Behaviour, MonoBehaviour, ScriptableObject, Coroutine and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		// Objects count up from 1. Those that the host's level builder makes (not loaded resources)
		// are numbered again from LevelIds at every load, so a level's objects get the same ids
		// however that level was reached (HumanSpawner keys saves by them).
		const int LevelIds = int.MinValue / 2;
		static int lastId;
		static int lastLevelId;
		internal static bool numberingLevel;

		internal int id;
		internal string objName = "";
		internal bool destroyed;

		public Object() {
			id = numberingLevel ? ++lastLevelId : ++lastId;
		}

		// A component shares the name of its GameObject.
		public string name {
			get {
				Component c = this as Component;
				if (c != null && c.go != null) {
					return c.go.objName;
				}
				return objName;
			}
			set {
				Component c = this as Component;
				if (c != null && c.go != null) {
					c.go.objName = value;
				} else {
					objName = value;
				}
			}
		}

		public int GetInstanceID() {
			return id;
		}

		// Called before a level is built: what is kept from an earlier load leaves the level numbers
		// to the new one, so no two live objects share an id.
		internal static void StartLevelIds(List<GameObject> kept, List<Component> keptComponents) {
			lastLevelId = LevelIds;
			foreach (GameObject go in kept) {
				go.id = ++lastId;
			}
			foreach (Component c in keptComponents) {
				c.id = ++lastId;
			}
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		// A destroyed object equals null; two live objects are equal only if they are the same one.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null;
			bool bNull = (object)b == null;
			if (aNull && bNull) {
				return true;
			}
			if (aNull) {
				return b.destroyed;
			}
			if (bNull) {
				return a.destroyed;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return (object)o != null && !o.destroyed;
		}

		public override bool Equals(object other) {
			if (other == null) {
				return this == null;
			}
			Object o = other as Object;
			return (object)o != null && this == o;
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static Object Instantiate(Object original) {
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		// The object goes at the end of the frame; until then it still compares as alive.
		public static void Destroy(Object obj) {
			World.QueueDestroy(obj);
		}

		public static void DestroyObject(Object obj) {
			World.QueueDestroy(obj);
		}

		// Keeps the object's whole hierarchy when a level is loaded.
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) {
				go = ((Component)target).go;
			}
			if ((object)go == null) {
				return;
			}
			while (go.tr.parentTr != null) {
				go = go.tr.parentTr.go;
			}
			go.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) {
			Object[] found = World.Find(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		// The array's element type is the type asked for, so "as T[]" works.
		public static Object[] FindObjectsOfType(Type type) {
			return World.Find(type, false);
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return (T[])World.Find(typeof(T), false);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeSelfFlag = true;
		// False for prefabs read from Resources: they get no messages and are not found.
		internal bool inLevel;
		internal bool keepOnLoad;

		public int layer;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool inLevel) {
			objName = name;
			this.inLevel = inLevel;
			if (inLevel) {
				World.AddObject(this);
			}
			tr = new Transform();
			Attach(tr);
		}

		internal void Attach(Component c) {
			c.go = this;
			components.Add(c);
			if (inLevel) {
				World.AddComponent(c);
			}
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = tr; t != null; t = t.parentTr) {
					if (!t.go.activeSelfFlag) {
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value) {
			if (activeSelfFlag == value) {
				return;
			}
			activeSelfFlag = value;
			World.Refresh(this);
		}

		// Finds an active object in the level by name, or by a path of names such as "Hud/Menu".
		public static GameObject Find(string name) {
			string[] parts = name.Split('/');
			string last = parts[parts.Length - 1];
			foreach (GameObject go in World.objects) {
				if (go.destroyed || go.objName != last || !go.activeInHierarchy) {
					continue;
				}
				Transform t = go.tr;
				int i = parts.Length - 2;
				while (i >= 0 && parts[i].Length > 0 && t.parentTr != null && t.parentTr.go.objName == parts[i]) {
					t = t.parentTr;
					i--;
				}
				bool rootAsked = i == 0 && parts[0].Length == 0;
				if (i < 0 || (rootAsked && t.parentTr == null)) {
					return go;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			World.Refresh(this);
			return c;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		// This object first, then its children depth first; only active objects count.
		public T GetComponentInChildren<T>() {
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component GetComponentInChildren(Type type) {
			List<Component> found = new List<Component>();
			Collect(type, false, true, found);
			return found.Count > 0 ? found[0] : null;
		}

		public T[] GetComponents<T>() {
			List<Component> found = new List<Component>();
			foreach (Component c in components) {
				if (c is T) {
					found.Add(c);
				}
			}
			return ToArray<T>(found);
		}

		internal void Collect(Type type, bool includeInactive, bool firstOnly, List<Component> found) {
			if (!includeInactive && !activeInHierarchy) {
				return;
			}
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					found.Add(c);
					if (firstOnly) {
						return;
					}
				}
			}
			foreach (Transform child in tr.children) {
				child.go.Collect(type, includeInactive, firstOnly, found);
				if (firstOnly && found.Count > 0) {
					return;
				}
			}
		}

		static T[] ToArray<T>(List<Component> list) {
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++) {
				result[i] = (T)(object)list[i];
			}
			return result;
		}

		// Calls methodName on every script of this object and of each parent; a method without a
		// parameter is called without the value. Nobody answering is reported, as Unity does.
		public void SendMessageUpwards(string methodName, object value) {
			World.SendUpwards(this, methodName, value);
		}
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return go.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component {
		[SerializeField]
		bool m_Enabled = true;

		// Turning a script off sends OnDisable and stops its Update; on again sends OnEnable.
		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) {
					return;
				}
				m_Enabled = value;
				if (this is MonoBehaviour) {
					World.Refresh(go);
				}
			}
		}

		internal bool isActiveAndEnabled {
			get { return m_Enabled && !destroyed && go.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		// Where this script is in its life: Awake sent, OnEnable sent (and no OnDisable since), Start sent.
		internal bool awoken;
		internal bool enabledSent;
		internal bool started;

		// Runs the routine up to its first yield now, then a step each frame after Update.
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) {
				return null;
			}
			if (!go.activeInHierarchy) {
				Console.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return World.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() {
			World.StopCoroutines(this);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class ScriptableObject : Object {
	}

	// What StartCoroutine returns; yielding it waits for that coroutine to finish.
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Coroutine waitFor;
		internal bool done;
		internal int stepFrame;

		internal Coroutine() {
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) {
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}
}
