/*
 * Fills the profile popup from GameData.user each time ShowMyProfile runs, then passes the grade
 * badge and class ladder to their own components. HideMyProfile plays the button sound, returns
 * the lobby status to main and hides the popup.
 */
using UnityEngine;

/// <summary>
/// The lobby's "my profile" popup: nickname, level, rank, medals, user class, the rank-battle
/// grade badge and the class ladder.
/// </summary>
public class MyInfos : MonoBehaviour
{
	public UILabel _nickName_txt;
	public UILabel _level_txt;
	public UILabel _rank_txt;
	public UILabel _medal_txt;
	public UISprite _userClass_img;
	public GameObject _gradeBadge;				// Control_UserGradeBadge
	public GameObject _classInfoPopup;			// Control_Popup_UserClassInfo

	public void ShowMyProfile()
	{
		User user = Singleton<GameData>.GetInstance.user;

		gameObject.SetActive(true);
		_nickName_txt.text = user.nickname;
		_level_txt.text = user.level.ToString();
		// A rank of 0 is shown as "-".
		_rank_txt.text = user.rank == 0 ? "-" : user.rank.ToString();
		_medal_txt.text = user.medal.ToString();
		_userClass_img.spriteName = Singleton<GameUtiles>.GetInstance.GetRankSpriteName(user.userClass);

		Control_UserGradeBadge badge = _gradeBadge.GetComponent<Control_UserGradeBadge>();
		if (badge != null)
		{
			// The badge shows the points within the current grade.
			int point = user.gradePoint;
			// Subtracts column 1 of every lower grade row. For example, grade 2 with rows of 100
			// and 200 and gradePoint 350 leaves 50. The count check keeps a grade beyond the table
			// from indexing past it.
			for (int i = 0; i < user.grade && i < Singleton<AssetManager>.GetInstance._gradeDictionary.Count; i++)
				point -= System.Convert.ToInt32(Singleton<AssetManager>.GetInstance._gradeDictionary[i][1]);
			StartCoroutine(badge.InitializeUI(user.grade, point, false, 0.5f));
		}

		Control_Popup_UserClassInfo classInfo = _classInfoPopup.GetComponent<Control_Popup_UserClassInfo>();
		if (classInfo != null)
		{
			// The first showing runs the full Initialize coroutine; later showings only
			// re-initialize.
			if (classInfo.everLoaded)
				classInfo.ReInitialize();
			else
				StartCoroutine(classInfo.Initialize());
		}
	}

	public void HideMyProfile()
	{
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Button", 0.001f, 1f));
		Singleton<SceneControlManager>.GetInstance.lobbyStatus = SceneControlManager.en_Lobby_status.main;
		gameObject.SetActive(false);
	}
}
