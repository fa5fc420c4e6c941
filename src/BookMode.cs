global using BookMode = DeckUIAniManager.BookMode;

/// <summary>
/// What the card book screen is doing; callers reach it as BookMode or DeckUIAniManager.BookMode.
/// </summary>
public partial class DeckUIAniManager
{
	public enum BookMode
	{
		BOOK,
		EDIT,
		EDITSET,
		DISASSEMBLE,
		MANUFACTURE,
	}
}
