using UnityEngine;

/// <summary>
/// Base of the computer opponents. BattleManager holds one as _AI, starts it on each of its turns
/// and stops its coroutines when the game ends.
/// </summary>
public abstract class IArtificialIntelligence : MonoBehaviour
{
	public abstract void StartAI();
}
