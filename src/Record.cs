using UnityEngine;

/// <summary>
/// Screen recording through Kamcord. Start and stop do nothing where recording is not enabled.
/// </summary>
public class Record : Singleton<Record>
{
	public void OnClickRecordStartButton()
	{
		if (!Kamcord.IsEnabled())
			return;
		Singleton<GameData>.GetInstance.on_off_Record = true;
	}

	public void OnClickRecordStopButton()
	{
		if (!Kamcord.IsEnabled())
			return;
		Singleton<GameData>.GetInstance.on_off_Record = false;
	}
}
