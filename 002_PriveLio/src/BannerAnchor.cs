/*
 * Whether the ad banner shows; set false, it hides for good once ads are paid off.
 */
public static class BannerAnchor
{
	public static bool BannerActive = true;
}
