using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads the data tables from Resources/csv and the effect, model, stage and texture assets.
/// Each table's first line names its columns; the column order is the matching table enum.
/// </summary>
public class AssetManager : Singleton<AssetManager> {

	public Dictionary<int, List<string[]>> _cardDictionary;
	public Dictionary<int, string[]> _skillDictionary;
	public Dictionary<int, string[]> _skillActionDictionary;
	public Dictionary<int, string[]> _skillValueInfoDictionary;
	public Dictionary<int, string[]> _skillTargetDictionary;
	public Dictionary<int, string[]> _skillCastConditionDictionary;
	public Dictionary<int, string[]> _skillCancelConditionDictionary;
	public Dictionary<int, string[]> _skillParticleDictionary;
	public Dictionary<int, string[]> _skillEffectDictionary;
	public Dictionary<int, string[]> _evolutionDictionary;
	public Dictionary<int, string[]> _tamerSkillDictionary;
	public Dictionary<int, string[]> _tutorialDictionary;
	public Dictionary<int, string[]> _gradeDictionary;
	public Dictionary<int, string[]> _userClassDictionary;
	public Dictionary<int, string[]> _itemInfoDictionary;
	public Dictionary<int, string[]> _missionDictionary;

	// One-shot effects are removed this long after they start.
	const float ONE_SHOT_TIME = 2f;

	void Awake()
	{
		_cardDictionary = new Dictionary<int, List<string[]>>();
		foreach (string[] row in ReadTable("Card"))
		{
			int seq = Convert.ToInt32(row[(int)CardElements.en_cardTable.seq]);
			if (!_cardDictionary.ContainsKey(seq))
				_cardDictionary.Add(seq, new List<string[]>());
			_cardDictionary[seq].Add(row);
		}

		_skillDictionary				= LoadTable("Skill", false);
		_skillActionDictionary			= LoadTable("SkillAction", false);
		_skillValueInfoDictionary		= LoadTable("SkillValueInfo", false);
		_skillTargetDictionary			= LoadTable("SkillTarget", false);
		_skillCastConditionDictionary	= LoadTable("SkillCastCondition", false);
		_skillCancelConditionDictionary	= LoadTable("SkillCancelCondition", false);
		_skillParticleDictionary		= LoadTable("SkillParticle", false);
		_skillEffectDictionary			= LoadTable("SkillEffect", false);
		_evolutionDictionary			= LoadTable("Evolution", false);
		_tamerSkillDictionary			= LoadTable("TamerSkill", false);
		_tutorialDictionary				= LoadTable("Tutorial", false);
		_gradeDictionary				= LoadTable("Grade", true);
		_userClassDictionary			= LoadTable("UserClass", false);
		_itemInfoDictionary				= LoadTable("ItemInfo", false);
		_missionDictionary				= LoadTable("Mission", false);
	}

	/// <summary>
	/// Keyed by the first column, or by row number from 0 when byRowIndex is set.
	/// </summary>
	Dictionary<int, string[]> LoadTable(string name, bool byRowIndex)
	{
		Dictionary<int, string[]> table = new Dictionary<int, string[]>();
		foreach (string[] row in ReadTable(name))
		{
			table.Add(byRowIndex ? table.Count : Convert.ToInt32(row[0]), row);
		}
		return table;
	}

	List<string[]> ReadTable(string name)
	{
		List<string[]> rows = new List<string[]>();
		TextAsset asset = Resources.Load("csv/" + name) as TextAsset;
		string[] lines = asset.text.Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Length > 0)
				rows.Add(line.Split(','));
		}
		return rows;
	}

	/// <summary>
	/// Places the effect named name under parent, at pos (local under a parent unless
	/// isWorldPosition; world when there is no parent), shown or hidden by isActive. A one-shot
	/// effect removes itself after it has played.
	/// </summary>
	public GameObject LoadEffect(string name, Transform parent, Vector3 pos, bool isWorldPosition = false,
		bool isOneShot = false, bool isActive = true, GameUtiles.en_layer layer = GameUtiles.en_layer.none)
	{
		GameObject effect = Instantiate(Resources.Load("Prefabs/Effect/" + name)) as GameObject;
		effect.name = name + "(Clone)";
		effect.transform.parent = parent;
		if (parent == null || isWorldPosition)
			effect.transform.position = pos;
		else
			effect.transform.localPosition = pos;

		if (layer != GameUtiles.en_layer.none)
			GameUtiles.ChangeLayersRecursively(effect.transform, layer.ToString());

		effect.SetActive(isActive);
		if (isOneShot)
			Destroy(effect, ONE_SHOT_TIME);
		return effect;
	}

	/// <summary>
	/// Loads one model per evolution stage under parent, each named "Creature"; only the stage
	/// evolutionPhase is shown. creature3D receives the models by stage.
	/// </summary>
	public IEnumerator LoadModel(Struct_Card_Info[] information, GameObject[] creature3D, Transform parent,
		int evolutionPhase, Vector3 pos, Vector3 angle, Vector3 scale)
	{
		for (int i = 0; i < information.Length; i++)
		{
			if (information[i].creature.Trim().Equals("-1"))
				continue;

			GameObject model = PlaceModel("Prefabs/Creature/" + information[i].creature.Trim(), "Creature", parent, pos, angle, scale);
			model.SetActive(i == evolutionPhase);
			creature3D[i] = model;
			yield return null;
		}
	}

	/// <summary>
	/// Loads a tamer model under parent as "Tamer"; creature3D, when given, holds it as its only
	/// stage.
	/// </summary>
	public IEnumerator LoadTamer3DModelAsset(string name, GameObject[] creature3D, Transform parent,
		Vector3 pos, Vector3 angle, Vector3 scale)
	{
		GameObject model = PlaceModel("Prefabs/Tamer/" + name, "Tamer", parent, pos, angle, scale);
		if (creature3D != null)
			creature3D[0] = model;
		yield return null;
	}

	/// <summary>
	/// Loads a shop item model under parent, keeping its own name so callers can find it by name.
	/// </summary>
	public IEnumerator LoadShopItem3DModelAsset(int tab, string name, Transform parent,
		Vector3 pos, Vector3 angle, Vector3 scale, GameObject obj3D)
	{
		PlaceModel("Prefabs/Shop/Tab" + tab + "/" + name, name, parent, pos, angle, scale);
		yield return null;
	}

	public IEnumerator LoadBattleStage(string name, Transform parent, bool isActive)
	{
		GameObject stage = PlaceModel("Prefabs/Stage/" + name, name, parent, Vector3.zero, Vector3.zero, Vector3.one);
		stage.SetActive(isActive);
		yield return null;
	}

	GameObject PlaceModel(string path, string name, Transform parent, Vector3 pos, Vector3 angle, Vector3 scale)
	{
		GameObject model = Instantiate(Resources.Load(path)) as GameObject;
		model.name = name;
		model.transform.parent = parent;
		model.transform.localPosition = pos;
		model.transform.localEulerAngles = angle;
		model.transform.localScale = scale;
		return model;
	}

	/// <summary>
	/// The card image of stage subSeq; the texture carries the image name, which callers compare
	/// to skip reloading.
	/// </summary>
	public IEnumerator SetCardTexture(string image, int subSeq, UITexture target)
	{
		yield return StartCoroutine(SetTexture("Texture/Card/" + image.Trim(), image.Trim(), target));
	}

	public IEnumerator SetTipBGTexture(string name, UITexture target)
	{
		yield return StartCoroutine(SetTexture("Texture/Tip/" + name.Trim(), name.Trim(), target));
	}

	IEnumerator SetTexture(string path, string name, UITexture target)
	{
		Texture texture = Resources.Load(path, typeof(Texture2D)) as Texture;
		texture.name = name;
		target.mainTexture = texture;
		yield return null;
	}
}
