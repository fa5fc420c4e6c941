/*
 * Takes the adventure info reply as JSON and passes its "param" object to the info panel, which
 * fills the level, wins and losses labels and shows itself while setting the scene's adventure
 * status to the state-info view. Closing the panel hides it and puts the status back to main. The
 * back button plays the button sound and loads the lobby scene through SceneControlManager.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Adventure scene: shows the player's adventure info (`ai`) in the info panel, and goes back to
/// the lobby.
/// </summary>
public class AdventureManager : Singleton<AdventureManager>
{
	/// <summary>
	/// The player's state panel (level, wins, losses).
	/// </summary>
	public class InfoPanel : MonoBehaviour
	{
		public UILabel _level_txt;
		public UILabel _win_txt;
		public UILabel _lose_txt;

		public void Show(Dictionary<string, object> param)
		{
			// A missing key shows "-" for the level and "0" for wins and losses, so a partial
			// reply still fills every label.
			_level_txt.text = param.ContainsKey("level") ? param["level"].ToString() : "-";
			_win_txt.text = param.ContainsKey("wins") ? param["wins"].ToString() : "0";
			_lose_txt.text = param.ContainsKey("losses") ? param["losses"].ToString() : "0";
			gameObject.SetActive(true);
			Singleton<SceneControlManager>.GetInstance.adventure_status = SceneControlManager.en_story_status.openStateInfo;
		}

		public void OnButtonDown_ClosePopup()
		{
			gameObject.SetActive(false);
			Singleton<SceneControlManager>.GetInstance.adventure_status = SceneControlManager.en_story_status.main;
		}
	}

	public InfoPanel AdventureInfoPanel;

	public void ReceiveAdventureInfo(string data)
	{
		Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;
		AdventureInfoPanel.Show(dict["param"] as Dictionary<string, object>);
	}

	public void OnButtonDown_BackToLobby()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		Singleton<SceneControlManager>.GetInstance.StartCoroutine(Singleton<SceneControlManager>.GetInstance.LoadSceneLevel(GameElements.en_scene.Lobby));
	}
}
