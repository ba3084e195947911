/// <summary>
/// What the Android back button returns to from the event rankings.
/// </summary>
public static class AndroidBackButtonCustom
{
	public static bool EventRankingFlag;
	public static bool WeeklyEventRankingFlag;
}
