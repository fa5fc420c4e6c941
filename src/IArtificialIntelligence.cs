using UnityEngine;

/// <summary>
/// Base of the computer opponents. The battle finds it on the opponent's tamer, starts it at each
/// of its turns and stops its coroutines when the game ends.
/// </summary>
public abstract class IArtificialIntelligence : MonoBehaviour
{
	protected virtual void Awake()
	{
		Singleton<BattleManager>.GetInstance._AI = this;
	}

	public abstract void StartAI();
}
