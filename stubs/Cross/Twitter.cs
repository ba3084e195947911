// Stand-in for the maker's Android plugin: the Twitter app (TwitterManager), the tweet button that
// opens its composer (TweetButton), and the report of a tweet to the game server (TwitterService).
// The app counts as installed only when GAME_TWITTER_APP is "1". The start program answers the open
// composer with TwitterManager.AnswerComposer; the button then gets TweetResult with Android's
// activity result code: "-1" (RESULT_OK) when sent, "0" (RESULT_CANCELED) when cancelled.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Cross.Android
{
	public static class TwitterManager
	{
		static TweetButton composerButton;
		static bool composerOpen;

		public static bool IsExistApplication { get; set; } = Environment.GetEnvironmentVariable("GAME_TWITTER_APP") == "1";

		public static bool IsComposerOpen { get { return composerOpen; } }

		internal static void OpenComposer(TweetButton button, string text)
		{
			if (!IsExistApplication)
			{
				Debug.Log("[twitter] the Twitter app is not installed");
				return;
			}
			if (composerOpen)
			{
				Debug.Log("[twitter] the composer is already open");
				return;
			}
			composerOpen = true;
			composerButton = button;
			Debug.Log("[twitter] composer: " + text);
		}

		/// <summary>Closes the composer, the tweet sent or cancelled, and tells the button.</summary>
		public static void AnswerComposer(bool sent)
		{
			if (!composerOpen)
			{
				Debug.Log("[twitter] the composer is not open");
				return;
			}
			TweetButton button = composerButton;
			composerOpen = false;
			composerButton = null;
			Debug.Log(sent ? "[twitter] tweet sent" : "[twitter] tweet cancelled");
			if (button != null)
			{
				button.gameObject.SendMessage("TweetResult", sent ? "-1" : "0", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class TweetButton : UnityEngine.MonoBehaviour
	{
		public string text;

		/// <summary>Opens the Twitter app's composer with the text.</summary>
		protected virtual void OnClick()
		{
			TwitterManager.OpenComposer(this, text ?? string.Empty);
		}
	}
}

namespace Cross
{
	public static class TwitterService
	{
		const string TweetUrl = "https://api.game-server.example/rest/twitter/tweet";

		/// <summary>Reports a tweet of this type by this device; the answer holds the new count.</summary>
		public static void Tweet(string deviceId, int type, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finallyAction)
		{
			var parameters = new Dictionary<string, string>
			{
				{ "device_id", deviceId ?? string.Empty },
				{ "type", type.ToString() },
			};
			JsonOperation jo;
			bool answered;
			try
			{
				jo = new JsonOperation(GameServer.Handle(TweetUrl, parameters));
				answered = true;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Text.Json.JsonException)
			{
				Debug.LogWarning("[twitter] the report failed: " + e.Message);
				jo = new JsonOperation(System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> { { "error", e.Message } }));
				answered = false;
			}
			if (answered)
			{
				if (success != null) { success(jo); }
			}
			else if (failure != null)
			{
				failure(jo);
			}
			if (finallyAction != null) { finallyAction(jo); }
		}
	}
}
