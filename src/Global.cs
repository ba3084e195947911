/// <summary>
/// Values shared by every scene.
/// </summary>
public static class Global
{
	/// <summary>This device's id, set at start from Utility.DeviceId.</summary>
	public static string deviceId = string.Empty;
}
