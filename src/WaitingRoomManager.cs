using UnityEngine;

public class WaitingRoomManager : Singleton<WaitingRoomManager>
{
	public string _selectUser;

	public void OnReceiveDual(string param)
	{
	}
}
