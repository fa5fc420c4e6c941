/*
 * Runs the chat bubbles between the two tamers. Tapping your tamer opens choice bubbles. Picking
 * one looks up the text, icon and voice for your character, plays them locally, sends them over
 * the network and locks further picks for a delay. Voice-triggered lines take the same path
 * through a lookup by voice name. Incoming lines are shown unless the opponent prompt was opened
 * or mute is on. Tapping the opponent offers a mute toggle that applies when that bubble is
 * tapped.
 */
using UnityEngine;

public class Talkcon : Singleton<Talkcon> {

	public TalkconUI talkconUICompo;
	public TalkconData talkconDataCompo;

	public BoxCollider _closeCollider;

	/// <summary>
	/// True from a pick until SetMyTalkconDelay runs. During that time OnclickTamer does nothing.
	/// </summary>
	private bool myTalkconDealy = false;
	/// <summary>
	/// Set by tapping the opponent. OnClickOpMainBubble reads it to decide whether a tap toggles
	/// mute, and ReceivePacket drops incoming lines while it is true.
	/// </summary>
	public bool isClickOpTamer;
	public bool isMute;

	/// <summary>
	/// Does nothing while your main bubble is still showing or the pick delay is running.
	/// </summary>
	public void OnclickTamer(){
		if(talkconUICompo._myMainBubble.gameObject.activeInHierarchy)
			return;

		if(myTalkconDealy)
			return;
		//show sub bubble
		talkconUICompo.ShowMySubBubbleAni();
		_closeCollider.enabled = true;
	}

	public void OnClickSubBubble(string _talk_text){
		//hide all sub bubble 
		talkconUICompo.HideSubBubbles();

		//get text, icon, voice from talkconData
		int talkconIndex = System.Array.IndexOf(talkconDataCompo.talkonText, _talk_text);
		// The chosen text is matched against talkonText. An unknown text stops here, with the sub
		// bubbles already hidden.
		if(talkconIndex == -1)
			return;
		string talk_text = talkconDataCompo.GetTalkText(Singleton<BattleData>.GetInstance._myCsn,talkconIndex);
    	string iconName = talkconDataCompo.GetIconName(Singleton<BattleData>.GetInstance._myCsn,talkconIndex);   
    	string voiceName = talkconDataCompo.GetVoiceName(Singleton<BattleData>.GetInstance._myCsn,talkconIndex);
		// The same index doubles as the tamer animation, so entry n of talkonText plays enum value
		// n.
		AnimationManager.en_tamerAction tamerAction = (AnimationManager.en_tamerAction)System.Enum.ToObject(typeof(AnimationManager.en_tamerAction), talkconIndex);

		//play sub bubble talkcon animation
		talkconUICompo.ShowMyMainBubbleAni(talk_text, iconName, voiceName, tamerAction);

		//send sub bubble talkcon to op tamer 
		SendTalkonPacket(talk_text, iconName, voiceName, talkconIndex);

		//dealy for next talkcon 
		myTalkconDealy = true;
		// The delay scales with battle speed. For example, at battleSpeed 0.5 the next pick
		// unlocks after 2.5 seconds.
		Invoke("SetMyTalkconDelay", 5.0f*ConfigGame.battleSpeed);
	}


	void SetMyTalkconDelay(){
		myTalkconDealy = false;
	}


	public void OnclickOpTamer(){
		isClickOpTamer = true;
		_closeCollider.enabled = true;	//close talkcon when touch the other place
		string talk_Text = string.Empty;
		string iconName = string.Empty;
		// The prompt shows the action a tap will take: unmute when muted, mute otherwise.
		if(isMute == true){
			talk_Text = LocalizationManager.GetInstance.GetLanguageValue("TalkconSpeak");
			iconName = "icon_unmute";
		}
		else{
			talk_Text = LocalizationManager.GetInstance.GetLanguageValue("TalkconMute");
			iconName = "icon_mute";
		}
		talkconUICompo.ShowOpMainBubbleAni(talk_Text, iconName, string.Empty, AnimationManager.en_tamerAction.tockon05, true);
	}

	public void OnClickOpMainBubble(){
		// Mute flips only when the bubble came from tapping the opponent, not when it came from a
		// received line.
		if(isClickOpTamer){
			isMute = !isMute;
		}
		talkconUICompo.HideOpMainTalkcon();
	}

	public void StartVoiceTalkcon(string _voiceName){
		talkconUICompo.HideSubBubbles();
		
		int talkconIndex = 0;
		// The voice name is searched in your character's list. For any other character the index
		// stays 0, so the first line's text and icon are used.
		switch(Singleton<BattleData>.GetInstance._myCsn){
		case GameElements.en_character.Ellun:
			talkconIndex = System.Array.IndexOf(talkconDataCompo.talkconVoiceCH1, _voiceName);
			break;
		case GameElements.en_character.Ruby:
			talkconIndex = System.Array.IndexOf(talkconDataCompo.talkconVoiceCH2, _voiceName);
			break;
		case GameElements.en_character.Stony:
			talkconIndex = System.Array.IndexOf(talkconDataCompo.talkconVoiceCH3, _voiceName);
			break;
		case GameElements.en_character.Kir:
			talkconIndex = System.Array.IndexOf(talkconDataCompo.talkconVoiceCH4, _voiceName);
			break;
		default: 
			break;
		}
		
		if(talkconIndex == -1)
			return;

		
		string talk_text = talkconDataCompo.GetTalkText(Singleton<BattleData>.GetInstance._myCsn,talkconIndex);
    	string iconName = talkconDataCompo.GetIconName(Singleton<BattleData>.GetInstance._myCsn,talkconIndex);
		
		//play sub bubble talkcon animation
		talkconUICompo.ShowMyMainBubbleAni(talk_text, iconName, _voiceName, AnimationManager.en_tamerAction.tockon02);
		
		//send sub bubble talkcon to op tamer 
		SendTalkonPacket(talk_text, iconName, _voiceName, talkconIndex);	
	}


	/// <summary>
	/// Sends nothing for index -1. After sending, it resets the wait-action check in the card
	/// utilities.
	/// </summary>
	void SendTalkonPacket(string talk_text, string iconName, string voiceName, int talkconIndex){
		if(talkconIndex == -1){
			return;
		}

		NetworkManager.GetInstance.SendTalkonPacket(talk_text
		                                            , iconName, voiceName, talkconIndex);

		BattleManager.GetInstance.cardUtilsCompo.ResetWaitActionCheck();
	}

	/// <summary>
	/// Unmatched indices are dropped before anything else. Nothing is shown while the opponent
	/// prompt flag or mute is set.
	/// </summary>
	public void ReceivePacket(string talk_text, string iconName, string voiceName, int talkconIndex){
		if(talkconIndex == -1)
			return;
		AnimationManager.en_tamerAction tamerAction = (AnimationManager.en_tamerAction)System.Enum.ToObject(typeof(AnimationManager.en_tamerAction), talkconIndex);
        // Voice lines past the six chat lines play tockon02, as they do on the sender's side.
        if(tamerAction > AnimationManager.en_tamerAction.tockon02)
			tamerAction = AnimationManager.en_tamerAction.tockon02;

		if(isClickOpTamer)
			return;

		if(isMute == true){
			return;
		}
		talkconUICompo.ShowOpMainBubbleAni(talk_text, iconName, voiceName, tamerAction, false);
	}

}
