// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): a plain object model that lets the game's scripts run outside Unity. It is not
// the engine: there is no renderer, physics or asset pipeline.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The type is dropped, so AddComponent here never adds the component a script requires, while
	/// Unity adds it first.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) { return aNull && bNull; }
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// The short type name is used, as in "Enemy (GameObject)", where Unity writes the full
		/// one, "Enemy (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Deep copy of a GameObject, or of a component's GameObject; references inside the
		/// copied tree point at the copies.</summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) { return Cloner.Clone(go); }
			var component = (Component)original;
			var clone = Cloner.Clone(component.gameObject);
			int index = component.gameObject.components.IndexOf(component);
			return clone.components[index];
		}

		/// <summary>
		/// Destruction here is immediate: OnDisable and OnDestroy run and the object compares equal
		/// to null before Destroy returns, while Unity waits until the end of the frame. A
		/// Transform takes its whole GameObject with it, where Unity refuses to destroy one.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null) { return; }
			if (obj is GameObject go) { go.DestroyTree(); }
			else if (obj is Transform t) { t.gameObject.DestroyTree(); }
			else if (obj is Component c) { c.gameObject.RemoveComponent(c); }
		}

		/// <summary>
		/// Any object marks the tree of its root as kept, where Unity keeps only root objects and
		/// warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go != null) { go.transform.root.gameObject.keepOnLoad = true; }
		}

		/// <summary>
		/// Only components are searched, so T of GameObject finds nothing here, unlike Unity.
		/// </summary>
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			var found = new List<T>();
			foreach (var go in Engine.Objects)
			{
				if (!includeInactive && !go.activeInHierarchy) { continue; }
				foreach (var c in go.components) { if (c is T t && !c.destroyed) { found.Add(t); } }
			}
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Engine.Objects)
			{
				if (!go.activeInHierarchy) { continue; }
				foreach (var c in go.components) { if (c is T t && !c.destroyed) { return t; } }
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool active = true;
		readonly Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) { return; }
			if (!value) { Engine.Notify(this, false); }
			active = value;
			if (value) { Engine.Notify(this, true); }
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Added(c);
			return c;
		}
		internal void AttachClone(Component c) { Attach(c); }

		public T GetComponent<T>() where T : class
		{
			foreach (var c in components) { if (c is T t && !c.destroyed) { return t; } }
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		/// <summary>Calls the named method, private included, on every script of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) { continue; }
				var method = Engine.FindMessage(c.GetType(), methodName, value);
				if (method == null) { continue; }
				received = true;
				try
				{
					method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		/// <summary>The first active object with this name, or a "Parent/Child" path.</summary>
		public static GameObject Find(string name)
		{
			foreach (var go in Engine.Objects)
			{
				if (go.activeInHierarchy && (go.name == name || PathOf(go).EndsWith("/" + name))) { return go; }
			}
			return null;
		}
		internal static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		internal void RemoveComponent(Component c)
		{
			if (c.destroyed) { return; }
			if (c is Behaviour b && b.enabled && activeInHierarchy) { Engine.Call(b, "OnDisable"); }
			Engine.Call(c, "OnDestroy");
			c.destroyed = true;
			components.Remove(c);
		}

		internal void DestroyTree()
		{
			if (destroyed) { return; }
			foreach (var child in transform.children.ToArray()) { child.gameObject.DestroyTree(); }
			bool wasActive = activeInHierarchy;
			foreach (var c in components.ToArray())
			{
				if (wasActive && c is Behaviour b && b.enabled && b.awoken) { Engine.Call(b, "OnDisable"); }
				if (c is MonoBehaviour m && m.awoken) { Engine.Call(c, "OnDestroy"); }
				c.destroyed = true;
			}
			destroyed = true;
			if (transform.parent != null) { transform.parent.children.Remove(transform); }
			Engine.Unregister(this);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) { return; }
				isEnabled = value;
				if (!(this is MonoBehaviour) || owner == null || !awoken || !owner.activeInHierarchy) { return; }
				Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	/// <summary>Deep copy of a GameObject tree as Unity's Instantiate does it: serialized fields are
	/// copied, references into the copied tree are pointed at the copies.</summary>
	static class Cloner
	{
		public static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			Engine.BeginBuild();
			GameObject root;
			try
			{
				root = CloneObject(original, map, pairs);
				root.transform.localPosition = original.transform.position;
				root.transform.localEulerAngles = original.transform.localEulerAngles;
				foreach (var pair in pairs) { CopyFields(pair.Key, pair.Value, map); }
			}
			finally { Engine.EndBuild(); }
			return root;
		}

		static GameObject CloneObject(GameObject original, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			// The copy keeps the original's name; Unity adds "(Clone)" to the name of an
			// instantiated root.
			var clone = new GameObject(original.name);
			map[original] = clone;
			map[original.transform] = clone.transform;
			var t = clone.transform;
			t.localPosition = original.transform.localPosition;
			t.localScale = original.transform.localScale;
			t.localEulerAngles = original.transform.localEulerAngles;
			foreach (var c in original.components)
			{
				if (c is Transform || c.destroyed) { continue; }
				var copy = (Component)Activator.CreateInstance(c.GetType());
				clone.AttachClone(copy);
				Engine.Added(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (var child in original.transform.children.ToArray())
			{
				CloneObject(child.gameObject, map, pairs).transform.parentLocal = t;
			}
			if (!original.activeSelf) { clone.SetActive(false); }
			return clone;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			if (source is Behaviour b) { ((Behaviour)target).enabled = b.enabled; }
			for (var type = source.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(field)) { continue; }
					object value;
					if (TryCopyValue(field.GetValue(source), field.FieldType, map, out value)) { field.SetValue(target, value); }
				}
			}
		}

		static bool IsSerialized(FieldInfo field)
		{
			if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false)) { return false; }
			return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
		}

		static bool TryCopyValue(object value, Type type, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || type.IsValueType || value.GetType().IsValueType) { return true; }
			if (value is Object o)
			{
				object mapped;
				copy = map.TryGetValue(o, out mapped) ? mapped : o;
				return true;
			}
			if (value is Array array)
			{
				var elementType = array.GetType().GetElementType();
				var result = Array.CreateInstance(elementType, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object element;
					if (TryCopyValue(array.GetValue(i), elementType, map, out element)) { result.SetValue(element, i); }
				}
				copy = result;
				return true;
			}
			var valueType = value.GetType();
			if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(List<>))
			{
				var elementType = valueType.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(valueType);
				foreach (var item in (IList)value)
				{
					object element;
					if (TryCopyValue(item, elementType, map, out element)) { list.Add(element); }
				}
				copy = list;
				return true;
			}
			if (valueType.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(valueType))
			{
				var result = Activator.CreateInstance(valueType);
				foreach (var field in valueType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object fieldValue;
					if (!field.IsInitOnly && TryCopyValue(field.GetValue(value), field.FieldType, map, out fieldValue)) { field.SetValue(result, fieldValue); }
				}
				copy = result;
				return true;
			}
			return false;
		}
	}
}
