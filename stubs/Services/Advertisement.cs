// Stand-in for Unity Ads: no ad is ever ready, and Show reports that nothing was shown.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return false; } }

		public static void Initialize(string appId, bool testMode) { }

		public static bool IsReady(string zoneId = null) { return false; }

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Failed);
		}
	}
}
