/// <summary>
/// Loading dialog kinds as DialogManager.EnabledLoadingDialog numbers them.
/// </summary>
public static class PopUpsceneType
{
	public const int NonePopUp = (int)DialogManager.en_loadingType.loadingPopup;
}
