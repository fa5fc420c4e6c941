using UnityEngine;

public class DisplayControl : MonoBehaviour
{
	public static DisplayControl self;

	void Awake()
	{
		self = this;
	}

	public void OnExitGame()
	{
		Application.Quit();
	}

	public void OnExitGame_No()
	{
	}
}
