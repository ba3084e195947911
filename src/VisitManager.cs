/// <summary>
/// Whether another player's cage is being visited.
/// </summary>
public static class VisitManager
{
	public static bool VisitMode;
}
