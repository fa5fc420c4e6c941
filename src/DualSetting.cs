/*
 * Drives the in-battle settings panel. The music and sound toggles write to GameData and play,
 * pause or stop audio. The record button starts or stops recording and its blinking dot, and the
 * menu button slides the panel between two heights while switching the battle status. Toggle
 * states load from GameData on Awake, and each toggle saves the options after changing them.
 */
using UnityEngine;

public class DualSetting : Singleton<DualSetting>{
	
	public UIToggle toggleBGM;
	public UIToggle toggleSFX;
	public UISprite menu;

	public UILabel recordLable;
	public TweenAlpha redrodDot;
	
	/// <summary>
	/// The sign flips on every slide, so the value alternates between -170 and 170 and serves as
	/// the panel's next local y.
	/// </summary>
	private int setting_height = 170;
	//==============================
	void Awake(){
		InitToggle();
		InitPanel();
	}
	void InitToggle(){
		toggleBGM.value = GameData.GetInstance.on_off_BGM;
		toggleSFX.value = GameData.GetInstance.on_off_Snd;
	}
	void InitPanel(){
		GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
		GetComponent<UIPanel>().startingRenderQueue = 3501;
	}

	/// <summary>
	/// Branches on the recording flag in GameData. Stopping freezes the dot at full value and
	/// disables its tween. Starting also calls OnClickSetting, which moves the panel or, during the
	/// tutorial, only shows a message, and replays the dot tween from the beginning.
	/// </summary>
	public void OnClickRecord(){
		if(GameData.GetInstance.on_off_Record){
			Record.GetInstance.OnClickRecordStopButton();
			redrodDot.value = 1.0f;
			redrodDot.enabled = false;
		}
		else{
			Record.GetInstance.OnClickRecordStartButton();
			OnClickSetting();

			recordLable.text = LocalizationManager.GetInstance.GetLanguageValue("Recording");
			redrodDot.ResetToBeginning();
			redrodDot.PlayForward();
		}
	}


	public void RefreshRecordUI(bool onOff){

		// Without Kamcord enabled, the label's parent, the whole record control, is hidden and
		// nothing else changes.
		if(!Kamcord.IsEnabled()){
			recordLable.transform.parent.gameObject.SetActive(false);
			return;
		}


		if(onOff ){
			
			redrodDot.ResetToBeginning();
			redrodDot.PlayForward();
			
			recordLable.text = LocalizationManager.GetInstance.GetLanguageValue("Recording");
		}
		else{
			redrodDot.value = 1.0f;
			redrodDot.enabled = false;
			recordLable.text = LocalizationManager.GetInstance.GetLanguageValue("Record");
			
		}
	}	
	/// <summary>
	/// Turning music on resumes the existing BGM at full volume or, when none exists, starts
	/// loading the battle track and moves its object forward on z if it is already found. Turning
	/// music off only pauses. The button sound plays either way, and the options are saved.
	/// </summary>
	public void ToggleBGM(){
		GameData.GetInstance.on_off_BGM = toggleBGM.value;

		if(toggleBGM.value){
			if(AudioManager.BGMSnd != null){
				AudioManager.BGMSnd.audio.Play();
				AudioManager.BGMSnd.audio.volume = 1.0f;
			}
			else{
				StartCoroutine(AudioManager.GetInstance.SetAudioClipBGM("TCG_BATTLE_01"));
				if(GameObject.Find("TCG_BATTLE_01") != null){
					GameObject.Find("TCG_BATTLE_01").transform.position = Vector3.forward * 7f;
				}
			}
		}
		else{
			if(AudioManager.BGMSnd != null){
				AudioManager.BGMSnd.Pause();
			}
		}

		StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		GameData.GetInstance.SetOption();
	}
	public void ToggleSFX(){
		GameData.GetInstance.on_off_Snd = toggleSFX.value;

		if(!toggleSFX.value){
			// Every entry is stopped and the list cleared. While BGM is on, Pawn sounds keep playing.
			for(int i=0;i<AudioManager.SFXList.Count;i++){
				if(GameData.GetInstance.on_off_BGM){
					if(AudioManager.SFXList[i].type != AudioManager.en_SFX.Pawn){
						AudioManager.SFXList[i].Stop();
					}
				}
				else{
					AudioManager.SFXList[i].Stop();
				}

			}
			AudioManager.SFXList.Clear();
		}

		//When SFX is off, PlayAudio is not playing.
		//Thatfore the Button sound does not play, but take no effect
		StartCoroutine(AudioManager.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		GameData.GetInstance.SetOption();
	}


	public void OnClickSetting(){

		//in tutorial?
		if(GameData.GetInstance.user.tutorial == 0){
			LabelMessage.GetInstance.AddLabelMessage(LocalizationManager.GetInstance.GetLanguageValue("CantUseTutorial"));
			return;
		}


		// Stopping any running tween first keeps a quick second tap from mixing two moves. The
		// assignment inside the hash flips setting_height before use, so each call targets the
		// other height.
		iTween.Stop(gameObject);
		iTween.MoveTo(gameObject, iTween.Hash("y", setting_height *= -1, "islocal", true, "easetype", iTween.EaseType.easeInOutBack));
		
		//slide up slide down
		if(transform.position.y > 0){
			if(Singleton<SceneControlManager>.GetInstance.battle_status == SceneControlManager.en_battle_status.openMenu){
				return;
			}
			//x button. 
			menu.spriteName = "text_menu2";
			menu.transform.localPosition = Vector3.up * 12.57f;


			Singleton<SceneControlManager>.GetInstance.battle_status = SceneControlManager.en_battle_status.openMenu;
		}
		else{
			//menu button. 
			menu.spriteName = "text_menu1";
			menu.transform.localPosition = Vector3.up * 5.43f;
			Singleton<SceneControlManager>.GetInstance.battle_status = SceneControlManager.en_battle_status.main;
		}
	}

}
