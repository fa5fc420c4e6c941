/*
 * Answers tutorial questions for one scene: whether a step may start, its text, voice line, arrow
 * and box placement, and its link state. Step rows are string arrays from AssetManager's
 * _tutorialDictionary, keyed by step id and read by column through en_tutorial. Cleared flags and
 * repeat counts persist in PlayerPrefs under per-step keys, which ResetTutorial deletes and
 * MakeDoneTutorial sets for one cycle's range.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;


public class TutorialUtil : MonoBehaviour 
{
	public enum en_link
	{
		none = 0,
		start = 1,
		pass = 2,
		end = 3,
	}

	public enum en_tuto_scene
	{
		none = -1,
		battle = 0,
		lobby,
		cardbook,
		shop,
		battleSet
	}

	public enum en_tutoType
	{
		MC = 0,
		BOX,
		ARROW,
	}

	/// <summary>
	/// Column positions within a row's string array, e.g. message is column 2 and link column 7.
	/// </summary>
	public enum en_tutorial
	{
		index = 0,
		type,
		message,
		boxPosition,
		arrowDirection,
		arrowXposition,
		mccomment,
		link
	}
	/// <summary>
	/// Set per component; only battle restricts steps to practice mode.
	/// </summary>
	public en_tuto_scene tuto_scene;

	/// <summary>
	/// A step is cleared when its prefixed key exists, whatever the value.
	/// </summary>
	private readonly string TUTORIAL_KEY = "tutorial_";
	/// <summary>
	/// Prefix for each step's repeat counter.
	/// </summary>
	private readonly string REPEAT_KEY = "repeat_";


	/// <summary>
	/// Checks run in order and the first failure returns false: wrong mode in battle, tutorial
	/// counter 5 or more, step already cleared, or another tutorial playing.
	/// </summary>
	public bool VaildationTutorial(int tuto_index)
	{
		// 연습전 매칭인데 배틀 만 가능
		if(tuto_scene == en_tuto_scene.battle && GameData.GameMode != GameElements.en_mode.practice)
			return false;
		// 튜토리얼은 첫 4판 만
		if(Singleton<GameData>.GetInstance.user.tutorial >= 5)
			return false;

		// 이미 완료한 튜토리얼인지 확인
		if(IsClearTutorial(tuto_index))
			return false;

		// 진행중인 튜토리얼 확인
		if(Singleton<TutorialManager>.GetInstance._isTutorialPlay)
			return false;

		// 여기까지 왔으면 튜토리얼 해도 됨
		return true;
	}

	public string GetTutoMessage(int tuto_index)
	{
		string[] tuto = Singleton<AssetManager>.GetInstance._tutorialDictionary[tuto_index];
		// Underscore becomes a line break and a vertical bar a comma: A_B|C becomes A, a new line,
		// then B,C.
		string arr = tuto[(int)en_tutorial.message].Replace("_","\n").Replace("|",",");
		
		return arr;
	}

	public void PlayMcComment(int tuto_index)
	{
		string[] tuto = Singleton<AssetManager>.GetInstance._tutorialDictionary[tuto_index];
		string name = tuto[(int)en_tutorial.mccomment].Trim();
		// A dash in the column means the step has no voice line; otherwise the name is played
		// through a coroutine started on AudioManager.
		if(name.Trim() != "-")
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClipOneShot ( name, true, true, 0.001f));
		else
			Debug.Log("MC 멘트 없음");
	}

	public Vector3 GetBoxPosition(int tuto_index)
	{
		string targetName = string.Empty;
		Vector3 local_pos = Vector3.zero;
		// Only the ids listed here have a target; each adds a world-space offset to the named
		// object's position, e.g. 104 sits 0.3 above the battle button.
		switch(tuto_index)
		{
		// 전투 시작 TUTORIAL 104
		case 104:
			targetName = "04_Battle_Button";
			local_pos = new Vector3(0f,0.3f,0f);
			break;
		// 매칭 완료 TUTORIAL 106
		case 106:
			targetName = "04_EnterBattle";
			local_pos = new Vector3(0f,0.3f,0f);
			break;

		// 이동완료 2스텝 202
		case 202:
			targetName = "Next_Button";
			local_pos = new Vector3(0.65f,1f,0f);
			break;

		// return 버튼 204
		case 204:
			targetName = "04_Title";
			local_pos = new Vector3(0f,-0.2f,0f);
			break;

		// 주사위 열기 205
		case 205:
			targetName = "08_Button_Open";
			local_pos = new Vector3(0f,-0.2f,0f);
			break;

		// 돈열기 206
		case 206:
			targetName = "08_Button_Open";
			local_pos = new Vector3(0.13f,-0.65f,0f);
			break;

		// 닫기 208
		case 208:
			targetName = "Button_Close";
			local_pos = new Vector3(0f,-0.4f,0f);
			break;

		// 카드북 버튼 302
		case 302:
			targetName = "03_CardBookButton";
			local_pos = new Vector3(0f,0.3f,0f);
			break;

		// 덱편집 버튼 305
		case 305:
			targetName = "04_Button_EditDeck";
			local_pos = new Vector3(0f,0.2f,0f);
			break;

		// 추천 버튼 307
		case 307:
			targetName = "04_Button_Recommend";
			local_pos = new Vector3(0f,0.2f,0f);
			break;

		// 카드 덱에 추가 308
		case 308:
			targetName = "UIPopup_Button(Clone)";
			local_pos = new Vector3(0f,-0.2f,0f);
			break;

		// 덱 저장 310
		case 310:
			targetName = "05_Button_Save";
			local_pos = new Vector3(0f,0.2f,0f);
			break;

		// 나감 312
		case 312:
			targetName = "02_Button_close";
			local_pos = new Vector3(0f,-0.4f,0f);
			break;

		// 상점 버튼 403
		case 403:
			targetName = "01_ShopButton";
			local_pos = new Vector3(0f,0.2f,0f);
			break;

		// 구입 버튼 선택 406
		case 406:
			targetName = "02_Item_Name";
			local_pos = new Vector3(0f,0.2f,0f);
			break;

		// 구입완료 버튼 407
		case 407:
			targetName = "03_Button_purchase";
			local_pos = new Vector3(0f,0.2f,0f);
			break;
		
		// 구입완료 나감 411
		case 411:
			targetName = "02_Button_Recieve";
			local_pos = new Vector3(0f,0.2f,0f);
			break;
		
		// 구입완료 나감 412
		case 412:
			targetName = "Button_ReturnToLobby";
			local_pos = new Vector3(0f,-0.4f,0f);
			break;

		// 미션 버튼 502
		case 502:
			targetName = "MissionButton";
			local_pos = new Vector3(0f,-0.4f,0f);
			break;
		}
		
		// GameObject.Find returns null when no active object has the name, and reading transform
		// then throws.
		return GameObject.Find(targetName).transform.position + local_pos;
	}

	public string GetArrowDirection(int tuto_index)
	{
		string[] tuto = Singleton<AssetManager>.GetInstance._tutorialDictionary[tuto_index];
		return tuto[(int)en_tutorial.arrowDirection];
	}

	public int GetArrowXPosition(int tuto_index)
	{
		string[] tuto = Singleton<AssetManager>.GetInstance._tutorialDictionary[tuto_index];
		return Convert.ToInt32(tuto[(int)en_tutorial.arrowXposition]);
	}

	public void SetBoxAnchor(int tuto_index)
	{
		UIAnchor anchor = Singleton<TutorialManager>.GetInstance.tutoUICpmpo._boxTutorial.GetComponent<UIAnchor>();
		UILabel label = Singleton<TutorialManager>.GetInstance.tutoUICpmpo._boxMessage.GetComponent<UILabel>();
		// Cases are step numbers, not table ids; an unlisted number keeps the previous side and
		// offset but still re-enables the anchor.
		switch(tuto_index)
		{
		// 전투 시작
		case 1:
			anchor.side = UIAnchor.Side.Left;
			anchor.pixelOffset = Vector2.right * 100f;
			break;

		// 매칭 시작
		case 2:
			// Pivot and label position carry over between calls, so cases 2, 16 and 18 reset to
			// center what case 15 sets to left.
			label.pivot = UIWidget.Pivot.Center;
			label.transform.localPosition = Vector3.zero;

			anchor.side = UIAnchor.Side.Center;
			anchor.pixelOffset = Vector2.zero;
			break;
		
		// return 버튼 204
		case 5:
			anchor.side = UIAnchor.Side.Top;
			anchor.pixelOffset = new Vector2(-150f, -130f);
			break;
			
		// 주사위 열기 205
		case 6:
			anchor.side = UIAnchor.Side.Top;
			anchor.pixelOffset = new Vector2(150f, -130f);
			break;
		// 돈열기
		case 7:
			anchor.side = UIAnchor.Side.Center;
			anchor.pixelOffset = new Vector2(-150f, -130f);
			break;
		// 닫기 208
		case 8:
			// Only the offset is cleared; side stays whatever the previous step set.
			anchor.pixelOffset = Vector2.zero;
			break;
			
		// 카드북 버튼 302
		case 10:
			break;

		// 덱편집 버튼 305
		case 11:
			anchor.side = UIAnchor.Side.Top;
			anchor.pixelOffset = new Vector2(0f, -160f);
			break;
			
		// 추천 버튼 307
		case 12:
			anchor.pixelOffset = Vector2.zero;
			break;

		// 카드 덱에 추가 308
		case 13:
			anchor.side = UIAnchor.Side.Center;
			anchor.pixelOffset = Vector2.zero;
			break;

		// 덱 저장 310
		case 14:
			anchor.side = UIAnchor.Side.Bottom;
			anchor.pixelOffset = new Vector2(300f, 300f);
			break;
			
		// 나감 312
		case 15:

			label.pivot = UIWidget.Pivot.Left;
			label.transform.localPosition = Vector3.zero;

			anchor.side = UIAnchor.Side.TopLeft;
			anchor.pixelOffset = new Vector2(100f, -250f);
			break;

		// 구입 버튼 선택 406
		case 16:
			label.pivot = UIWidget.Pivot.Center;
			label.transform.localPosition = Vector3.zero;

			anchor.side = UIAnchor.Side.Center;
			anchor.pixelOffset = Vector2.zero;
			break;

		// 구입완료 405
		case 18:
			label.pivot = UIWidget.Pivot.Center;
			label.transform.localPosition = Vector3.zero;

			anchor.side = UIAnchor.Side.Center;
			anchor.pixelOffset = Vector2.zero;
			break;
		}
		// Enabled on every call so the anchor recomputes the box position from the values just
		// set.
		anchor.enabled = true;
	}

	public en_link GetLinkTutorial(int tuto_index)
	{
		string[] tuto = null;
		string temp = null;
		try
		{
			// A missing id leaves tuto null, so indexing throws and the catch returns none; a row
			// without a link column does the same.
			Singleton<AssetManager>.GetInstance._tutorialDictionary.TryGetValue(tuto_index, out tuto);
			temp = tuto[(int)en_tutorial.link].Trim();			
		}
		catch
		{
			return en_link.none;
		}
		if(temp.Equals("-1"))
			return en_link.none;
		else if(temp.Equals("START"))
			return en_link.start;
		else if(temp.Equals("PASS"))
			return en_link.pass;
		else if(temp.Equals("END"))
			return en_link.end;
		else 
			return en_link.none;
	}

	public bool IsClearTutorial(int tutorial_id)
	{
		return PlayerPrefs.HasKey(TUTORIAL_KEY + tutorial_id);
	}

	public void SetClearTutorial(int tutorial_id)
	{
		PlayerPrefs.SetInt(TUTORIAL_KEY + tutorial_id, 1);
	}
	
	public void ResetTutorial()
	{
		
		int a = 0, b = 0;

		// Walks ids from 1; a missing id jumps to the next hundred's first id and clears that row.
		// With ids 1-3 and 101-102, a=4 misses, jumps to 101, then continues at 102. The loop runs
		// Count+1 times.
		for(int i = 0; i <= Singleton<AssetManager>.GetInstance._tutorialDictionary.Count; i++)
		{
			a += 1;
			string[] tuto = null;
			
			Singleton<AssetManager>.GetInstance._tutorialDictionary.TryGetValue(a, out tuto);
			if(tuto == null)
			{
				// ScenarioTutorialController.cs 에서 사이클 단계별 다음 튜토리얼 엔드포인트를 잡기 위한 코드
				b +=1;
				a = b * 100 + 1;
				string[] temp;
				Singleton<AssetManager>.GetInstance._tutorialDictionary.TryGetValue(a, out temp);
				if(temp != null)
				{
					// Keys are built from the row's first column text.
					PlayerPrefs.DeleteKey(TUTORIAL_KEY + temp[0]);
					PlayerPrefs.DeleteKey(REPEAT_KEY + temp[0]);
				}
			}
			else
			{
				PlayerPrefs.DeleteKey(TUTORIAL_KEY + tuto[0]);
				PlayerPrefs.DeleteKey(REPEAT_KEY + tuto[0]);
			}
		}
	}

	/* 리셋 사이클 3.0 추가 */
	public void MakeDoneTutorial(float _cycle)
	{
		// s and e bound one cycle's hundred: cycle 3 gives 301 up to 400, and the cast truncates,
		// so 2.5 gives the same range as 2.
		int a = 0, b = 0, s = (int)_cycle * 100 + 1, e = ((int)_cycle + 1) * 100 + 1;
		
		for(int i = 0; i <= Singleton<AssetManager>.GetInstance._tutorialDictionary.Count; i++)
		{
			a += 1;
			string[] tuto = null;
			
			Singleton<AssetManager>.GetInstance._tutorialDictionary.TryGetValue(a, out tuto);
			if(tuto == null)
			{
				b +=1;
				a = b * 100 + 1;
				string[] temp;
				Singleton<AssetManager>.GetInstance._tutorialDictionary.TryGetValue(a, out temp);
				if(temp != null)
				{
					// For cycle 2 or 2.5, rows reached by the jump to a new hundred are not
					// marked; rows reached by the normal step still are.
					if (_cycle == 2f) continue;
					else if (_cycle == 2.5f) continue;
					int key = Convert.ToInt32(temp[0]);
					if (key >= s && key < e) SetClearTutorial(key);
				}
			}
			else
			{
				int key = Convert.ToInt32(tuto[0]);
				if (key >= s && key < e) SetClearTutorial(key);
			}
		}

	}

	public en_tutoType GetutoType(int tutorial_id)
	{
		string[] tuto = Singleton<AssetManager>.GetInstance._tutorialDictionary[tutorial_id];
		// Parsing ignores case, so box gives BOX; text matching no member throws
		// ArgumentException.
		return (en_tutoType)Enum.Parse(typeof(en_tutoType),tuto[(int)en_tutorial.type], true);
	}

	public int GetBoxTutoRepeatCount(int tutorial_id)
	{
		// GetInt returns 0 for an absent key, so a step never counted starts at 0.
		return PlayerPrefs.GetInt(REPEAT_KEY + tutorial_id);
	}

	public void IncreaseBoxTutoRepeatCount(int tutorial_id)
	{
		PlayerPrefs.SetInt(REPEAT_KEY + tutorial_id, GetBoxTutoRepeatCount(tutorial_id) + 1);
	}
}
