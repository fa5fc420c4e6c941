/*
 * Slides a popup's panels in and out and unlocks skill slots from a level value. Initialized
 * starts a coroutine that tweens the status and skills panels after half a second. Each tween's
 * finish callback is named by string, so EnterSceneAni, EnterSceneAni2 and EnterSceneAni3 run as a
 * chain that ends by hiding the loading dialog. OnButtonDown_Close shows the dialog and runs the
 * reverse chain, ClosePopupAni then ClosePopupAni2, which resumes the host scene's manager and
 * destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TamerSetSceneManager : MonoBehaviour
{
	/// <summary>
	/// Skill slot covers. Initialized deactivates the first 1+level/10 of them, so the array must
	/// hold at least that many or indexing throws.
	/// </summary>
	public GameObject[] LockObj ;
	public GameObject TamerStatusObj;
	public GameObject TamerSkillsObj;
	public GameObject BottomObj;
	
	int testcharacterLv;
	bool bClick;
	
	/// <summary>
	/// The easing shared by every tween here. It is never assigned, so it keeps the enum's default
	/// value.
	/// </summary>
	UITweener.Method method;
	
	string[] skillName = {"불꽃주먹", "불꽃주먹2", "불꽃주먹3", "불꽃주먹4", "불꽃주먹5"};
	string[] skillDescription = {"불꽃주먹 강해", "불꽃주먹 진짜 강해", "불꽃주먹완전 강해", "불꽃주먹 초 강해", "불꽃주먹 대박 쩔"};
	
	IEnumerator EnterSceneAni()
	{								
		yield return new WaitForSeconds(0.5f);
				
		// This stage stops short at -335 and 285, and EnterSceneAni2 then carries the panels on to
		// -350 and 300, so the slide runs in two steps.
		TweenPosition tweenPosition = TweenPosition.Begin(TamerStatusObj, 0.2f, new Vector3(-335, 0, 0));
		tweenPosition.method = method;
		tweenPosition.eventReceiver = gameObject;
		tweenPosition.delay = 0.01f;
		
		TweenPosition tweenPosition2 = TweenPosition.Begin(TamerSkillsObj, 0.2f, new Vector3(285, 0, 0));
		tweenPosition2.method = method;
		tweenPosition2.eventReceiver = gameObject;
		// Both tweens last 0.2s, so the chain continues from the skills panel's callback alone.
		tweenPosition2.callWhenFinished = "EnterSceneAni2";
		tweenPosition2.delay = 0.01f;
	}
	
	void EnterSceneAni2()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(TamerStatusObj, 0.1f, new Vector3(-350, 0, 0));
		tweenPosition.method = method;
		tweenPosition.eventReceiver = gameObject;
		tweenPosition.delay = 0.01f;
		
		TweenPosition tweenPosition2 = TweenPosition.Begin(TamerSkillsObj, 0.1f, new Vector3(300, 0, 0));
		tweenPosition2.method = method;
		tweenPosition2.eventReceiver = gameObject;
		tweenPosition2.delay = 0.01f;		
		
		
		TweenPosition tweenPosition3 = TweenPosition.Begin(BottomObj, 0.1f, new Vector3(0, -285, 0));
		tweenPosition3.method = method;
		tweenPosition3.eventReceiver = gameObject;
		tweenPosition3.callWhenFinished = "EnterSceneAni3";
		tweenPosition3.delay = 0.01f;
	}
	
	void EnterSceneAni3()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(BottomObj, 0.1f, new Vector3(0, -300, 0));
		tweenPosition.method = method;
		tweenPosition.eventReceiver = gameObject;
		tweenPosition.delay = 0.01f;
		
		// The dialog is hidden when the last entry tweens start, not when they finish.
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}
	
	public void Initialized(int _tamerNum)
	{		
		StartCoroutine(EnterSceneAni());
		
		bClick = false;		
		testcharacterLv = 10;
		
		SetSkillInfo();
		
		// Integer division means level 10 gives 1+1 = 2 unlocked slots, and level 9 gives 1.
		int enableLockNum = 1+testcharacterLv/10;
		
		for(int i=0; i<enableLockNum; i++)
		{
			LockObj[i].SetActive(false);
		}
	}
	
	void SetSkillInfo()
	{
	}

	public void OnButtonDown_Skill(GameObject obj)
	{
		switch(obj.name)
		{
		case "lockskill_1":
		
			break;
		case "lockskill_2":
		
			break;
		case "lockskill_3":
		
			break;
		case "lockskill_4":
		
			break;
		case "lockskill_5":
		
			break;
		}
	}
	
	public void OnButtonDown_ChangeSkill()
	{
	}

	public void OnButtonDown_ShowSkill()
	{
	}

	public void OnButtonDown_ShowSkin()
	{	
		if(bClick == true)
		
			return;	
			
		bClick = false;		
	}
	
	void isClick()
	{
		bClick = !bClick;		
	}
	
	public void OnButtonDown_Close()
	{
		Singleton<DialogManager>.GetInstance.EnabledLoadingDialog(0);
		
		// Closing first moves the panels back to the intermediate entry positions. ClosePopupAni
		// then sends them off-screen.
		TweenPosition tweenPosition = TweenPosition.Begin(TamerStatusObj, 0.2f, new Vector3(-335, 0, 0));
		tweenPosition.method = method;
		tweenPosition.eventReceiver = gameObject;
		tweenPosition.delay = 0.01f;
		
		TweenPosition tweenPosition2 = TweenPosition.Begin(TamerSkillsObj, 0.2f, new Vector3(285, 0, 0));
		tweenPosition2.method = method;
		tweenPosition2.eventReceiver = gameObject;
		tweenPosition2.delay = 0.01f;
		
		TweenPosition tweenPosition3 = TweenPosition.Begin(BottomObj, 0.2f, new Vector3(0, -285, 0));
		tweenPosition3.method = method;
		tweenPosition3.eventReceiver = gameObject;
		tweenPosition3.callWhenFinished = "ClosePopupAni";
		tweenPosition3.delay = 0.01f;
	}
		
	void ClosePopupAni()
	{
		TweenPosition tweenPosition = TweenPosition.Begin(TamerStatusObj, 0.2f, new Vector3(-900, 0, 0));
		tweenPosition.method = method;
		tweenPosition.eventReceiver = gameObject;
		tweenPosition.delay = 0.01f;
		
		TweenPosition tweenPosition2 = TweenPosition.Begin(TamerSkillsObj, 0.2f, new Vector3(1100, 0, 0));
		tweenPosition2.method = method;
		tweenPosition2.eventReceiver = gameObject;
		tweenPosition2.delay = 0.01f;
		
		TweenPosition tweenPosition3 = TweenPosition.Begin(BottomObj, 0.2f, new Vector3(0, -500, 0));
		tweenPosition3.method = method;
		tweenPosition3.eventReceiver = gameObject;
		tweenPosition3.callWhenFinished = "ClosePopupAni2";
		tweenPosition3.delay = 0.01f;
	}
	
	void ClosePopupAni2()
	{
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();		
		
		// Find detects which scene hosts the popup, so only the matching manager resumes. If both
		// objects exist, both coroutines start.
		if(GameObject.Find("SceneAniManager") != null)
		{
			Singleton<BattleSetSceneAniMnager>.GetInstance.StartCoroutine(Singleton<BattleSetSceneAniMnager>.GetInstance.SceneEnterAni());	
		}
		
		if(GameObject.Find("MainLobbyUI") != null)
		{
			Singleton<LobbySceneManager>.GetInstance.StartCoroutine(Singleton<LobbySceneManager>.GetInstance.ClosePopup());
		}
		
		// Unity's overloaded null comparison treats an already destroyed component as null, so
		// this check skips destroying it twice.
		if(this != null)
		{
			DestroyObject(this.gameObject);
		}
	}
}
