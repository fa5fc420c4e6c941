using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the 3D objects shared by the lobby, battle setting and deck scenes: one tamer model, deck
/// case and deck case effect per character, and the two backgrounds. They are loaded once and
/// parked under this object between scenes.
/// </summary>
public class ResourceManager : Singleton<ResourceManager> {

	public GameObject[] Tamer3DObj;
	public GameObject[] BaseCaseObj;
	public GameObject[] BaseCaseEffectObj;
	public GameObject BattleSetBGObj;
	public GameObject LobbyBGObj;

	// How many characters have their objects loaded; 0 until PrepareLoad finishes.
	public int _wholeIndex;

	bool _isPrepared;
	bool _isLoading;

	void Awake()
	{
		if (transform.parent == null)
			DontDestroyOnLoad(gameObject);
	}

	public bool isObjPrepare()
	{
		return _isPrepared;
	}

	public IEnumerator PrepareLoad()
	{
		if (_isPrepared || _isLoading)
			yield break;
		_isLoading = true;

		int count = System.Enum.GetValues(typeof(GameElements.en_character)).Length;
		Tamer3DObj = new GameObject[count];
		BaseCaseObj = new GameObject[count];
		BaseCaseEffectObj = new GameObject[count];

		for (int i = 0; i < count; i++)
		{
			string number = (i + 1).ToString("00");
			Tamer3DObj[i] = Park("Prefabs/Lobby/Tamer" + number + "_lobby");
			BaseCaseObj[i] = Park("Prefabs/CardDeck/BaseCase" + number);
			BaseCaseEffectObj[i] = Park("Prefabs/CardDeck/BaseCaseEffect" + number);
			yield return null;
		}
		BattleSetBGObj = Park("Prefabs/Lobby/BattleSetBG");
		LobbyBGObj = Park("Prefabs/Lobby/LobbyBG");

		_wholeIndex = count;
		_isPrepared = true;
		_isLoading = false;
	}

	GameObject Park(string path)
	{
		GameObject obj = Instantiate(Resources.Load(path)) as GameObject;
		obj.name = path.Substring(path.LastIndexOf('/') + 1);
		obj.transform.parent = transform;
		obj.SetActive(false);
		return obj;
	}
}
