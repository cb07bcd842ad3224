// Stand-in for Unity's uGUI layer as plain components (UnityEngine.UI: Text, Image, Button, Toggle,
// ToggleGroup, Slider, layout groups), its events (UnityEngine.Events: UnityEvent with the
// listeners named in the prefab data) and the pointer-click part of UnityEngine.EventSystems.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events {

	// A listener named in the prefab data: "ComponentType.Method" or "ComponentType.Method(arg)".
	// Its target is found when it is called: the nearest ComponentType on the event's object or its
	// parents, else the first one in the level.
	[Serializable]
	internal class PersistentCall {
		public string typeName;
		public string methodName;
		public bool hasArg;
		// The argument as written: true/false, a number, a string, or argObject for a #path.
		public string argText;
		public Object argObject;

		internal void Run(Component owner, object[] eventArgs) {
			Type type = Resources.FindType(typeName);
			if (type == null) {
				Console.WriteLine("Listener " + typeName + "." + methodName + ": no type " + typeName);
				return;
			}
			Object target = null;
			if (owner) {
				for (Transform t = owner.transform; t != null && target == null; t = t.parentTr) {
					target = t.go.GetComponent(type);
				}
			}
			if (target == null) {
				target = Object.FindObjectOfType(type);
			}
			if (target == null) {
				Console.WriteLine("Listener " + typeName + "." + methodName + ": no " + typeName + " found");
				return;
			}
			MethodInfo method = null;
			object[] args = null;
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (MethodInfo m in type.GetMethods(flags)) {
				if (m.Name != methodName) {
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				if (hasArg) {
					if (ps.Length == 1) {
						method = m;
						args = new object[] { Convert(ps[0].ParameterType) };
						break;
					}
				} else if (ps.Length == 1 && eventArgs.Length == 1 && ps[0].ParameterType.IsInstanceOfType(eventArgs[0])) {
					// A method that takes the event's value gets it (a Toggle's isOn).
					method = m;
					args = eventArgs;
					break;
				} else if (ps.Length == 0 && method == null) {
					method = m;
				}
			}
			if (method == null) {
				Console.WriteLine("Listener " + typeName + "." + methodName + ": no such method");
				return;
			}
			World.Call(target, method, args);
		}

		object Convert(Type t) {
			if (argObject != null) {
				return Resources.Adapt(argObject, t);
			}
			if (argText == null || typeof(Object).IsAssignableFrom(t)) {
				return null;
			}
			if (t.IsEnum) {
				return Enum.Parse(t, argText);
			}
			if (t == typeof(string)) {
				return argText;
			}
			if (t == typeof(bool)) {
				return argText == "true";
			}
			return System.Convert.ChangeType(double.Parse(argText, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
		}
	}

	[Serializable]
	public abstract class UnityEventBase {
		[SerializeField]
		List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// The component whose event this is, so listeners can find their nearest target.
		internal Component owner;

		internal void AddPersistent(PersistentCall call) {
			m_PersistentCalls.Add(call);
		}

		internal void RunPersistent(object[] args) {
			foreach (PersistentCall call in m_PersistentCalls.ToArray()) {
				call.Run(owner, args);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		public void Invoke() {
			RunPersistent(new object[0]);
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase {
		public void Invoke(T0 arg0) {
			RunPersistent(new object[] { arg0 });
		}
	}
}

namespace UnityEngine.EventSystems {

	public interface IEventSystemHandler {
	}

	// Given a click on the object (or on a child without a handler of its own).
	public interface IPointerClickHandler : IEventSystemHandler {
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData {
		// Screen point of the click, its point in the world, and 2 for the second click of a double tap.
		public Vector2 position;
		public Vector3 worldPosition;
		public int clickCount;

		public PointerEventData() {
		}
	}

	public class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() {
			return isActiveAndEnabled;
		}
	}
}

namespace UnityEngine.UI {

	public class Graphic : UIBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Selectable : UIBehaviour {
		public bool interactable = true;
		public Graphic targetGraphic;

		public Image image {
			get { return targetGraphic as Image; }
		}

		public virtual bool IsInteractable() {
			return interactable;
		}
	}

	public class Button : Selectable, IPointerClickHandler {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (!IsActive() || !IsInteractable()) {
				return;
			}
			onClick.owner = this;
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {
		}

		public ToggleGroup group;
		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField]
		bool m_IsOn;

		// A change calls onValueChanged (only in the level, not on a prefab). Turning one on turns
		// the others of its group off; the last one on in a group cannot be turned off.
		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) {
					return;
				}
				bool inGroup = group != null && IsActive();
				if (!value && inGroup && !group.OtherOn(this)) {
					return;
				}
				m_IsOn = value;
				if (value && inGroup) {
					group.TurnOthersOff(this);
				}
				if (go.inLevel) {
					onValueChanged.owner = this;
					onValueChanged.Invoke(m_IsOn);
				}
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (!IsActive() || !IsInteractable()) {
				return;
			}
			isOn = !isOn;
		}
	}

	// Its toggles are the active ones in the level whose group is this one.
	public class ToggleGroup : UIBehaviour {
		List<Toggle> Members() {
			List<Toggle> list = new List<Toggle>();
			foreach (Component c in World.components) {
				Toggle t = c as Toggle;
				if (t != null && (object)t.group == this && t.IsActive()) {
					list.Add(t);
				}
			}
			return list;
		}

		internal bool OtherOn(Toggle toggle) {
			foreach (Toggle t in Members()) {
				if (t != toggle && t.isOn) {
					return true;
				}
			}
			return false;
		}

		internal void TurnOthersOff(Toggle toggle) {
			foreach (Toggle t in Members()) {
				if (t != toggle) {
					t.isOn = false;
				}
			}
		}
	}

	// Only normalizedValue is used: the fill from 0 (empty) to 1 (full).
	public class Slider : Selectable {
		[SerializeField]
		float m_Value;

		public float normalizedValue {
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}
	}

	public class HorizontalLayoutGroup : UIBehaviour {
	}

	public class VerticalLayoutGroup : UIBehaviour {
	}
}
