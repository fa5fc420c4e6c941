using UnityEngine;
using Toast;

public class ManagerGroup : Singleton<ManagerGroup> {

	/// <summary>
	/// Kept across scene loads so analytics and frame settings are set once. vSync is turned off,
	/// since targetFrameRate is ignored while vSync is on.
	/// </summary>
	void Awake () {
		DontDestroyOnLoad (gameObject);
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 28;
	}

	void Start() {
		InitGameAnalytics ();
	}

	void InitGameAnalytics () {
        Toast.Analytics.GameAnalytics.setDebugMode (false);
		
		int result = Toast.Analytics.GameAnalytics.initializeSdk("APP_KEY_PLACEHOLDER",
			                                                 "COMPANY_ID_PLACEHOLDER",
			                                                 ConfigGame.MAJOR_VSERSION+"."+ConfigGame.MINOR_VSERSION + "."+ PlayerPrefs.GetInt("clientRevision"),
			                                                 false // false면 non-authenticated SDK 를 통해서 전송합니다. 인증된 유저인지 체크없이 앱의 실행, 종료에 대한 이벤트를 전송합니다.
			                                                 );
		
		// Tracking is started only after the SDK has initialized successfully.
		if ( result != Toast.Analytics.ResultCode.SUCCESS ) {
			return;
		}
		
		result = Toast.Analytics.GameAnalytics.traceActivation();
	}
	
	/// <summary>
	/// Pause and resume end and restart the session, so time spent in the background is not
	/// counted.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if ( pause ) {
			// pause가 발생했을때 추적 업무를 종료합니다
			Toast.Analytics.GameAnalytics.traceDeactivation();
		} 
		else {
			// 다시 sdk를 이용하기 위해서 게임이 재 실행되거나 Home으로 나가서 유지되고 있다가 다시 돌아왔을때 추적 업무를 시작합니다
			Toast.Analytics.GameAnalytics.traceActivation();
		}
	}
	
	void OnApplicationQuit() {
		Toast.Analytics.GameAnalytics.traceDeactivation();
	}
}
