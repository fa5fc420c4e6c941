using UnityEngine;
using System.Collections;

public class AdsManager : Singleton<AdsManager> {
	
	public GameObject AdBalloon;

	public IEnumerator co_CheckChestAd;

	void Start()
	{
		if(AdBalloon != null)
		{
			AdBalloon.SetActive(false); // 아이콘 상태 기본 비활성화
			co_CheckChestAd = null;
			StartCheckChestAd(); // 광고 보상 대기 시작
		}
	}

	public void StartCheckChestAd()
	{
		if(Singleton<GameData>.GetInstance.user.tutorial >= 5)
		{
			co_CheckChestAd = CheckChestAd();
			StartCoroutine(co_CheckChestAd);
		}
	}

    //광고 보상 체크 루틴 ㅡ 광고 보상 체크까지 푸시 SEND
	IEnumerator CheckChestAd()
	{
		while(AdBalloon.activeSelf == false)
		{
			Singleton<NetworkManager>.GetInstance.SendVideoAdStatus((int)GameElements.en_video_ad_status.check);
			yield return new WaitForSeconds(5.0f); // 5초마다 광고 보상 체크
		}
	}

	public void VideoAdEnable() // 풍선 오픈!
	{
		StopCheckAd();
		AdBalloon.SetActive(true);
	}

	public void StopCheckAd() // 준비중이든 변화가 생겼든! 일단 멈출래
	{
		StopAllCoroutines();
		co_CheckChestAd = null;
	}
	
}
