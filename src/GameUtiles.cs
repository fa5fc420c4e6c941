using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Helpers shared by every scene, and the little state that crosses scenes: which sub-scene the
/// player came from and the friend a friend battle is with.
/// </summary>
public class GameUtiles : Singleton<GameUtiles> {

	/// <summary>
	/// Layer names of the project; none leaves an object's layer as it is.
	/// </summary>
	public enum en_layer
	{
		Default,
		UI,
		DialogLayer,
		LowDialogLayer,
		HighLightLayer,
		none,
	}

	// 기준 해상도
	public const float BaseWidth = 1280f;
	public const float BaseHeight = 720f;

	public bool bMoveFriendBattle;
	/// <summary>
	/// The friend a friend battle is with; -1 when there is none.
	/// </summary>
	public int friend_usn = -1;
	public GameElements.en_subScene beforeScene = GameElements.en_subScene.Lobby;

	void Awake()
	{
		if (transform.parent == null)
			DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Reads an enum from its member name or from its number, e.g. "2".
	/// </summary>
	public static T ParseEnum<T>(string value)
	{
		return (T)Enum.Parse(typeof(T), value.Trim());
	}

	public static void ChangeLayersRecursively(Transform trans, string layerName)
	{
		int layer = LayerMask.NameToLayer(layerName);
		if (layer < 0)
			return;

		trans.gameObject.layer = layer;
		for (int i = 0; i < trans.childCount; i++)
		{
			ChangeLayersRecursively(trans.GetChild(i), layerName);
		}
	}

	/// <summary>
	/// How much of the 1280x720 layout fits across the screen: 1 at 16:9 or wider, less on
	/// narrower screens (0.75 at 4:3).
	/// </summary>
	public float GetScreenRate()
	{
		float rate = ((float)Screen.width / (float)Screen.height) / (BaseWidth / BaseHeight);
		return Mathf.Min(rate, 1f);
	}

	/// <summary>
	/// Table texts cannot hold commas or line breaks: '|' stands for a comma and '_' for a new line.
	/// </summary>
	public string EditSpell(string spell)
	{
		if (string.IsNullOrEmpty(spell))
			return string.Empty;
		return spell.Replace("_", "\n").Replace("|", ",");
	}

	/// <summary>
	/// A nickname holds only letters (Hangul included) and digits: no spaces or symbols.
	/// </summary>
	public bool IsValidName(string name)
	{
		if (string.IsNullOrEmpty(name))
			return false;

		foreach (char c in name)
		{
			if (!char.IsLetterOrDigit(c))
				return false;
		}
		return true;
	}

	public string GetRankSpriteName(int userClass)
	{
		int cls = Mathf.Clamp(userClass, 1, Singleton<GameData>.GetInstance.Max_UserClass);
		return "icon_class" + cls;
	}

	/// <summary>
	/// Shrinks an effect made for 1280x720 by the screen rate, as the UI around it is.
	/// </summary>
	public void EffectScaler(Transform effect)
	{
		effect.localScale = effect.localScale * GetScreenRate();
	}

	/// <summary>
	/// Waits in real time, so a paused or sped-up battle (Time.timeScale) does not change it.
	/// </summary>
	public IEnumerator WaitForRealSeconds(float time)
	{
		float end = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Closes the connections, drops the managers and starts again from the first scene.
	/// </summary>
	public void RestartGame()
	{
		Time.timeScale = 1f;
		Singleton<AudioManager>.GetInstance.RemoveAllSound();

		bMoveFriendBattle = false;
		friend_usn = -1;
		beforeScene = GameElements.en_subScene.Lobby;

		GameObject managerGroup = GameObject.Find("ManagerGroup");
		if (managerGroup != null)
		{
			managerGroup.BroadcastMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
			Destroy(managerGroup);
		}

		Application.LoadLevel((int)GameElements.en_scene.Splash + GameElements.en_scene.Splash.ToString());
	}

	/// <summary>
	/// The popup for a lost battle connection; its button restarts the game.
	/// </summary>
	public void TestPop()
	{
		CustomDialog dialog = Singleton<DialogManager>.GetInstance.CreateDialog(
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("NoticeTitle"),
			Singleton<LocalizationManager>.GetInstance.GetLanguageValue("ConnectionFail"), false);
		dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnConfirm"), new EventDelegate(RestartGame), ButtonColorType.GRAY);
	}
}
