using UnityEngine;

public class GameElements {
	
	/// <summary>
	/// 우편 --- p : present
	/// </summary>
	public enum en_postType {p_gold = 1, p_cash = 2, p_amour = 3, p_Card = 4, p_playmat = 5, p_talkcon = 6, p_protector = 7, 
		/// <summary>
		/// Numeric values are the server's post item codes, so existing numbers must not change.
		/// </summary>
		p_random_Card = 8, p_random_playmat = 9, p_random_talkcon = 10, p_random_protector = 11};

	/// <summary>
	/// 상태
	/// </summary>
	public enum en_userStatus{ waiting, shopping, battle }

    /// <summary>
    /// The order is an index. It is stored as UserTamerIndex and matches txt_tamerName and the
    /// tamerN decks.
    /// </summary>
    public enum en_character { Ellun, Ruby, Stony, Kir };
    public enum en_language { Korean, English };

	/// <summary>
	/// VideoAd request state: check asks the server for the reward state.
	/// </summary>
	public enum en_video_ad_status { check = 0 }

	/// <summary>
	/// user.tutorial from TurnEnd on means the tutorial is over.
	/// </summary>
	public enum en_TutorialSubState { TurnEnd = 5 }
	
	#region status
	//게임 실행모드
	public enum en_mode
	{
		none = -1,
		story				= 0,
		practice				= 1,
		multiPlay_normal	= 2,
		multiPlay_rank		= 3,
		multiPlay_friend	= 4,
	}
	
	//Scene의 종류

	public enum en_scene
	{
		/// <summary>
		/// The numbers also prefix scene names, for example "7CardDeck", so changing one breaks the
		/// scene name checks.
		/// </summary>
		Splash		= 1,
		Intro		= 2,
		Login		= 3,
		Profile		= 4,
		Lobby		= 5,
		Battle		= 6,
		CardDeck	= 7,
		Shop		= 8,
		Adventure		= 9,	
	}

	public enum en_subScene
	{
		Lobby		= 0,
		BattleSet	= 1,
		Adventure	= 2,
		CardDeck	= 3,
		Shop		= 4,
	}
	
	public enum en_recievetype //친구 유형
	{
	    /// <summary>
	    /// Counting starts at 1, and each later member follows from its position, so inserting a
	    /// member renumbers the rest.
	    /// </summary>
	    Post = 1, My_Friend,My_GoogleFriend,My_AppleFriend, My_FaceBookFriend,
		Search_Friend, Friend_WhoWait, Friend_WhoInvite, //SearchFriend
		StoryMission,Achieve,TodayMission, Ranking_week ,Ranking_total, TamerSetting, None
	}
	#endregion
}
