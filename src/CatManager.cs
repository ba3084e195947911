/// <summary>
/// How often the cat was stroked and fed, read by the sign-in achievements.
/// </summary>
public static class CatManager
{
	public static int StrokeNum;
	public static int EatNum;
}
