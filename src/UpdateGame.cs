/*
 * Fetches the version record from ConfigGame.URL_VERSION. A failed request, an unreadable body or
 * a nonzero "rs" ends in a connection dialog whose retry button starts the whole check again. A
 * reply whose version is newer than the build's stops at a dialog whose button opens the store
 * link. Otherwise an optional banner goes to LoginManager and its token check runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Version check on the login screen: asks the version server, then goes on to the token check,
/// or asks the player to update from the store when the server's version is newer.
/// </summary>
public class UpdateGame : MonoBehaviour
{
	public UILabel _state;							// 진행상태 표시

	/// <summary>
	/// Used when the reply has no "market" key; a reply that has one replaces it, so the update
	/// button opens the last link the server sent.
	/// </summary>
	private string _marketUrl = "market://details";

	public IEnumerator InitUpdateCheck()
	{
		_state.text = string.Empty;

		WWW www = new WWW(ConfigGame.URL_VERSION);
		yield return www;

		Dictionary<string, object> info = null;
		if (www.error == null)
			info = Json.Deserialize(www.text) as Dictionary<string, object>;
		www.Dispose();

		// A network error leaves info null, so failed requests and bad replies share this one
		// dialog.
		if (info == null || !info.ContainsKey("rs") || Convert.ToInt32(info["rs"]) != 0)
		{
			CustomDialog failDialog = Singleton<DialogManager>.GetInstance.CreateDialog(
				Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
				Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ConnectionFail"), false);
			failDialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("reTry"), new EventDelegate(RetryUpdateCheck), ButtonColorType.GRAY);
			yield break;
		}

		if (info.ContainsKey("market"))
			_marketUrl = info["market"].ToString();

		// Missing keys count as 0. Against a 1.4 build, a server at 1.5 or 2.0 asks for an update,
		// while 1.3 or 1.4 goes on to login.
		int major = info.ContainsKey("major") ? Convert.ToInt32(info["major"]) : 0;
		int minor = info.ContainsKey("minor") ? Convert.ToInt32(info["minor"]) : 0;

		// 서버 버전이 높으면 업데이트 안내
		if (major > ConfigGame.MAJOR_VSERSION || (major == ConfigGame.MAJOR_VSERSION && minor > ConfigGame.MINOR_VSERSION))
		{
			CustomDialog updateDialog = Singleton<DialogManager>.GetInstance.CreateDialog(
				Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
				Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LoginError7"), false);
			updateDialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(OnClickGotoMarket), ButtonColorType.GREEN);
			yield break;
		}

		// 배너
		Dictionary<string, object> banner = info.ContainsKey("banner") ? info["banner"] as Dictionary<string, object> : null;
		// A banner needs a non-empty "img"; its "link" is optional and defaults to an empty
		// string.
		if (banner != null && banner.ContainsKey("img") && !string.IsNullOrEmpty(banner["img"].ToString()))
		{
			string link = banner.ContainsKey("link") ? banner["link"].ToString() : string.Empty;
			Singleton<LoginManager>.GetInstance.StartCoroutine(Singleton<LoginManager>.GetInstance.BannerSetting(banner["img"].ToString(), link));
		}

		Singleton<LoginManager>.GetInstance.CheckToken();
	}

	/// <summary>
	/// Each retry starts a fresh coroutine on this object, which fetches the version again.
	/// </summary>
	private void RetryUpdateCheck()
	{
		StartCoroutine(InitUpdateCheck());
	}

	public void OnClickGotoMarket()
	{
		Application.OpenURL(_marketUrl);
	}
}
