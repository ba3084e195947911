/// <summary>
/// The cat cage's counts read by the header.
/// </summary>
public static class CageManager
{
	public static int catNum;
	public static bool CatTutorialFlag;
}
