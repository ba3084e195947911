using System.Linq;
using System.Text;
using Cross.Android;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// The player's actions on the running game, as the start program and the tests take them.
	/// </summary>
	public static class Commands
	{
		/// <summary>A tap on an active object: it gets OnClick when it has an enabled collider, as
		/// NGUI delivers taps.</summary>
		public static string Click(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null)
			{
				return "no active object " + name;
			}
			BoxCollider collider = go.GetComponent<BoxCollider>();
			if (collider == null || !collider.enabled)
			{
				return name + " does not take taps now";
			}
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			return "clicked " + name;
		}

		/// <summary>What a button's message does: the method called on the object.</summary>
		public static string Send(string name, string method, string argument = null)
		{
			GameObject go = Engine.AllObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)
				?? Engine.AllObjects.FirstOrDefault(o => o.name == name);
			if (go == null)
			{
				return "no object " + name;
			}
			go.SendMessage(method, argument, SendMessageOptions.RequireReceiver);
			return "sent " + method + " to " + name;
		}

		/// <summary>Answers the open Twitter composer, else the open dialog.</summary>
		public static string Answer(string button)
		{
			if (TwitterManager.IsComposerOpen)
			{
				TwitterManager.AnswerComposer(button == "positive");
				return "answered the composer";
			}
			if (!AlertDialog.IsOpen)
			{
				return "no dialog is open";
			}
			AlertDialog.Answer(char.ToUpper(button[0]) + button.Substring(1));
			return "answered the dialog";
		}

		/// <summary>Types a text into an input field.</summary>
		public static string Type(string name, string text)
		{
			GameObject go = GameObject.Find(name);
			UIInput input = go != null ? go.GetComponent<UIInput>() : null;
			if (input == null)
			{
				return "no active input " + name;
			}
			input.value = text;
			return name + ": " + input.value.Replace("\n", "\\n");
		}

		/// <summary>The active objects (or one and its children): name, position, sprite, text.</summary>
		public static string Show(string name = null)
		{
			var text = new StringBuilder();
			if (name != null)
			{
				GameObject go = GameObject.Find(name);
				if (go == null)
				{
					return "no active object " + name + "\n";
				}
				Show(go.transform, 0, text);
				return text.ToString();
			}
			foreach (GameObject go in Engine.AllObjects)
			{
				if (go.transform.parent == null)
				{
					Show(go.transform, 0, text);
				}
			}
			return text.ToString();
		}

		static void Show(Transform t, int depth, StringBuilder text)
		{
			if (!t.gameObject.activeSelf)
			{
				return;
			}
			text.Append(new string(' ', depth * 2)).Append(t.name).Append(' ').Append(t.localPosition);
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite != null)
			{
				text.Append(" sprite=").Append(sprite.spriteName);
			}
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && label.text.Length > 0)
			{
				text.Append(" text=\"").Append(label.text.Replace("\n", "\\n")).Append('"');
			}
			text.Append('\n');
			for (int i = 0; i < t.childCount; i++)
			{
				Show(t.GetChild(i), depth + 1, text);
			}
		}
	}
}
