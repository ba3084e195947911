// Stand-in for the maker's Android sign-in plugin (Cross.GooglePlayGamesManager): Login signs in a
// local player at once, and the achievements unlocked in this run are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cross
{
	public enum GooglePlayGamesAchievementIdName
	{
		achievementPlease10StrokeTheDog,
		achievementPlease3000000StrokeTheDog,
		achievementPlease3GiveFoodToTheDog,
		achievementPlease30000GiveFoodToTheDog,
	}

	public static class GooglePlayGamesManager
	{
		static readonly List<GooglePlayGamesAchievementIdName> unlocked = new List<GooglePlayGamesAchievementIdName>();

		public static bool IsLoggedIn { get; private set; }

		public static event Action<bool> LoginInit;
		public static event Action<bool> LogoutEvent;

		public static IReadOnlyList<GooglePlayGamesAchievementIdName> UnlockedAchievements { get { return unlocked.AsReadOnly(); } }

		public static void Login()
		{
			Login(null);
		}

		public static void Login(Action<bool> callback)
		{
			IsLoggedIn = true;
			Debug.Log("[games] signed in as the local player");
			if (LoginInit != null) { LoginInit(true); }
			if (callback != null) { callback(true); }
		}

		public static void UnlockAchievement(GooglePlayGamesAchievementIdName id)
		{
			if (!IsLoggedIn || unlocked.Contains(id))
			{
				return;
			}
			unlocked.Add(id);
			Debug.Log("[games] achievement unlocked: " + id);
		}

		public static class GooglePlayGamesAchievementId
		{
			/// <summary>The count the achievement asks for: the number in its name.</summary>
			public static int GetValue(GooglePlayGamesAchievementIdName id)
			{
				return int.Parse(new string(id.ToString().Where(char.IsDigit).ToArray()));
			}
		}
	}
}
