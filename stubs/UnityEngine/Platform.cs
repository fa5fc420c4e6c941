// Stands in for Unity's device facilities: QualitySettings and SystemInfo.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Phone"; } }
	}
}
