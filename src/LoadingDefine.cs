/// <summary>
/// Loading dialog themes, as the DialogManager.EnabledLoadingDialog numbers they show.
/// </summary>
public class LoadingDefine
{
	public static class en_ld_theme
	{
		public const int Loagout = (int)DialogManager.en_loadingType.loadingPopup;
	}
}
