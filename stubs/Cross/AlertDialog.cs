// Stand-in for the maker's Android plugin (Cross.Android.AlertDialog): Android's alert dialog.
// Show prints the dialog and keeps it open; the start program presses a button with Answer, which
// closes it and sends "Positive" or "Negative" with the button's text to the target.
using UnityEngine;

namespace Cross.Android
{
	public static class AlertDialog
	{
		[System.Serializable]
		public class Paramater
		{
			public string title;
			public string message;
			/// <summary>Button texts; an empty one is not shown.</summary>
			public string positiveButton;
			public string negativeButton;
			/// <summary>The object the answer is sent to.</summary>
			public GameObject target;
		}

		static Paramater open;

		public static bool IsOpen { get { return open != null; } }

		public static void Show(Paramater p)
		{
			if (p == null)
			{
				Debug.LogWarning("AlertDialog.Show: no dialog parameters");
				return;
			}
			open = p;
			Debug.Log("[dialog] " + p.title);
			Debug.Log("[dialog] " + p.message);
			string buttons = string.Empty;
			if (!string.IsNullOrEmpty(p.positiveButton)) { buttons += " [Positive: " + p.positiveButton + "]"; }
			if (!string.IsNullOrEmpty(p.negativeButton)) { buttons += " [Negative: " + p.negativeButton + "]"; }
			Debug.Log("[dialog] buttons:" + buttons);
		}

		/// <summary>Presses "Positive" or "Negative" on the open dialog.</summary>
		public static void Answer(string button)
		{
			if (open == null)
			{
				Debug.Log("[dialog] no dialog is open");
				return;
			}
			string text;
			switch (button)
			{
				case "Positive": text = open.positiveButton; break;
				case "Negative": text = open.negativeButton; break;
				default:
					Debug.Log("[dialog] no button " + button + " (Positive or Negative)");
					return;
			}
			if (string.IsNullOrEmpty(text))
			{
				Debug.Log("[dialog] the " + button + " button is not shown");
				return;
			}
			GameObject target = open.target;
			open = null;
			Debug.Log("[dialog] " + button + " (" + text + ")");
			if (target != null)
			{
				target.SendMessage(button, text, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
