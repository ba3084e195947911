/// <summary>
/// Whether the player has entered a name.
/// </summary>
public static class NameInputWindow
{
	public static bool AlreadyNameInputFlag;
}
