using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One of the player's missions: the server gives its number, progress and state; the title, goal
/// and reward come from the mission table (csv/Mission, columns as MissionManager.en_mission).
/// </summary>
public class MissionInfo {

	public int MissionIdx = -1;
	public int CurCnt;
	/// <summary>
	/// 0 open, 1 done, 2 given up.
	/// </summary>
	public int State;
	public bool isNew;

	public string Title = string.Empty;
	public string Explain = string.Empty;
	public int TotalCnt;
	public int AchieveCnt;
	public int MoneyType;

	public void Set(int idx, int count, int state, bool bNew)
	{
		MissionIdx = idx;
		CurCnt = count;
		State = state;
		isNew = bNew;

		string[] row;
		if (Singleton<AssetManager>.GetInstance._missionDictionary.TryGetValue(idx, out row))
		{
			Title = row[(int)MissionManager.en_mission.name];
			Explain = row[(int)MissionManager.en_mission.needs];
			TotalCnt = Convert.ToInt32(row[(int)MissionManager.en_mission.needcount]);
			AchieveCnt = Convert.ToInt32(row[(int)MissionManager.en_mission.rewardcnt]);
			MoneyType = Convert.ToInt32(row[(int)MissionManager.en_mission.rewardtype]);
		}
	}

	/// <summary>
	/// Counts progress on an open mission, up to its goal; the server decides when it is done.
	/// </summary>
	public void AddCount(int cnt)
	{
		if (State != 0)
			return;

		CurCnt += cnt;
		if (TotalCnt > 0 && CurCnt > TotalCnt)
			CurCnt = TotalCnt;
	}

	public void InitCurrentCount()
	{
		if (State == 0)
			CurCnt = 0;
	}
}
