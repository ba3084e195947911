using Cross.Android.Ad;

/// <summary>
/// The banner ad shown on the stage-select screen.
/// </summary>
public static class BannerObject
{
	public static int bannerviewCount;
	public static BannerController controller = new BannerController();
}
