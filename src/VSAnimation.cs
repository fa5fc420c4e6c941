using UnityEngine;
using System.Collections;

/// <summary>
/// The versus panel shown before a battle.
/// </summary>
public class VSAnimation : MonoBehaviour
{
	public IEnumerator VSAnimationSequence()
	{
		yield return null;
	}

	public void ShowTamerInfo(BattleManager.en_tamer tamer)
	{
	}

	public void EndCameraAni()
	{
	}
}
