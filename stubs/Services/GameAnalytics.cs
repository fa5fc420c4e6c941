// Stand-in for the Toast analytics SDK: every call answers SUCCESS and nothing is kept or sent.
namespace Toast.Analytics
{
	public static class ResultCode
	{
		public const int SUCCESS = 0;
	}

	public static class GameAnalytics
	{
		public static void setDebugMode(bool debug) { }
		public static int initializeSdk(string appKey, string companyId, string appVersion, bool useUserId) { return ResultCode.SUCCESS; }
		public static int traceActivation() { return ResultCode.SUCCESS; }
		public static int traceDeactivation() { return ResultCode.SUCCESS; }
		public static int traceFriendCount(int count) { return ResultCode.SUCCESS; }
		public static int traceMoneyConsumption(string itemCode, string currency, double amount, int level) { return ResultCode.SUCCESS; }
		public static int traceMoneyAcquisition(string usageCode, string currency, double amount, int level) { return ResultCode.SUCCESS; }
	}
}
