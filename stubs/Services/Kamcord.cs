// Stand-in for the Kamcord screen-recording SDK: recording is not enabled on this player.
public static class Kamcord
{
	public static bool IsEnabled() { return false; }
}
