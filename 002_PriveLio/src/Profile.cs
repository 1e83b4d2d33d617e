/*
 * Build settings read at launch: the installed version, dotted numbers that Director packs into
 * verScore, and whether the cheat that opens locked levels is on.
 */
public static class Profile
{
	public static string InstallVersion = "1.1.5";
	public static bool IsEnableCheat = false;
}
