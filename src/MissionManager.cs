/*
 * Keeps the client's mission list in step with the lobby server and counts mission progress
 * locally. RequestMission sends a "dml" command, and ReceiveMission turns the reply into
 * MissionInfo entries that replace MissionList, then starts resource preloading if needed and
 * creates the chat object. Battle outcomes enter through CheckBattleResultMission, which picks
 * mission indexes from the game mode, the player's character and the opponent's character and adds
 * counts through CheckBattleResultMissionIdx. Giving up a mission takes two calls:
 * TryToForgiveMission stores the index in forgiveMissionidx and sends "dma", and
 * ReceiveForgiveMission reads that field back when the reply arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class MissionManager : Singleton<MissionManager>
{
	/// <summary>
	/// Entries from the last successful reply that contained a mission array. Every lookup below
	/// scans it linearly by MissionIdx.
	/// </summary>
	public List<MissionInfo> MissionList = new List<MissionInfo>();
	/// <summary>
	/// Filled only through TryToAddCompleteList, which keeps each index at most once.
	/// </summary>
	public List<int> CompleteMissionSeqList = new List<int>();
	
	public enum en_mission
	{
		seq,	
		name,
		needs,
		needcount,
		rewardcnt,
		rewardtype
	}

	/// <summary>
	/// Mission Manager. 미션 요청을 서버에 전송
	/// </summary>
	public void RequestMission()
	{
		// The request carries only the command, with no "param" object.
		Dictionary<string, object> op_dml = new Dictionary<string, object>();
		op_dml.Add("cmd", "dml");

		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(op_dml).ToString());
	}

	/// <summary>
	/// Mission Manager. 서버로 부터 수신한 미션 데이터를 파싱한다.
	/// </summary>
	/// <param name="data">Data.</param>
	public void ReceiveMission(string data)
	{		
		// A nonzero rs skips everything below, so the list is untouched and neither preloading nor
		// the chat object is started.
		int rs = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
		if (rs == 0) // 성공
		{
			Dictionary<string, object> rootDic = Json.Deserialize(data) as Dictionary<string, object>;
			Dictionary<string, object> paramDic = rootDic["param"] as Dictionary<string, object>;
			List<object> missionList = null;					

			// When "mission" is absent, missionList stays null and MissionList keeps its old
			// entries, but the preload and chat steps still run.
			if (paramDic.ContainsKey("mission") == true)
			{
				missionList = paramDic["mission"] as List<object>;	
			}			
				
			// Entries are collected here first, so a cast or number-format exception thrown
			// mid-loop leaves MissionList as it was.
			List<MissionInfo> temp_list = new List<MissionInfo>();
			if (missionList != null)
			{
				// Each element must be a dictionary. Missing keys fall back to mNo -1, prog 0 and
				// state 0.
				foreach (Dictionary<string, object> item in missionList)
				{			
					MissionInfo temp_MissionInfo = new MissionInfo();

					int temp_mNo = -1;
					int temp_prog = 0;
					int temp_state = 0;								

					if (item.ContainsKey("mNo"))
					{
						temp_mNo = Convert.ToInt32(item["mNo"].ToString());
					}

					if (item.ContainsKey("prog"))
					{
						temp_prog = Convert.ToInt32(item["prog"].ToString());
					}

					if (item.ContainsKey("state"))
					{
						temp_state = Convert.ToInt32(item["state"].ToString());
					}

					// Example: prog -1 gives isWeekly true with progress 0, while prog 3 gives
					// isWeekly false with progress 3.
					bool isWeekly = false;

					if (temp_prog == -1) // 진행도가 -1 일 경우 얘만 주간이다.
					{
						isWeekly = true;
						temp_prog = 0;
					}

					temp_MissionInfo.Set(temp_mNo, temp_prog, temp_state, isWeekly);
					temp_list.Add(temp_MissionInfo);					
				}
				
				// The list is replaced with this reply's entries, so a second reply adds no duplicates.
				MissionList.Clear();
				for (int i = 0; i < temp_list.Count; i++)
				{
					MissionList.Add(temp_list[i]);
				}
			}				

			// The preload coroutine runs on this manager's own MonoBehaviour and is started only
			// while objects are not yet prepared.
			if (Singleton<ResourceManager>.GetInstance.isObjPrepare() == false)
			{
				StartCoroutine(Singleton<ResourceManager>.GetInstance.PrepareLoad());
			}

			Singleton<ChattingManager>.GetInstance.CreateChattingObject();
		}
	}

	
	/// <summary>
	/// Mission Manager. 들어오는 인덱스 값의 미션이 리스트에 있는지 확인하고 카운트를 추가한다.
	/// </summary>
	/// <param name="_idx">Index.</param>
	public bool CheckMissionIdx(int _idx, int _addcnt = 0)
	{
		// Only the first entry with a matching index is touched. An _addcnt of 0 or less makes
		// this a plain presence check.
		for(int i = 0; i < MissionList.Count; i++)
		{
			if(MissionList[i].MissionIdx == _idx)
			{
				if(_addcnt > 0)
				{
					MissionList[i].AddCount(_addcnt);	
				}

				return true; 				
			}			
		}

		return false;
	}

	public bool InitMissionIdx(int _idx)
	{
		// Resets the count of the first match. CheckBattleResultMission uses it to clear index 24
		// after a normal-mode loss.
		for(int i = 0; i < MissionList.Count; i++)
		{
			if(MissionList[i].MissionIdx == _idx)
			{
				MissionList[i].InitCurrentCount();
				return true; 				
			}			
		}

		return false;
	}

	/// <summary>
	/// 배틀 매니저에서 배틀이 끝나면 미션을 증감한다.
	/// 하나의 인덱스 값을 받을 시 강제로 넣어준다.
	/// </summary>
	public bool CheckBattleResultMissionIdx(int _missionidx, int addCnt = 1)
	{
		// Unlike CheckMissionIdx, this adds the count even when it is zero or negative. The
		// default adds 1.
		for(int i = 0; i < MissionList.Count; i++)
		{
			if(MissionList[i].MissionIdx == _missionidx)
			{
				MissionList[i].AddCount(addCnt);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Mission Manager. 추가처리가 필요한 index 값과 추가할 카운트를 받아서 처리
	/// </summary>
	/// <param name="_idx">_idx.</param>
	public void AddCount(int _idx, int _addcnt)
	{
		// idx = seq
		for(int i = 0; i < MissionList.Count; i++)
		{
			// The loop does not stop at the first match, so every entry sharing the index receives
			// the count. Nothing reports whether any entry matched.
			if(MissionList[i].MissionIdx == _idx)
			{
				MissionList[i].AddCount(_addcnt);
			}
		}
	}

	public MissionInfo CheckContain_IDX_Mission(int idx)
	{
		for(int i = 0; i < MissionList.Count; i++)
		{
			// Returns the first match, or null when no entry has that index.
			if(MissionList[i].MissionIdx == idx)
			{
				return MissionList[i];
			}
		}

		return null;
	}

	void SaveMissionInfo()
	{
		// The default used when the key is absent holds three ';'-separated entries, each a
		// ','-separated pair.
		string missionInfo = PlayerPrefs.GetString("AllMissionInfo", "0,-1;0,-1;0,-1");

		string[] missionDatas = missionInfo.Split(';');
		
		if (missionDatas[0] != string.Empty)
		{
			for (int i = 0; i < MissionList.Count; i++)
			{
				string[] dayInfo = missionDatas[i].Split(','); // 0 : 기본, 1 : 당일 미션 획득 가능 여부(0, 1)			
			}
		}
	}

	// 일일 미션 무료포기
	public int forgiveMissionidx;
	public void TryToForgiveMission(int idx)
	{
		// Kept for ReceiveForgiveMission, which needs it to find the mission. A second call before
		// the reply overwrites it.
		forgiveMissionidx = idx;

		Dictionary<string, object> parameter = new Dictionary<string, object>();
		parameter.Add("m_no", idx);

		Dictionary<string, object> send_dictionary = new Dictionary<string, object>();
		send_dictionary.Add("cmd", "dma");
		send_dictionary.Add("param", parameter);

		Singleton<NetworkManager>.GetInstance.compo_Lobby.Send(Json.Serialize(send_dictionary).ToString());
	}

	public void ReceiveForgiveMission(string data)
	{
		int rs = Convert.ToInt32(Singleton<JsonParser>.GetInstance.GetValueFromJson(data, "rs"));
		if (rs == 0)
		{
			// Every entry with the stored index is set to state 2, and the open mission popup is
			// reinitialized each time.
			for(int i = 0; i < MissionList.Count; i++)
			{
				if(MissionList[i].MissionIdx == forgiveMissionidx) //  무료로 포기
				{	
					if(MissionList[i] !=  null)
					{
						MissionList[i].State = 2;
						GameObject.Find("Popup_Mission(Clone)").GetComponent<Control_Popup_Mission>().InitializeUI();
					}
				}
			}

		}

		// The loading dialog is closed for any reply.
		Singleton<DialogManager>.GetInstance.DisabledLoadingDialog();
	}

	/// <summary>
	/// Tries to add complete list. 완료 리스트에 미션 인덱스 추가
	/// </summary>
	/// <param name="idx">Index.</param>
	public void TryToAddCompleteList(int idx)
	{
		bool isCondition1 = true;
		// Example: with [3, 5], idx 5 is found and nothing changes, while idx 7 gives [3, 5, 7].
		for(int i=0; i<CompleteMissionSeqList.Count; i++)
		{	
			if(CompleteMissionSeqList[i] == idx)
			{
				isCondition1 = false;
				break;
			}
		}

		if(isCondition1)
		{
			CompleteMissionSeqList.Add(idx);
		}
	}

	public void CheckBattleResultMission(bool isWin)
	{
		if(isWin == true) // 승리미션 	
		{
			// Practice and friend multiplay count only index 0, whether the battle is won or lost.
			if(GameData.GameMode == GameElements.en_mode.practice || GameData.GameMode == GameElements.en_mode.multiPlay_friend)
			{
				CheckBattleResultMissionIdx(0); // 유저연습사용
			}
			else
			{
				// Example: a Ruby win in normal mode counts 6, 8, 10 and 22, then one opponent
				// index, then 1, 24, 15 and 4.
				switch(Singleton<GameData>.GetInstance.tamerIndex)
				{
				case GameElements.en_character.Ellun:
					CheckBattleResultMissionIdx(5);
					CheckBattleResultMissionIdx(6);
					CheckBattleResultMissionIdx(7);

					// 신규 미션 (*_*)v
					CheckBattleResultMissionIdx(20);
					break;
				case GameElements.en_character.Ruby:
					CheckBattleResultMissionIdx(6);
					CheckBattleResultMissionIdx(8);
					CheckBattleResultMissionIdx(10);

					// 신규 미션 (*_*)v
					CheckBattleResultMissionIdx(22);
					break;
				case GameElements.en_character.Stony:
					CheckBattleResultMissionIdx(7);
					CheckBattleResultMissionIdx(9);
					CheckBattleResultMissionIdx(10);

					// 신규 미션 (*_*)v
					CheckBattleResultMissionIdx(23);
					break;
				case GameElements.en_character.Kir:
					CheckBattleResultMissionIdx(5);
					CheckBattleResultMissionIdx(8);
					CheckBattleResultMissionIdx(9);

					// 신규 미션 (*_*)v
					CheckBattleResultMissionIdx(21);
					break;		
		        default:
		            break;
				}
				
				// Exactly one index is added for each listed opponent character. Any other value
				// adds none.
				switch(Singleton<BattleData>.GetInstance._opCsn)
				{
				case GameElements.en_character.Ellun:
					CheckBattleResultMissionIdx(11); // 엘렁
					break;
				case GameElements.en_character.Ruby:
					CheckBattleResultMissionIdx(13);// 루비
					break;
				case GameElements.en_character.Stony:
					CheckBattleResultMissionIdx(14);// 스토니
					break;
				case GameElements.en_character.Kir:
					CheckBattleResultMissionIdx(12);
					break;
		        default:
		            break;
				}

				CheckBattleResultMissionIdx(1); // 배틀유저승리
				CheckBattleResultMissionIdx(24); // 일반배틀승리 *_*
				CheckBattleResultMissionIdx(15); // 연승배틀유저승리
				CheckBattleResultMissionIdx(4); // 황금알찾기유저
			}
		}
		else // 패배미션
		{
			if(GameData.GameMode == GameElements.en_mode.practice || GameData.GameMode == GameElements.en_mode.multiPlay_friend)
			{
				CheckBattleResultMissionIdx(0);
			}
			else
			{
				// Index 24 restarts from zero on a loss. Index 15 is incremented on both wins and
				// losses.
				InitMissionIdx(24); // 패배로 인해 일반배틀승리카운트 초기화
				CheckBattleResultMissionIdx(15); // 연승배틀유저승리
			}
		}
	}

}
