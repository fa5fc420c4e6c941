// Stands in for the native Android bridge (AndroidJavaClass/AndroidJavaObject) that NativeManager calls.
// Plays the phone's part: sign-in answers "guest" (or the platform account numbered by $UNITY_ACCOUNT), billing answers
// "unpaid" (both to the NativeManager object, or the one holding NativeManager, on the next frame, as UnitySendMessage
// would), device queries give fixed strings, the rest does nothing.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args)
		{
			string arg = args.Length > 0 ? Convert.ToString(args[0]) : "";
			string an = Environment.GetEnvironmentVariable("UNITY_ACCOUNT");
			if (methodName == "openHighbrow" && arg.Contains("openSignin"))
				Answer("HighbrowResult", string.IsNullOrEmpty(an) ? "{\"rs\":1}" : "{\"rs\":0,\"an\":\"" + an + "\",\"sig\":\"stand-in-sig\",\"at\":\"stand-in-at\"}");
			else if (methodName == "openMarket" || methodName == "PaymentRequest")
				Answer("BillingError", "unpaid");
		}

		static void Answer(string method, string value)
		{
			Engine.Later(() =>
			{
				GameObject native = GameObject.Find("NativeManager");
				Type type = Engine.FindType("NativeManager");
				Component c = native == null && type != null ? Object.FindObjectOfType(type) as Component : null;
				if (c != null)
					native = c.gameObject;
				if (native != null)
					native.SendMessage(method, value);
			});
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			object r = null;
			switch (methodName)
			{
			case "getDeviceModel": r = SystemInfo.deviceModel; break;
			case "getSystemVersion": r = "6.0.1"; break;
			case "getPhoneNumber": r = "01000000000"; break;
			case "getPushKey": r = "stand-in-push-key"; break;
			}
			if (r == null && typeof(T) == typeof(string))
				r = "";
			return r is T ? (T)r : default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(fieldName);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
