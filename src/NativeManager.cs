/*
 * Bridges Unity to native platform code. Instance methods look up UnityPlayer's current activity
 * and call a named Java method on it, while the static getters call static methods on one app Java
 * class. The DllImport("__Internal") externs declare native functions linked into the app binary
 * itself. The string-taking callbacks record billing results on ShopUI and raise
 * flag_native_billing, or act on a login result code by scene.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using MiniJSON;

public class NativeManager : Singleton<NativeManager> {

	/// <summary>
	/// The class that every static getter calls into.
	/// </summary>
	private static readonly string javaMainClass = "com.highbrow.games.DragonVillageTCG.UnityPlayerNativeActivity";

	public void SetStoreType()
	{
		// The activity is fetched again on every call, and nothing is cached between calls.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("setStoreType", ConfigGame.STORE.ToString ());
	}

	public void OpenUrl(string param)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("openUrl", param);	
	}

	public void Vibrate(long time)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("startViabate", time);		
	}

	[DllImport("__Internal")]
	public static extern void _OpenUrl(string url);

	[DllImport("__Internal")]
	public static extern void _Vibrate(long time);

	public static string GetDeviceModel()
	{
		string result = string.Empty;
		// The empty initial value is always replaced by the CallStatic result.
		AndroidJavaClass aj = new AndroidJavaClass(javaMainClass);
		result = aj.CallStatic<string>("getDeviceModel");
		return result;
	}
	
	[DllImport("__Internal")]
	public static extern string _GetDeviceModel();
	
	public static string GetSystemVersion()
	{
		string result = string.Empty;
		AndroidJavaClass aj = new AndroidJavaClass(javaMainClass);
		result = aj.CallStatic<string>("getSystemVersion");
		return result;
	}

	public static string GetPhoneNumber()
	{
		string result = string.Empty;
		AndroidJavaClass aj = new AndroidJavaClass(javaMainClass);
		result = aj.CallStatic<string>("getPhoneNumber");
		return result;
	}
	
	[DllImport("__Internal")]
	public static extern string _GetSystemVersion();
	
	public static bool GetIsRooting()
	{
		bool result = false;
		AndroidJavaClass aj = new AndroidJavaClass(javaMainClass);
		result = aj.CallStatic<bool>("getIsRooting");
		return result;
	}
	
	[DllImport("__Internal")]
	public static extern bool _GetIsRooting();
	
	public static string GetPushKey()
	{
		string result = string.Empty;
		AndroidJavaClass aj = new AndroidJavaClass(javaMainClass);
		result = aj.CallStatic<string>("getPushKey");
		return result;
	}

	[DllImport("__Internal")]
	public static extern string _GetPushKey();

	public void StartInAppBilling(string productId, string payload)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		// Only the two listed store types send a request. Any other value does nothing.
		if (ConfigGame.STORE == ConfigGame.en_store.googleplay)
		{
			// Values are inserted as given without added quotes, so a caller wanting JSON strings
			// passes them already quoted.
			string parameterString = "{\"productId\":" + productId + ", " + "\"payload\":" + payload + "}";
			jo.Call("openMarket", parameterString);
		}
		else if (ConfigGame.STORE == ConfigGame.en_store.tstore)
		{
			// The payload is not passed on this path.
			jo.Call("PaymentRequest", "YOUR_TSTORE_APP_ID", productId);
		}
	}
	
	public void BillingResult(string resultJson)
	{
		// PurchaseComplete does exactly the same. The shop receives the raw result string along
		// with the raised flag.
		ShopUI.GetInstance.resultJson = resultJson;
		ShopUI.GetInstance.flag_native_billing = true;
	}
	
	public void BillingError(string reason)
	{
		// Shows a localized failure dialog with a single gray confirm button, then marks the
		// purchase cancelled and raises the same flag used for success.
		CustomDialog dialog = DialogManager.GetInstance.CreateDialog(LocalizationManager.GetInstance.GetLanguageValue("NoticeTitle"), LocalizationManager.GetInstance.GetLanguageValue("FailPurcase"), false);
		dialog.AddButton(LocalizationManager.GetInstance.GetLanguageValue("BtnConfirm"), ButtonColorType.GRAY);
		
		ShopUI.GetInstance.isCancel = true;
		ShopUI.GetInstance.flag_native_billing = true;
	}
	
	public void PurchaseComplete(string resultStr)
	{
		ShopUI.GetInstance.resultJson = resultStr;
		ShopUI.GetInstance.flag_native_billing = true;
	}
	
	public void CommandComplete(string result)
	{
	}
	
	public void OpenHighbrow(string command, string param = "string")
	{
		// Built by the same unquoted concatenation as the billing request. The default param is
		// the literal text string.
		string parameterString = "{\"command\":" + command + ", " + "\"param\":" + param + "}";
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("openHighbrow", parameterString);	

	}
	
	[DllImport("__Internal")]
	public static extern void _OpenHighbrow(string command);
	
	public void HighbrowResult(string rsJson)
	{
		Dictionary<string, object> deserialized = Json.Deserialize(rsJson) as Dictionary<string, object>;
		// The result code picks the action. For rs 0 or 1, the scene is matched by a name made of
		// the enum's numeric value followed by its name.
		int result = int.Parse(deserialized["rs"].ToString());
		switch (result)
		{
		case 0:
			if (Application.loadedLevelName.Equals(((int)GameElements.en_scene.Login).ToString() + GameElements.en_scene.Login.ToString()))
			{
				// On the login scene, a token is requested using the an, sig and at values from
				// the reply.
				LoginManager.GetInstance.RequestUniqueToken(LoginManager.en_loginType.highbrow, deserialized["an"].ToString(), deserialized["sig"].ToString(), deserialized["at"].ToString());
			}
			// 로비에서 토큰 값 리셋와 서버 로그인 요청을 한다.
			else if (Application.loadedLevelName.Equals(((int)GameElements.en_scene.Lobby).ToString() + GameElements.en_scene.Lobby.ToString()))
			{
				Dictionary<string, object> parameter = new Dictionary<string, object>();
				Dictionary<string, object> send_dictionary = new Dictionary<string, object>();

				// On the lobby scene, a "rut" packet is sent instead. It adds ut only when a saved
				// token is non-empty and stores an as the account number, so a non-numeric an
				// throws.
				parameter.Add("an", deserialized["an"].ToString());
				parameter.Add("sig", deserialized["sig"].ToString());
				parameter.Add("at", deserialized["at"].ToString());
				if (!PlayerPrefs.GetString(GameData.GetInstance._tokenKey).Equals(string.Empty))
					parameter.Add("ut", PlayerPrefs.GetString(GameData.GetInstance._tokenKey));
				GameData.GetInstance.user.accountNO = Convert.ToInt32(deserialized["an"].ToString());
				send_dictionary.Add("cmd", "rut");
				send_dictionary.Add("param", parameter);
		
				StartCoroutine(Singleton<NetworkManager>.GetInstance.compo_Lobby.DirectSendPacketToLobby(Json.Serialize(send_dictionary).ToString()));

			}
			break;
		case 1: // 게스트
			if (Application.loadedLevelName.Equals(((int)GameElements.en_scene.Login).ToString() + GameElements.en_scene.Login.ToString()))
			{
				// A guest result requests a token with empty credentials on the login scene and
				// does nothing on the lobby scene.
				LoginManager.GetInstance.RequestUniqueToken(LoginManager.en_loginType.guest, string.Empty, string.Empty, string.Empty);
			}
			// 로비에서 게스트 로그인시 토큰값 or 하이브로 로그인시 토큰 null 처리는 로비 들어올땐 서버에서 처리 한다고함.
			else if (Application.loadedLevelName.Equals(((int)GameElements.en_scene.Lobby).ToString() + GameElements.en_scene.Lobby.ToString()))
			{
			}
			break;
		case 2:
			// Code 2 re-shows the login button and code 3 exits the game. Code 4 and unlisted
			// codes do nothing.
			LoginManager.GetInstance.loginButton.SetActive(true);
			break;
		case 3:
			DisplayControl.self.OnExitGame();
			break;
		case 4:
			break;
		}
	}

	public void OpenNASWall(string usn)
	{
		// Sent as a command string through the generic native call, with usn as its param.
		OpenHighbrow("openPrmoFree", usn);
	}

	public void OpenStore()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("OpenStore", string.Empty);	
	}

	[DllImport("__Internal")]
	public static extern void _OpenNASWall(string usn);

	[DllImport("__Internal")]
	public static extern void _OpenStore();
}
