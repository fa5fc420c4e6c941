/// <summary>
/// The lists of the battle setting scroll; ItemInfo._Tab holds the number.
/// </summary>
public enum en_ItemTab
{
	None,
	SelectDeck,
	defaultDeck,
	Tamer_Skill,
}
