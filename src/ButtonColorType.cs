/// <summary>
/// Colour of a dialog button; CustomDialog picks the button sprite from it.
/// </summary>
public enum ButtonColorType
{
	GRAY,
	RED,
	GREEN,
	BROWN,
}
