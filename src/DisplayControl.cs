/*
 * Quits the application, or backs out of the battle give-up prompt, through one instance that is
 * found or created on demand.
 */
using UnityEngine;

/// <summary>
/// Exit handling: quitting the game, and taking back the give-up question in battle.
/// </summary>
public class DisplayControl : MonoBehaviour
{
	private static DisplayControl _self;

	public static DisplayControl self
	{
		get
		{
			// Finds the object named DisplayControl, or creates one kept across scene loads, and
			// adds the component if it lacks one.
			if (_self == null)
			{
				GameObject obj = GameObject.Find("DisplayControl");
				if (obj == null)
				{
					obj = new GameObject("DisplayControl");
					DontDestroyOnLoad(obj);
				}
				_self = obj.GetComponent<DisplayControl>();
				if (_self == null)
					_self = obj.AddComponent<DisplayControl>();
			}
			return _self;
		}
	}

	void Awake()
	{
		_self = this;
	}

	public void OnExitGame()
	{
		Application.Quit();
	}

	public void OnExitGame_No()
	{
		// Only practice mode restores the time scale to the battle speed.
		if (GameData.GameMode == GameElements.en_mode.practice)
			Time.timeScale = ConfigGame.battleSpeed;

		Singleton<SceneControlManager>.GetInstance.battle_status = SceneControlManager.en_battle_status.main;
	}
}
