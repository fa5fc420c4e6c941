// Stands in for Unity's device facilities: QualitySettings, SystemInfo, Handheld.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "0123456789abcdef"; } }
		public static string deviceModel { get { return "StandIn Phone"; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}
}
