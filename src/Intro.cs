/*
 * Startup scene logic: stores a device language preference if none is saved, then loads the Login
 * scene when a network is reachable. With no network, it waits until localization has loaded, then
 * shows a notice dialog whose confirm button loads the Splash scene.
 */
using UnityEngine;
using System.Collections;
using System;

public class Intro : MonoBehaviour {

	//===========================
	// init 
	//===========================
	void Awake()
	{
		CheckLanguage();
		StartCoroutine(StartGame());
	}

	public IEnumerator StartGame(){

		//-- check connect 
		if(IsConnectInternet() == true)
		{	
			StartCoroutine(SceneControlManager.GetInstance.LoadSceneLevel(GameElements.en_scene.Login));
		}else{
			// The dialog text comes from localization, so it must finish loading first; the poll
			// checks once per frame and has no timeout.
			yield return StartCoroutine(WiatLocaliaztion());

			CustomDialog temp_dialog = DialogManager.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),Singleton<LocalizationManager>.GetInstance.GetLanguageValue("Check3GWifi"),false);
			temp_dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"),new EventDelegate(GotoSplashScend), ButtonColorType.GRAY);
		}
	}

	IEnumerator WiatLocaliaztion(){
		while(true){
			yield return null;
			if(Singleton<LocalizationManager>.GetInstance.isLocalizationLoadSuccess == true){
				break;
			}
		}
	}

	bool IsConnectInternet(){
		
		// 통신망에 연결되어있지 않음.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		return true;
	}

	void CheckLanguage(){
		// Set only once; a language other than Korean or English is stored under its system name,
		// which Control_Prologue treats as non-Korean.
		if(PlayerPrefs.GetString("DeviceLanguage").Equals(string.Empty)){
			string temp_language = Application.systemLanguage.ToString();
			if(temp_language.Equals(GameElements.en_language.Korean.ToString())){
				PlayerPrefs.SetString("DeviceLanguage",GameElements.en_language.Korean.ToString());
			}else if(temp_language.Equals(GameElements.en_language.English.ToString())){
				PlayerPrefs.SetString("DeviceLanguage",GameElements.en_language.English.ToString());
			}else{
				PlayerPrefs.SetString("DeviceLanguage",temp_language);
			}
		}
	}

	void GotoSplashScend(){
		StartCoroutine(SceneControlManager.GetInstance.LoadSceneLevel(GameElements.en_scene.Splash));
	}


}
