using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// The star ranking on the game's server.
/// </summary>
public static class RankingManager
{
	/// <summary>The ranking was opened from the stage select.</summary>
	public static bool stageSelectToRankingFlag;

	/// <summary>Sends the player's star total in this world to the ranking.</summary>
	public static void SetScoreNewVersion()
	{
		JsonOperation operation = JsonManager.Create("https://api.game-server.example/HittingBall_2Web/rest/ranking/updateScore",
			"device_id", Global.deviceId,
			"world_mode", ((int)WorldManager.worldMode).ToString(),
			"score", WorldManager.getStageStarsNumAll().ToString(),
			"app_ver", "1");
		operation.Start();
	}
}
