using UnityEngine;

public class Record : Singleton<Record>
{
	public void OnClickRecordStartButton()
	{
	}

	public void OnClickRecordStopButton()
	{
	}
}
