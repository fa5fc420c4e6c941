/*
 * Plays the prologue: captions and three story pages fade, pan and scale in a timed chain of
 * chapter coroutines, each starting the next. SetUI picks the voice language and panel depth, then
 * either closes at once when already played or starts PrepareNextChapter and the first chapter.
 * PrepareNextChapter advances the shared chapter counter and swaps captions and pages, and
 * CheckPrologueSnd plays the voice clip for that counter. OnButtonDown_Close, from the skip button
 * or an Invoke at the end, slides the black bars away and then RemoveBlackLine stops sounds and
 * either starts the login sequence (intro) or destroys the object. bSkip, set by RemoveBlackLine,
 * makes later chapter, prepare and sound coroutines quit at their start.
 */
using UnityEngine;
using System.Collections;
using System;

public class Control_Prologue : MonoBehaviour {

	//-----------------------  Datas ------------------------------
	
	// Editor location
	public GameObject top_BlackLine;
	public GameObject bottom_BlackLine;
	public UITexture storyPage;
	public UITexture storyPage2;
	public UITexture storyPage3;
	public UILabel bottom_Comment;
	public UILabel center_Comment;

	/// <summary>
	/// True when shown from the intro flow: chooses login at the end and leaves the paused lobby
	/// BGM alone.
	/// </summary>
	bool bIntro;
	bool bSkip;
	/// <summary>
	/// Lets OnButtonDown_Close run only once, whether from the button or the final Invoke.
	/// </summary>
	bool bclick;
    /// <summary>
    /// Stays false (its default) when the stored language is neither Korean nor English, so only
    /// Korean plays voice clips.
    /// </summary>
    bool blanguage_kor;
	/// <summary>
	/// Starts at -1 so the first PrepareNextChapter makes it 0.
	/// </summary>
	int chapter;
	
	// story timer
	float storyTime_1 = 8.0f;
	/// <summary>
	/// Durations of the page pan and scale tweens for the three pages; commonCommentTime is how
	/// long the centre caption stays up.
	/// </summary>
	float storyTime_2 = 8.0f;
	float storyTime_3 = 8.0f;
	float commonCommentTime = 5.0f;

	/// <summary>
	/// Reassigned for every voice clip, so RemoveBlackLine can stop only the last one.
	/// </summary>
	Sound prologueSnd;
	Sound prologueSnd_bgm;

	//  -------------------  unity message ---------------------

	void Awake(){
		bIntro = false;
		bSkip = false;
		bclick = false;
		// Pages start hidden and transparent; PrepareNextChapter activates them and the chapters
		// fade them in.
		storyPage.gameObject.SetActive(false);
		storyPage2.gameObject.SetActive(false);
		storyPage3.gameObject.SetActive(false);
		storyPage.alpha =0;
		storyPage2.alpha =0;
		storyPage3.alpha =0;
		chapter = -1;
		bottom_Comment.alpha = 0;
		center_Comment.alpha = 0;
	}
	// set start pos and scale
	public void SetUI(bool bplayed,bool _bIntro){
        // A missing key reads as Korean.
        if (PlayerPrefs.GetString("DeviceLanguage", "Korean").Trim() == "English")
        {
            blanguage_kor = false;
        }
        else if (PlayerPrefs.GetString("DeviceLanguage", "Korean").Trim() == "Korean")
            blanguage_kor = true;

		bIntro = _bIntro;

		// ------
		if(!bIntro && AudioManager.BGMSnd != null)
			AudioManager.BGMSnd.Pause();

		// The scene name is the Intro enum's number followed by its name; outside that scene the
		// panel gets depth 100 so it draws above the other panels.
		if(!Application.loadedLevelName.Equals((int)GameElements.en_scene.Intro + GameElements.en_scene.Intro.ToString()))
			gameObject.GetComponent<UIPanel>().depth = 100;
		else
			gameObject.GetComponent<UIPanel>().depth = 1;
		// --------

		if(bplayed){
			this.transform.parent = null;
			storyPage3.gameObject.SetActive(true);
			OnButtonDown_Close();
		}
		else{
			if(bIntro)
				PlayerPrefs.SetString("PlayPrologue","TRUE");
			// PrepareNextChapter waits a frame and sets chapter to 0 with the first caption, which
			// Story_chapter_1 fades in.
			StartCoroutine(PrepareNextChapter());
			StartCoroutine(Story_chapter_1());
		}
	}

	IEnumerator Story_chapter_1(){

		TweenAlpha tAlpha = TweenAlpha.Begin(center_Comment.gameObject,0.1f,1);
		tAlpha.method = UITweener.Method.Linear;
		tAlpha.eventReceiver = base.gameObject;

        // The sound routine waits 0.2 s, after the prepare frame, so it reads chapter 0 and plays
        // part1.
        StartCoroutine(CheckPrologueSnd());
        yield return new WaitForSeconds(0.05f);
        if (Singleton<GameData>.GetInstance.on_off_BGM || Singleton<GameData>.GetInstance.on_off_Snd)
        {
            if (blanguage_kor)
            {
                // 프롤로그 배경사운드
                prologueSnd_bgm = Singleton<AudioManager>.GetInstance.GetAudioClip("Sound/PrologueBG", false, true, SoundType.SFX);
                prologueSnd_bgm.audio.volume = 0.3f;
                prologueSnd_bgm.Play();
            }
        }

		// Centre caption stays 5 s, fades over 0.5 s after a 0.1 s delay, then a 1 s pause before
		// the next chapter.
		yield return new WaitForSeconds(commonCommentTime);

		TweenAlpha tAlpha2 = TweenAlpha.Begin(center_Comment.gameObject,0.5f,0);
		tAlpha2.method = UITweener.Method.Linear;
		tAlpha2.eventReceiver = base.gameObject;
		tAlpha2.delay = 0.1f;

		yield return new WaitForSeconds(1);

		// Every chapter ends by starting the next prepare and chapter together.
		StartCoroutine(PrepareNextChapter());
		StartCoroutine(Story_chapter_2());
	}
	
	IEnumerator Story_chapter_2(){
		if(bSkip)
			yield break;

		TweenAlpha tAlpha = TweenAlpha.Begin(center_Comment.gameObject,0.5f,1);
		tAlpha.method = UITweener.Method.Linear;
		tAlpha.eventReceiver = base.gameObject;
		tAlpha.delay = 0.1f;

        // Chapter is 1 by now, so this plays part2; chapter 3 plays part3 the same way.
        StartCoroutine(CheckPrologueSnd());
		yield return new WaitForSeconds(commonCommentTime);

		TweenAlpha tAlpha2 = TweenAlpha.Begin(center_Comment.gameObject,0.5f,0);
		tAlpha2.method = UITweener.Method.Linear;
		tAlpha2.eventReceiver = base.gameObject;
		tAlpha2.delay = 0.1f;
		
		yield return new WaitForSeconds(1);

		StartCoroutine(PrepareNextChapter());
		StartCoroutine(Story_chapter_3());
	}
	
	IEnumerator Story_chapter_3(){
		if(bSkip)
			yield break;

		TweenAlpha tAlpha_bottom = TweenAlpha.Begin(bottom_Comment.gameObject,0.5f,1);
		tAlpha_bottom.method = UITweener.Method.Linear;
		tAlpha_bottom.eventReceiver = base.gameObject;
		tAlpha_bottom.delay = 0.1f;

        StartCoroutine(CheckPrologueSnd());
		
		// storyPage was activated by case 2 of PrepareNextChapter and fades in over 1 s.
		TweenAlpha tAlpha_fadeIn = TweenAlpha.Begin(storyPage.gameObject,1,1);
		tAlpha_fadeIn.method = UITweener.Method.Linear;
		tAlpha_fadeIn.eventReceiver = base.gameObject;


		yield return new WaitForSeconds(1.4f);

		// The page scales to one and pans to (0,30) over 8 s; the 9 s wait covers the tween plus
		// its delay.
		TweenScale tScale = TweenScale.Begin(storyPage.gameObject, storyTime_1 , Vector3.one);
		tScale.method = UITweener.Method.Linear;
		tScale.eventReceiver = base.gameObject;
		tScale.delay =0.1f;
		
		TweenPosition tPosit = TweenPosition.Begin(storyPage.gameObject, storyTime_1, new Vector3(0,30,0));
		tPosit.method = UITweener.Method.Linear;
		tPosit.eventReceiver = base.gameObject;
		tPosit.delay =0.1f;

		yield return new WaitForSeconds(storyTime_1 + 1.0f);

		TweenAlpha tAlpha_fadeOut = TweenAlpha.Begin(storyPage.gameObject,1,0);
		tAlpha_fadeOut.method = UITweener.Method.Linear;
		tAlpha_fadeOut.eventReceiver = base.gameObject;

		yield return new WaitForSeconds(1.4f);

		StartCoroutine(PrepareNextChapter());
        // Started right after the prepare that makes chapter 3, so part4 plays.
        StartCoroutine(CheckPrologueSnd());
		StartCoroutine(Story_chapter_4());
	}
	
	IEnumerator Story_chapter_4(){
		if(bSkip)
			yield break;
		
		TweenAlpha tAlpha_fadeIn = TweenAlpha.Begin(storyPage2.gameObject,1,1);
		tAlpha_fadeIn.method = UITweener.Method.Linear;
		tAlpha_fadeIn.eventReceiver = base.gameObject;
		
		yield return new WaitForSeconds(2);

		// The pan runs twice storyTime_2, 16 s by default, so it spans both halves of the bottom
		// caption.
		TweenPosition tPosit = TweenPosition.Begin(storyPage2.gameObject, storyTime_2 * 2.0f, new Vector3(0,980,0));
		tPosit.method = UITweener.Method.Linear;
		tPosit.eventReceiver = base.gameObject;

		yield return new WaitForSeconds(storyTime_2);

        // Chapter becomes 4, switching the bottom caption to its second part, and the sound below
        // plays part5.
        StartCoroutine(PrepareNextChapter());
		// The caption is already visible; this keeps it at full alpha across the text swap.
		TweenAlpha tAlpha_bottom_change = TweenAlpha.Begin(bottom_Comment.gameObject,0.5f,1);
		tAlpha_bottom_change.method = UITweener.Method.Linear;
		tAlpha_bottom_change.eventReceiver = base.gameObject;
		tAlpha_bottom_change.delay = 0.1f;
		
        StartCoroutine(CheckPrologueSnd());
		yield return new WaitForSeconds(storyTime_2);
		
		TweenAlpha tAlpha_bottom = TweenAlpha.Begin(bottom_Comment.gameObject,0.5f,0);
		tAlpha_bottom.method = UITweener.Method.Linear;
		tAlpha_bottom.eventReceiver = base.gameObject;
		tAlpha_bottom.delay =0.1f;
		
		TweenAlpha tAlpha_fadeOut = TweenAlpha.Begin(storyPage2.gameObject,1,0);
		tAlpha_fadeOut.method = UITweener.Method.Linear;
		tAlpha_fadeOut.eventReceiver = base.gameObject;

		yield return new WaitForSeconds(1.4f);
        // Chapter becomes 5: page 3 is activated and the centre caption set, and part6 plays.
        StartCoroutine(PrepareNextChapter());

		TweenAlpha tAlpha_center = TweenAlpha.Begin(center_Comment.gameObject,0.5f,1);
		tAlpha_center.method = UITweener.Method.Linear;
		tAlpha_center.eventReceiver = base.gameObject;
		tAlpha_center.delay = 0.1f;

        StartCoroutine(CheckPrologueSnd());
		StartCoroutine(Story_chapter_5());
	}
	IEnumerator Story_chapter_5(){
		if(bSkip)
			yield break;

		yield return new WaitForSeconds(commonCommentTime);

		TweenAlpha tAlpha_center = TweenAlpha.Begin(center_Comment.gameObject,0.5f,0);
		tAlpha_center.method = UITweener.Method.Linear;
		tAlpha_center.eventReceiver = base.gameObject;
		tAlpha_center.delay = 0.1f;
		
		yield return new WaitForSeconds(2);

		// Chapter becomes 6 with the last bottom caption, and part7 plays.
		StartCoroutine(PrepareNextChapter());

		TweenAlpha tAlpha_bottom = TweenAlpha.Begin(bottom_Comment.gameObject,0.5f,1);
		tAlpha_bottom.method = UITweener.Method.Linear;
		tAlpha_bottom.eventReceiver = base.gameObject;
		tAlpha_bottom.delay = 0.1f;

        StartCoroutine(CheckPrologueSnd());

		TweenAlpha tAlpha_fadeIn = TweenAlpha.Begin(storyPage3.gameObject,1,1);
		tAlpha_fadeIn.method = UITweener.Method.Linear;
		tAlpha_fadeIn.eventReceiver = base.gameObject;


		yield return new WaitForSeconds(2);

		// Page 3 pans to the origin and scales to one over 8 s, and the close is scheduled 1 s
		// after that.
		TweenPosition tPosit = TweenPosition.Begin(storyPage3.gameObject, storyTime_3 ,Vector3.zero);
		tPosit.method = UITweener.Method.Linear;
		tPosit.eventReceiver = base.gameObject;

		TweenScale tScale = TweenScale.Begin(storyPage3.gameObject,storyTime_3,Vector3.one);
		tScale.method = UITweener.Method.Linear;
		tScale.eventReceiver = base.gameObject;

		Invoke("OnButtonDown_Close",storyTime_3+1);
	}
	IEnumerator PrepareNextChapter(){
		if(bSkip)
			yield break;

		// The one-frame wait lets the caller's coroutines start before the counter moves.
		yield return null;
		chapter ++;
		// Cases 2, 3 and 5 also swap which story page is active; values above 6 change nothing.
		switch(chapter){
		case 0:
			center_Comment.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("prologue1");
			break;
		case 1:
			center_Comment.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("prologue2");
			break;
		case 2:
			// first story page
			storyPage.gameObject.SetActive(true);
			bottom_Comment.gameObject.SetActive(true);
			bottom_Comment.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("prologue3");
			break;
		case 3:
			// second story page
			storyPage.gameObject.SetActive(false);
			storyPage2.gameObject.SetActive(true);
			bottom_Comment.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("prologue4");
			break;
		case 4:
			// second story page
			bottom_Comment.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("prologue4_2");
			break;
		case 5:
			// third story page
			storyPage2.gameObject.SetActive(false);
			storyPage3.gameObject.SetActive(true);
			center_Comment.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("prologue5");
			break;
		case 6:
			bottom_Comment.text = Singleton<LocalizationManager>.GetInstance.GetLanguageValue("prologue6");
			break;
		}
	}

    IEnumerator CheckPrologueSnd()
    {
		if(bSkip)
			yield break;

		yield return new WaitForSeconds(0.2f);

        if(Singleton<GameData>.GetInstance.on_off_BGM || Singleton<GameData>.GetInstance.on_off_Snd)
        {
			if (blanguage_kor)
			{
				// The clip path is chapter + 1, so chapters 0 to 6 play part1 to part7.
				prologueSnd = Singleton<AudioManager>.GetInstance.GetAudioClip("Sound/prologue_part" + (chapter + 1), false, true, SoundType.SFX);
				prologueSnd.Play();
			}
        }
    }

	public void OnButtonDown_Close(){
		if(bclick)return;
		bclick = true;

		StopCoroutine("Story_chapter_1");
		StopCoroutine("Story_chapter_2");
		StopCoroutine("Story_chapter_3");
		StopCoroutine("Story_chapter_4");
		StopCoroutine("Story_chapter_5");
        StopCoroutine("CheckPrologueSnd");
		StopCoroutine("PrepareNextChapter");

		TweenAlpha tAlpha_bottom = TweenAlpha.Begin(bottom_Comment.gameObject,0.2f,0);
		tAlpha_bottom.method = UITweener.Method.Linear;
		tAlpha_bottom.eventReceiver = base.gameObject;

		TweenAlpha tAlpha_center = TweenAlpha.Begin(center_Comment.gameObject,0.2f,0);
		tAlpha_center.method = UITweener.Method.Linear;
		tAlpha_center.eventReceiver = base.gameObject;

		// Black bars slide off to y 400 and -430 over 0.5 s; when the bottom one finishes,
		// RemoveBlackLine is called by name.
		TweenPosition tPosit2 = TweenPosition.Begin(top_BlackLine, 0.5f, new Vector3(0, 400, 0));
		tPosit2.method = UITweener.Method.Linear;
		tPosit2.eventReceiver = base.gameObject;
		
		TweenPosition tPosit3 = TweenPosition.Begin(bottom_BlackLine, 0.5f, new Vector3(0, -430, 0));
		tPosit3.method = UITweener.Method.Linear;
		tPosit3.eventReceiver = base.gameObject;
		tPosit3.callWhenFinished="RemoveBlackLine";
	}

	public void RemoveBlackLine(){

		// stop story skip
		if(bSkip)
			return;
		bSkip = true;
		
		// stop snd
		if(prologueSnd != null){
			prologueSnd.Stop ();
			prologueSnd.Remove();
		}
        if (prologueSnd_bgm != null)
        {
            prologueSnd_bgm.Stop();
            prologueSnd_bgm.Remove();
        }

		// play snd
		if(Singleton<GameData>.GetInstance.on_off_BGM && bIntro){
			Singleton<AudioManager>.GetInstance.GetAudioClip("Sound/TCG_INT_Cut",true,false,SoundType.BGM).Play();
		}

		bottom_Comment.gameObject.SetActive(false);
		center_Comment.gameObject.SetActive(false);

		// check intro
		if(bIntro){
			this.transform.parent = null;
			storyPage.gameObject.SetActive(false);
			storyPage2.gameObject.SetActive(false);
			storyPage3.gameObject.SetActive(true);
		
			// -------
			if(storyPage3.GetComponent<TweenScale>() != null && storyPage3 != null){
				storyPage3.GetComponent<TweenScale>().enabled = false;
			}
			if(storyPage3.GetComponent<TweenPosition>() != null && storyPage3 != null){
				storyPage3.GetComponent<TweenPosition>().enabled = false;
			}
			
			TweenAlpha tAlpha_fadeIn = TweenAlpha.Begin(storyPage3.gameObject,1,1);
			tAlpha_fadeIn.method = UITweener.Method.Linear;
			tAlpha_fadeIn.eventReceiver = base.gameObject;

			storyPage3.transform.localPosition = Vector3.zero;
			storyPage3.transform.localScale = Vector3.one;
			// --------
			
			this.transform.parent = null;
			// The login sequence starts 1.2 s later, after the fade-in.
			Invoke("ShowLoginBG",1.2f);
		}
		else{
			// Outside the intro, the lobby is told to reopen settings and the object is destroyed
			// after 0.5 s.
			SceneControlManager.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.opensetting;
			Invoke("RemoveObj",0.5f);
		}
	}

	void ShowLoginBG(){
		StartCoroutine(Singleton<LoginManager>.GetInstance.LoginSequence());
	}

	/// <summary>
	/// Fades the whole object to transparent over aniTime, then OnRemoveObj runs at the same time.
	/// </summary>
	public void RemoveAni(float aniTime){
		TweenAlpha tAlpha_center = TweenAlpha.Begin(this.gameObject, aniTime, 0);
		tAlpha_center.eventReceiver = base.gameObject; 
		tAlpha_center.method = UITweener.Method.Linear;
		Invoke("OnRemoveObj",aniTime);
	}

	public void OnRemoveObj(){
		// Triggers DragonillustAni on the login manager before destroying this object.
		Singleton<LoginManager>.GetInstance.DragonillustAni();
		RemoveObj();
	}

	public void RemoveObj(){
		// Resumes the lobby BGM paused by SetUI when not in the intro.
		if(bIntro==false && AudioManager.BGMSnd != null)
			AudioManager.BGMSnd.Play();

		if(this.gameObject != null){
			DestroyObject(this.gameObject);
		}
	}
}
