/// <summary>
/// Column indices of the evolution table, and the event kinds that can advance an evolution gauge.
/// </summary>
public class EvolutionTable
{
	public enum en_evolutionTable { seq = 0, comment = 1, caster = 2, condition = 3, count = 4 };

	public enum en_condition
	{
		none = -1,
		minionAttack = 0,
		minionExtinction = 1,
		minionsummon =2,
		minionRecovery = 3,
		endCastMagic = 4,
		endTurn =5
	}
}
