/*
 * Holds battle dialog texts in static fields filled from LocalizationManager by SetDialogMessages.
 * The fields stay null until that method runs, and calling it again reads the current values anew.
 */
using UnityEngine;

public class DialogMessages : MonoBehaviour
{
    /// <summary>
    /// Static, so any code reads them through the class without an instance of this component.
    /// </summary>
    public static string errorMessage_cancelMove;
	public static string errorMessage_notEnoughMana;
	public static string errorMessage_alreadyFull;
	public static string errorMessage_needSelectTarget;
	public static string message_litterCard;
	public static string message_selectCard;
	public static string message_selectCard_cancel;
	public static string message_turnOver;
	public static string message_trapActive;
    public static string message_return;

    /// <summary>
    /// An instance is needed only to call this method; it writes the shared static fields.
    /// </summary>
    public void SetDialogMessages()
    {
        errorMessage_cancelMove = LocalizationManager.GetInstance.GetLanguageValue("ActCancelled");
		errorMessage_notEnoughMana = LocalizationManager.GetInstance.GetLanguageValue("NotEnoughMana2");
		errorMessage_alreadyFull = LocalizationManager.GetInstance.GetLanguageValue("FullBattleField");
		errorMessage_needSelectTarget = LocalizationManager.GetInstance.GetLanguageValue("ChooseCorrectTarget");
		message_litterCard = LocalizationManager.GetInstance.GetLanguageValue("ThrowingCard");
        message_selectCard = LocalizationManager.GetInstance.GetLanguageValue("Selectcard");
        message_selectCard_cancel = LocalizationManager.GetInstance.GetLanguageValue("TargetSelectCancelled");
		message_turnOver = LocalizationManager.GetInstance.GetLanguageValue("EndOfTurn");
		message_trapActive = LocalizationManager.GetInstance.GetLanguageValue("TrapSet");
        message_return = LocalizationManager.GetInstance.GetLanguageValue("ReturnCardToDeck");
    }
}
