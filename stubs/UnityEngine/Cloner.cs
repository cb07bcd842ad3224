// Stand-in for Unity's Instantiate: copies a GameObject tree the way Unity's serializer does.
// Each component is made fresh (so field initializers run), then its public and [SerializeField]
// fields are copied; arrays, lists and [Serializable] plain classes are copied deeply, and
// references to objects inside the copied tree point at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine {

	internal static class Cloner {
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// A copy of a GameObject (or of a component's GameObject) enters the level and is woken.
		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation) {
			if (original == null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Component srcComp = original as Component;
			GameObject srcGo = (object)srcComp != null ? srcComp.go : original as GameObject;
			if ((object)srcGo == null) {
				// An asset such as a ScriptableObject: a plain copy.
				Object asset = (Object)Create(original.GetType());
				CopyFields(original, asset, map, 0);
				asset.objName = original.name + "(Clone)";
				return asset;
			}
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = MakeTree(srcGo, null, map, pairs);
			foreach (Component[] pair in pairs) {
				CopyFields(pair[0], pair[1], map, 0);
			}
			root.objName = srcGo.objName + "(Clone)";
			root.tr.localPos = placed ? position : srcGo.tr.position;
			root.tr.localRot = placed ? rotation : srcGo.tr.rotation;
			World.Refresh(root);
			return (object)srcComp != null ? (Object)map[srcComp] : root;
		}

		static GameObject MakeTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component[]> pairs) {
			GameObject go = new GameObject(src.objName, true);
			go.layer = src.layer;
			go.tag = src.tag;
			go.activeSelfFlag = src.activeSelfFlag;
			go.tr.localPos = src.tr.localPos;
			go.tr.localRot = src.tr.localRot;
			go.tr.localScl = src.tr.localScl;
			if (parent != null) {
				go.tr.parentTr = parent;
				parent.children.Add(go.tr);
			}
			map[src] = go;
			map[src.tr] = go.tr;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component copy = (Component)Create(c.GetType());
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(new Component[] { c, copy });
			}
			foreach (Transform child in src.tr.children) {
				MakeTree(child.go, go.tr, map, pairs);
			}
			return go;
		}

		// With its parameterless constructor if it has one (so field initializers run), else blank.
		internal static object Create(Type t) {
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) {
				return Activator.CreateInstance(t, true);
			}
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth) {
			foreach (FieldInfo f in Fields(src.GetType())) {
				object value = CopyValue(f.GetValue(src), f.FieldType, map, depth);
				f.SetValue(dst, value);
				// An event of a component knows it, so its listeners find their nearest target.
				if (value is UnityEventBase && dst is Component) {
					((UnityEventBase)value).owner = (Component)dst;
				}
			}
		}

		static object CopyValue(object v, Type t, Dictionary<object, object> map, int depth) {
			if (v == null) {
				return null;
			}
			if (v is Object) {
				object copy;
				return map.TryGetValue(v, out copy) ? copy : v;
			}
			if (t.IsValueType || t == typeof(string)) {
				return v;
			}
			if (t.IsArray) {
				Type et = t.GetElementType();
				Array a = (Array)v;
				Array n = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) {
					n.SetValue(CopyValue(a.GetValue(i), et, map, depth), i);
				}
				return n;
			}
			if (IsList(t)) {
				Type et = t.GetGenericArguments()[0];
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) {
					n.Add(CopyValue(item, et, map, depth));
				}
				return n;
			}
			// A [Serializable] plain class; Unity stops nesting such classes after a few levels.
			if (depth > 7) {
				return null;
			}
			object obj = Create(t);
			CopyFields(v, obj, map, depth + 1);
			return obj;
		}

		static bool IsList(Type t) {
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		// The fields Unity would save: public or [SerializeField], not static, readonly or
		// [NonSerialized], of a type it can save.
		static FieldInfo[] Fields(Type type) {
			FieldInfo[] cached;
			if (fieldCache.TryGetValue(type, out cached)) {
				return cached;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(flags)) {
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) {
						continue;
					}
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) {
						continue;
					}
					if (Saveable(f.FieldType)) {
						list.Add(f);
					}
				}
			}
			cached = list.ToArray();
			fieldCache[type] = cached;
			return cached;
		}

		static bool Saveable(Type t) {
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) {
				return true;
			}
			if (typeof(Delegate).IsAssignableFrom(t)) {
				return false;
			}
			if (t.IsArray) {
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && Saveable(t.GetElementType());
			}
			if (IsList(t)) {
				Type et = t.GetGenericArguments()[0];
				return !et.IsArray && !IsList(et) && Saveable(et);
			}
			if (t.IsInterface || t.IsAbstract || t.IsGenericType || !t.IsDefined(typeof(SerializableAttribute), false)) {
				return false;
			}
			string ns = t.Namespace ?? "";
			return ns != "System" && !ns.StartsWith("System.");
		}
	}
}
