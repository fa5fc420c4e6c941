using UnityEngine;
using System.Collections;

/// <summary>
/// The versus panel before a battle: shows each tamer's nickname and character in turn, then
/// hides itself when the camera animation ends.
/// </summary>
public class VSAnimation : MonoBehaviour
{
	public UILabel myNickname;
	public UILabel opNickname;
	public UISprite myCharacter;
	public UISprite opCharacter;
	public float showTime = 1.5f;

	public IEnumerator VSAnimationSequence()
	{
		gameObject.SetActive(true);
		myNickname.gameObject.SetActive(false);
		opNickname.gameObject.SetActive(false);
		myCharacter.gameObject.SetActive(false);
		opCharacter.gameObject.SetActive(false);

		ShowTamerInfo(BattleManager.en_tamer.myTamer);
		yield return new WaitForSeconds(showTime);
		ShowTamerInfo(BattleManager.en_tamer.opponentTamer);
		yield return new WaitForSeconds(showTime);
		EndCameraAni();
	}

	public void ShowTamerInfo(BattleManager.en_tamer tamer)
	{
		bool isMy = tamer == BattleManager.en_tamer.myTamer;
		Tamer tamerCompo = isMy ? Singleton<BattleManager>.GetInstance.myTamerCompo : Singleton<BattleManager>.GetInstance.opTamerCompo;
		UILabel nickname = isMy ? myNickname : opNickname;
		UISprite character = isMy ? myCharacter : opCharacter;

		// The board's nickname labels already hold the names shown in battle (the tutorial's
		// opponent included).
		nickname.text = GameObject.Find(isMy ? "MyNickname" : "OpNickname").GetComponent<UILabel>().text;
		character.spriteName = "character" + ((int)tamerCompo.csn + 1) + "_box";
		nickname.gameObject.SetActive(true);
		character.gameObject.SetActive(true);
	}

	public void EndCameraAni()
	{
		gameObject.SetActive(false);
	}
}
