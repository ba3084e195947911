using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameHost
{
	/// <summary>
	/// Makes the objects of a scene as a scene file would hold them.
	/// </summary>
	public static class Kit
	{
		public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			go.transform.localPosition = new Vector3(x, y, 0);
			if (!active)
			{
				go.SetActive(false);
			}
			return go;
		}

		public static T Add<T>(string name, Transform parent, float x = 0, float y = 0, bool active = true) where T : Component
		{
			return Obj(name, parent, x, y, active).AddComponent<T>();
		}

		public static UILabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
		{
			var label = Add<UILabel>(name, parent, x, y);
			label.text = text;
			return label;
		}

		public static UISprite Sprite(string name, Transform parent, string spriteName = "", float x = 0, float y = 0, int width = 100, int height = 100)
		{
			var sprite = Add<UISprite>(name, parent, x, y);
			sprite.spriteName = spriteName;
			sprite.SetDimensions(width, height);
			return sprite;
		}

		/// <summary>A button: a sprite with a collider that sends method, with the argument if
		/// any, to target when tapped.</summary>
		public static GameObject Button(string name, Transform parent, MonoBehaviour target, string method, float x = 0, float y = 0, string argument = null)
		{
			return Tappable(Sprite(name, parent, "bt_" + name.ToLower(), x, y, 120, 60).gameObject, target, method, argument);
		}

		/// <summary>The object takes taps: a collider, and a button that sends method, with the
		/// argument if any, to target.</summary>
		public static GameObject Tappable(GameObject go, MonoBehaviour target, string method, string argument = null)
		{
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButton>();
			return Also(go, target, method, argument);
		}

		/// <summary>The button also sends method, with the argument if any, to target.</summary>
		public static GameObject Also(GameObject button, MonoBehaviour target, string method, string argument = null)
		{
			button.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method, argument));
			return button;
		}

		/// <summary>A field the inspector sets though the code keeps it private.</summary>
		public static object Field(object target, string name, object value = null)
		{
			var field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (value != null)
			{
				field.SetValue(target, value);
			}
			return field.GetValue(target);
		}

		/// <summary>A loading window is shown and hidden whole: its root starts hidden, its body
		/// shown.</summary>
		public static MessageWindow LoadWindow(MessageWindow window)
		{
			window.gameObject.SetActive(false);
			window.window.SetActive(true);
			return window;
		}

		/// <summary>A window: the root holds the MessageWindow, its body starts hidden.</summary>
		public static MessageWindow Window(string name, Transform parent, float x = 0, float y = 0, bool active = true)
		{
			var window = Add<MessageWindow>(name, parent, x, y, active);
			window.window = Obj("Body", window.transform, 0, 0, false);
			Add<Window>("Frame", window.window.transform);
			window.label = Label("Text", window.window.transform, string.Empty, 0, 60);
			return window;
		}

		/// <summary>A result window: hidden, its body with the opening animation.</summary>
		public static ResultWindow Result(string name, Transform parent)
		{
			var result = Add<ResultWindow>(name, parent, 0, 0, false);
			result.window = Add<Window>("Body", result.transform, 0, 0, false);
			result.retryLogo = Sprite("RetryLogo", result.window.transform, "logo_20_jp");
			return result;
		}

		public static CallMethod Call(Transform parent, Component target, string method)
		{
			var call = Add<CallMethod>("Call" + method, parent);
			call.target = target.gameObject;
			call.methodName = method;
			return call;
		}

		/// <summary>Sets every object field the scene file would set and the builder has not:
		/// a child object named after the field, with its own fields set in turn; lists start
		/// empty.</summary>
		public static T Fill<T>(T component, params string[] leaveEmpty) where T : Component
		{
			return Fill(component, 0, leaveEmpty);
		}

		static T Fill<T>(T component, int depth, string[] leaveEmpty) where T : Component
		{
			for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)
						|| !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
					{
						continue;
					}
					Type fieldType = field.FieldType;
					object value = field.GetValue(component);
					if (typeof(IList).IsAssignableFrom(fieldType) && !fieldType.IsArray)
					{
						if (value == null)
						{
							field.SetValue(component, Activator.CreateInstance(fieldType));
						}
						continue;
					}
					if (!typeof(Object).IsAssignableFrom(fieldType) || (value is Object o && o != null) || leaveEmpty.Contains(field.Name))
					{
						continue;
					}
					field.SetValue(component, Make(field.Name, fieldType, component.transform, depth));
				}
			}
			return component;
		}

		/// <summary>What a field may be given without the builder: display parts and plain
		/// windows and buttons, not parts with their own play logic.</summary>
		static readonly Type[] AutoTypes =
		{
			typeof(UIWidget), typeof(UIPanel), typeof(UIInput), typeof(UITweener), typeof(ParticleSystem), typeof(AudioSource),
			typeof(BoxCollider), typeof(Window), typeof(CallMethod), typeof(TouchMessage), typeof(Cross.Android.Analytics.AnalyticsButton),
			typeof(Cross.Android.Ad.AdController),
		};

		static Object Make(string name, Type type, Transform parent, int depth)
		{
			if (type == typeof(GameObject))
			{
				return Obj(name, parent);
			}
			if (type == typeof(Transform))
			{
				return Obj(name, parent).transform;
			}
			if (type == typeof(MessageWindow))
			{
				return Window(name, parent);
			}
			if (type == typeof(ResultWindow))
			{
				return Result(name, parent);
			}
			if (type == typeof(Camera) && Camera.main != null)
			{
				return Camera.main;
			}
			if (!AutoTypes.Any(t => t.IsAssignableFrom(type)))
			{
				throw new InvalidOperationException("The scene must set " + parent.name + "." + name + " (" + type.Name + ")");
			}
			Type concrete = type == typeof(UITweener) ? typeof(TweenScale) : type;
			var made = (Component)Obj(name, parent).AddComponent(concrete);
			if (depth < 3)
			{
				Fill(made, depth + 1, new string[0]);
			}
			return made;
		}
	}
}
