using System;

/// <summary>
/// One row of the social, mail or ranking popups: a friend, a mail with its reward item, or a
/// ranked player.
/// </summary>
public class ReceiveInfo {

	/// <summary>
	/// Columns of a ranking row as the server joins them with ';'.
	/// </summary>
	public enum en_rankColumn { rank, nn, point, level, userClass, pu, usn }

	public GameElements.en_recievetype mstype = GameElements.en_recievetype.None;

	public int		_index;
	public string	_Name = string.Empty;
	public bool		bUsed;

	// 우편
	public string	_Title = string.Empty;
	public string	_Message = string.Empty;
	public string	_ItemName = string.Empty;
	public int		_Item_SeqNum;
	public int		_Count;
	public bool		_IsRead;

	// 친구, 랭킹
	public int		_F_Usn;
	public string	_Friend_Pic_ID = string.Empty;
	public int		_Level;
	public int		_Class = 1;
	public int		_User_Rank;
	public int		_User_WinCount;
	public int		_bSendGift;
	public int		_isActive;
	public int		_isFriend;
	public int		_leftTime;

	public ReceiveInfo()
	{
	}

	/// <summary>
	/// A ranking row split on ';'; columns past the row's end keep their defaults.
	/// </summary>
	public ReceiveInfo(string[] rankInfo, GameElements.en_recievetype type)
	{
		mstype = type;

		_User_Rank		= ReadInt(rankInfo, en_rankColumn.rank, _User_Rank);
		_F_Usn			= ReadInt(rankInfo, en_rankColumn.usn, _F_Usn);
		_Level			= ReadInt(rankInfo, en_rankColumn.level, _Level);
		_Class			= ReadInt(rankInfo, en_rankColumn.userClass, _Class);
		_User_WinCount	= ReadInt(rankInfo, en_rankColumn.point, _User_WinCount);

		if (rankInfo.Length > (int)en_rankColumn.nn)
			_Name = rankInfo[(int)en_rankColumn.nn].Trim();
		if (rankInfo.Length > (int)en_rankColumn.pu)
			_Friend_Pic_ID = rankInfo[(int)en_rankColumn.pu].Trim();
	}

	static int ReadInt(string[] row, en_rankColumn column, int current)
	{
		int value;
		if (row.Length > (int)column && int.TryParse(row[(int)column].Trim(), out value))
			return value;
		return current;
	}
}
