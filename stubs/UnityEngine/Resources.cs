// Stand-in for Unity's Resources: reads prefabs and assets from Resources/<path>.json beside the
// program. A prefab is a GameObject tree kept out of the level (no messages, not found by Find);
// Instantiate puts a copy in the level. An asset ({"type": ...} without "components") is returned
// as that object. Each path is read once and kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine {

	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		static readonly string[] objectKeys = { "name", "layer", "tag", "active", "position", "scale", "rotation", "components", "children" };

		static string Root {
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		// The prefab's root GameObject, or the asset; null when there is no such file.
		public static Object Load(string path) {
			Object found;
			if (cache.TryGetValue(path, out found) && found) {
				return found;
			}
			string file = Path.Combine(Root, path + ".json");
			if (!File.Exists(file)) {
				return null;
			}
			// Read once and kept, so not numbered as the level's: whether it was read before a level
			// is built must not change that level's ids.
			bool numberingLevel = Object.numberingLevel;
			Object.numberingLevel = false;
			try {
				return Read(path, file);
			} catch (Exception e) {
				Console.WriteLine("Resources/" + path + ": " + e.Message);
				cache.Remove(path);
				return null;
			} finally {
				Object.numberingLevel = numberingLevel;
			}
		}

		// For a component type, the prefab's component of that type.
		public static T Load<T>(string path) where T : Object {
			return (T)Adapt(Load(path), typeof(T));
		}

		// Everything under the folder, in the order of the file paths.
		public static Object[] LoadAll(string path) {
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) {
				return new Object[0];
			}
			string[] files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			List<Object> list = new List<Object>();
			foreach (string file in files) {
				string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
				Object o = Load(rel.Substring(0, rel.Length - ".json".Length));
				if (o) {
					list.Add(o);
				}
			}
			return list.ToArray();
		}

		internal static void ClearCache() {
			cache.Clear();
		}

		// ---- reading a file

		class Context {
			public string path;
			public GameObject root;
			public List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();

			public void Warn(string message) {
				Console.WriteLine("Resources/" + path + ": " + message);
			}

			// "" is the root; "a/b" is the object at that path under it.
			public GameObject Find(string p) {
				if (p.Length == 0) {
					return root;
				}
				Transform t = root.tr.Find(p);
				return t != null ? t.go : null;
			}
		}

		static Object Read(string path, string file) {
			JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options)) {
				JsonElement top = doc.RootElement;
				Context ctx = new Context();
				ctx.path = path;
				string fileName = Path.GetFileName(path);
				JsonElement typeEl;
				bool isAsset = top.TryGetProperty("type", out typeEl) && !top.TryGetProperty("components", out _) && !top.TryGetProperty("children", out _);
				if (isAsset) {
					Type t = FindType(typeEl.GetString());
					if (t == null || !typeof(Object).IsAssignableFrom(t)) {
						ctx.Warn("no asset type " + typeEl.GetString());
						return null;
					}
					Object asset = (Object)Activator.CreateInstance(t, true);
					asset.objName = fileName;
					cache[path] = asset;
					SetFields(asset, top, ctx);
					return asset;
				}
				GameObject go = Build(top, null, fileName, ctx);
				cache[path] = go;
				// Fields are set once the whole tree exists, so "#" paths can point anywhere in it.
				foreach (KeyValuePair<object, JsonElement> p in ctx.pending) {
					SetFields(p.Key, p.Value, ctx);
				}
				return go;
			}
		}

		static GameObject Build(JsonElement e, Transform parent, string defaultName, Context ctx) {
			JsonElement v;
			string name = e.TryGetProperty("name", out v) ? v.GetString() : defaultName;
			GameObject go = new GameObject(name, false);
			if (ctx.root == null) {
				ctx.root = go;
			}
			if (parent != null) {
				go.tr.parentTr = parent;
				parent.children.Add(go.tr);
			}
			foreach (JsonProperty p in e.EnumerateObject()) {
				if (Array.IndexOf(objectKeys, p.Name) < 0) {
					ctx.Warn("object " + name + ": unknown key " + p.Name);
				}
			}
			if (e.TryGetProperty("layer", out v)) {
				int layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
				if (layer < 0) {
					ctx.Warn("no layer " + v.GetString());
					layer = 0;
				}
				go.layer = layer;
			}
			if (e.TryGetProperty("tag", out v)) {
				go.tag = v.GetString();
			}
			if (e.TryGetProperty("active", out v)) {
				go.activeSelfFlag = v.GetBoolean();
			}
			if (e.TryGetProperty("position", out v)) {
				go.tr.localPos = (Vector3)Convert(v, typeof(Vector3), ctx);
			}
			if (e.TryGetProperty("scale", out v)) {
				go.tr.localScl = (Vector3)Convert(v, typeof(Vector3), ctx);
			}
			if (e.TryGetProperty("rotation", out v)) {
				go.tr.localRot = (Quaternion)Convert(v, typeof(Quaternion), ctx);
			}
			if (e.TryGetProperty("components", out v)) {
				foreach (JsonElement ce in v.EnumerateArray()) {
					// "component" names the type where the component has a field called "type"
					JsonElement typeEl;
					string typeName = ce.TryGetProperty("component", out typeEl) || ce.TryGetProperty("type", out typeEl) ? typeEl.GetString() : "";
					Type t = FindType(typeName);
					if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) {
						ctx.Warn("object " + name + ": no component type " + typeName);
						continue;
					}
					if (t == typeof(Transform)) {
						continue;
					}
					Component c = (Component)Activator.CreateInstance(t, true);
					go.Attach(c);
					ctx.pending.Add(new KeyValuePair<object, JsonElement>(c, ce));
				}
			}
			if (e.TryGetProperty("children", out v)) {
				foreach (JsonElement ch in v.EnumerateArray()) {
					Build(ch, go.tr, "GameObject", ctx);
				}
			}
			return go;
		}

		// ---- fields

		static void SetFields(object target, JsonElement e, Context ctx) {
			string typeKey = e.TryGetProperty("component", out _) ? "component" : "type";
			foreach (JsonProperty p in e.EnumerateObject()) {
				if (p.Name != typeKey) {
					SetMember(target, p.Name, p.Value, ctx);
				}
			}
		}

		// A field by name (public or not, in the type or its bases), else a property with a setter.
		static void SetMember(object target, string name, JsonElement value, Context ctx) {
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, flags);
				if (f != null) {
					if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) {
						UnityEventBase ev = (UnityEventBase)f.GetValue(target);
						if (ev == null) {
							ev = (UnityEventBase)Activator.CreateInstance(f.FieldType);
							f.SetValue(target, ev);
						}
						ev.owner = target as Component;
						AddListeners(ev, value, ctx);
					} else {
						f.SetValue(target, Convert(value, f.FieldType, ctx));
					}
					return;
				}
				PropertyInfo p = t.GetProperty(name, flags);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) {
					p.SetValue(target, Convert(value, p.PropertyType, ctx));
					return;
				}
			}
			ctx.Warn(target.GetType().Name + " has no field " + name);
		}

		// "Type.Method" or "Type.Method(arg)", arg being true/false, a number, "a string" or #path.
		static void AddListeners(UnityEventBase ev, JsonElement value, Context ctx) {
			List<string> specs = new List<string>();
			if (value.ValueKind == JsonValueKind.Array) {
				foreach (JsonElement s in value.EnumerateArray()) {
					specs.Add(s.GetString());
				}
			} else if (value.ValueKind == JsonValueKind.String) {
				specs.Add(value.GetString());
			}
			foreach (string spec in specs) {
				string call = spec.Trim();
				string arg = null;
				int open = call.IndexOf('(');
				if (open >= 0) {
					int close = call.LastIndexOf(')');
					arg = call.Substring(open + 1, (close > open ? close : call.Length) - open - 1).Trim();
					call = call.Substring(0, open).Trim();
				}
				int dot = call.LastIndexOf('.');
				if (dot <= 0) {
					ctx.Warn("listener " + spec + " is not Type.Method");
					continue;
				}
				PersistentCall pc = new PersistentCall();
				pc.typeName = call.Substring(0, dot);
				pc.methodName = call.Substring(dot + 1);
				if (!string.IsNullOrEmpty(arg)) {
					pc.hasArg = true;
					if (arg.StartsWith("#")) {
						pc.argObject = ctx.Find(arg.Substring(1));
						if (pc.argObject == null) {
							ctx.Warn("listener " + spec + ": nothing at " + arg);
						}
					} else if (arg.Length >= 2 && arg.StartsWith("\"") && arg.EndsWith("\"")) {
						pc.argText = arg.Substring(1, arg.Length - 2);
					} else {
						pc.argText = arg;
					}
				}
				ev.AddPersistent(pc);
			}
		}

		static object Convert(JsonElement v, Type t, Context ctx) {
			if (v.ValueKind == JsonValueKind.Null) {
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			}
			if (t == typeof(string)) {
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			}
			if (t == typeof(bool)) {
				return v.GetBoolean();
			}
			if (t.IsEnum) {
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
			}
			if (t.IsPrimitive) {
				return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			}
			if (t == typeof(Vector2)) {
				float[] a = Floats(v, 2);
				return new Vector2(a[0], a[1]);
			}
			if (t == typeof(Vector3)) {
				float[] a = Floats(v, 3);
				return new Vector3(a[0], a[1], a[2]);
			}
			if (t == typeof(Quaternion)) {
				// z degrees, or [x, y, z] degrees.
				if (v.ValueKind == JsonValueKind.Number) {
					return Quaternion.Euler(0, 0, v.GetSingle());
				}
				float[] a = Floats(v, 3);
				return Quaternion.Euler(a[0], a[1], a[2]);
			}
			if (t == typeof(Color)) {
				float[] a = Floats(v, 4);
				return new Color(a[0], a[1], a[2], v.GetArrayLength() > 3 ? a[3] : 1);
			}
			if (typeof(Object).IsAssignableFrom(t)) {
				return Reference(v.GetString(), t, ctx);
			}
			if (t.IsArray) {
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in v.EnumerateArray()) {
					a.SetValue(Convert(item, et, ctx), i++);
				}
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				Type et = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in v.EnumerateArray()) {
					list.Add(Convert(item, et, ctx));
				}
				return list;
			}
			if (v.ValueKind == JsonValueKind.Object) {
				// A plain [Serializable] class or struct, field by field.
				object obj = Cloner.Create(t);
				SetFields(obj, v, ctx);
				return obj;
			}
			ctx.Warn("cannot read " + v.GetRawText() + " as " + t.Name);
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}

		static float[] Floats(JsonElement v, int count) {
			float[] a = new float[Math.Max(count, v.GetArrayLength())];
			int i = 0;
			foreach (JsonElement n in v.EnumerateArray()) {
				a[i++] = n.GetSingle();
			}
			return a;
		}

		// "#a/b" is an object of this file, "@X/Y" another resource.
		static Object Reference(string s, Type t, Context ctx) {
			Object o = null;
			if (s != null && s.StartsWith("#")) {
				o = ctx.Find(s.Substring(1));
			} else if (s != null && s.StartsWith("@")) {
				o = Load(s.Substring(1));
			}
			if (o == null) {
				ctx.Warn("nothing found for " + s);
				return null;
			}
			Object r = Adapt(o, t);
			if (r == null) {
				ctx.Warn(s + " has no " + t.Name);
			}
			return r;
		}

		// The object as type t: itself, its GameObject, or its (or its children's) component of that type.
		internal static Object Adapt(Object o, Type t) {
			if (o == null) {
				return null;
			}
			if (t.IsInstanceOfType(o)) {
				return o;
			}
			GameObject go = o as GameObject;
			if ((object)go == null && o is Component) {
				go = ((Component)o).go;
			}
			if ((object)go == null) {
				return null;
			}
			if (t == typeof(GameObject)) {
				return go;
			}
			// the object's own components come first, then its children's
			List<Component> found = new List<Component>();
			go.Collect(t, true, true, found);
			return found.Count > 0 ? found[0] : null;
		}

		// ---- component types by name

		// The global namespace first, then UnityEngine, then UnityEngine.UI; a full name also works.
		internal static Type FindType(string name) {
			Type found;
			if (string.IsNullOrEmpty(name)) {
				return null;
			}
			if (types.TryGetValue(name, out found)) {
				return found;
			}
			List<Assembly> assemblies = Assemblies();
			foreach (string ns in new string[] { null, "UnityEngine", "UnityEngine.UI" }) {
				foreach (Assembly a in assemblies) {
					foreach (Type t in TypesOf(a)) {
						if (t.Name == name && t.Namespace == ns && !t.IsNested) {
							found = t;
							break;
						}
					}
					if (found != null) {
						break;
					}
				}
				if (found != null) {
					break;
				}
			}
			if (found == null) {
				foreach (Assembly a in assemblies) {
					found = a.GetType(name);
					if (found != null) {
						break;
					}
				}
			}
			if (found != null) {
				types[name] = found;
			}
			return found;
		}

		static Type[] TypesOf(Assembly a) {
			try {
				return a.GetTypes();
			} catch (ReflectionTypeLoadException e) {
				List<Type> list = new List<Type>();
				foreach (Type t in e.Types) {
					if (t != null) {
						list.Add(t);
					}
				}
				return list.ToArray();
			}
		}

		// The loaded assemblies and those they reference, less the framework's own.
		static List<Assembly> Assemblies() {
			List<Assembly> list = new List<Assembly>();
			HashSet<string> seen = new HashSet<string>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				if (!IsFramework(a.GetName().Name) && seen.Add(a.GetName().Name)) {
					list.Add(a);
				}
			}
			for (int i = 0; i < list.Count; i++) {
				foreach (AssemblyName r in list[i].GetReferencedAssemblies()) {
					if (IsFramework(r.Name) || !seen.Add(r.Name)) {
						continue;
					}
					try {
						list.Add(Assembly.Load(r));
					} catch (Exception) {
					}
				}
			}
			return list;
		}

		static bool IsFramework(string name) {
			return name.StartsWith("System") || name.StartsWith("Microsoft") || name == "mscorlib" || name == "netstandard"
				|| name.StartsWith("xunit") || name.StartsWith("testhost");
		}
	}
}
