/*
 * Tracks one side's battle tamer: its health, its per-turn mana and the NGUI widgets that show
 * them. initTamerInfo must run after Awake has looked up the shared gauge and mana objects,
 * because it reads the own HP gauge width to derive the per-point offset that RefreshStatsUI uses.
 * Mana lives in two fields: _tamer_Mana is the turn's pool, and _thisTurn_Mana is the remaining
 * amount kept as a string that callers and UI code parse back to int. While _firstPlay and
 * _useAdvMana are both false, a bonus point is added in AddMana, spent in UseThisTurnMana and
 * drawn as a distinct first icon.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Tamer : Card
{
	public UISprite _tamerFace;
	public UILabel _tamerNickname;
	public BattleManager.en_tamer _sequence;
	public GameElements.en_character csn;
	public int _MagicPower;
	public string tamer_name;
	/// <summary>
	/// Mana granted for the whole turn; ResetMana copies it into _thisTurn_Mana.
	/// </summary>
	int _tamer_Mana;
	/// <summary>
	/// Every reader passes this to int.Parse, so it must always hold a plain integer.
	/// </summary>
	public string _thisTurn_Mana;
	public int _rawHealthPoint;
	public bool _firstPlay;
	/// <summary>
	/// Set once the bonus point has been spent. While it is false and _firstPlay is false, the
	/// first icon uses the bonus sprite and ResetMana takes the point back.
	/// </summary>
	bool _useAdvMana;
	/// <summary>
	/// These flags keep the low-health effect and sound to one play per drop below a third of max
	/// HP, tracked separately for each side.
	/// </summary>
	bool isPlayedWarning_my;
	bool isPlayedWarning_op;

	GameObject _myHpGage;
	GameObject _opHpGage;
	GameObject _myMana;
	GameObject _opMana;

	float _hpOffset;
	float _hpGagePosition;
	float _hpGagewidth;

	public Transform tamerModel;
	public CardElements.en_attribute tamer_attribute;
	public TamerSkill tamerSkill;

	public void Awake ()
	{
		base.Awake ();
		_MagicPower = 0;
		// GameObject.Find returns null when no active object has the name, so these objects must
		// exist in the scene when Awake runs.
		_myHpGage = GameObject.Find ("MyHpGage");
		_opHpGage = GameObject.Find ("OpHpGage");
		_myMana = GameObject.Find ("MyMana");
		_opMana = GameObject.Find ("OpMana");
	}

	public void initTamerInfo (BattleManager.en_tamer seq, GameElements.en_character csn, string name, int cost, int hp)
	{
		owner = seq;
		_sequence = seq;
		creature3D = new GameObject[1];
		this.csn = csn;
		tamer_name = name;
		_tamer_Mana = cost;
		_thisTurn_Mana = cost.ToString ();
		_rawHealthPoint = hp;
		currentHealthPoint = hp;
		tamerSkill = transform.gameObject.AddComponent<TamerSkill> ();
		// The skill row is looked up by the character enum's integer value and needs seven fields
		// in order: an int, an attribute name, a grade name, a text field and three ints.
		// Convert.ToInt32 throws on non-numeric text.
		string[] tamer_skillInfo = Singleton<AssetManager>.GetInstance._tamerSkillDictionary [(int)csn];
		Struct_Tamer_SkillInformation initStruct = new Struct_Tamer_SkillInformation (Convert.ToInt32 (tamer_skillInfo [0]), 
			GameUtiles.ParseEnum<CardElements.en_attribute> (tamer_skillInfo [1]), 
			GameUtiles.ParseEnum<CardElements.en_grade> (tamer_skillInfo [2]), 
			tamer_skillInfo [3], 
			Convert.ToInt32 (tamer_skillInfo [4]), 
			Convert.ToInt32 (tamer_skillInfo [5]), 
			Convert.ToInt32 (tamer_skillInfo [6]));
		tamerSkill.InitData (initStruct);

		// Gauge units per HP point, taken from the own gauge width even for the opponent tamer.
		// For example, width 300 and 30 HP give 10.
		_hpOffset = (float)_myHpGage.GetComponent<UISprite> ().width / (float)_rawHealthPoint;
	}

	void Start ()
	{
		// Records the gauge's resting x and width as the full-health reference that RefreshStatsUI
		// slides from.
		_hpGagePosition = _myHpGage.transform.localPosition.x;
		_hpGagewidth = _myHpGage.GetComponent<UISprite> ().width;
	}

	public void RefreshMana (BattleManager.en_tamer tamer)
	{
		// Reads the remaining mana from the BattleManager's component for the given side, not from
		// this instance's fields.
		if (tamer == BattleManager.en_tamer.myTamer) {
			ManaUIUpdate (_myMana.transform, int.Parse (Singleton<BattleManager>.GetInstance.myTamerCompo._thisTurn_Mana));
		} else if (tamer == BattleManager.en_tamer.opponentTamer) {
			ManaUIUpdate (_opMana.transform, int.Parse (Singleton<BattleManager>.GetInstance.opTamerCompo._thisTurn_Mana));
		}
		Singleton<BattleManager>.GetInstance.drawHighlight.HandZoneHighLight ();
	}

	public void ResetMana ()
	{
		// Takes back the bonus point when the side is neither first player nor has spent it, then
		// refills the remaining mana from the pool.
		if (!_firstPlay && !_useAdvMana)
			_tamer_Mana--;
		_thisTurn_Mana = _tamer_Mana.ToString ();
	}

	public void AddMana ()
	{
		// Normal growth is capped at ConfigGame.LIMITMANA, but the bonus increment below is not,
		// so the pool can reach LIMITMANA + 1. For example, with pool 3, not first play and the
		// bonus unspent, the pool goes 3 → 4 → 5.
		if (_tamer_Mana < ConfigGame.LIMITMANA) {
			_tamer_Mana++;
			_thisTurn_Mana = _tamer_Mana.ToString ();
		}
		if (!_firstPlay && !_useAdvMana) {
			_tamer_Mana++;
			_thisTurn_Mana = _tamer_Mana.ToString ();
		}
		// Every icon on both sides is greyed before the turn player's icons are animated back in.
		for (int i=0; i<_myMana.transform.childCount; i++) {
			_myMana.transform.GetChild (i).GetComponent<UISprite> ().spriteName = "icon_mana3";
			_myMana.transform.GetChild (i).FindChild ("Label").GetComponent<UILabel> ().color = new Color (0.5f, 0.5f, 0.5f);
		}
		for (int i=0; i<_opMana.transform.childCount; i++) {
			_opMana.transform.GetChild (i).GetComponent<UISprite> ().spriteName = "icon_mana3";
			_opMana.transform.GetChild (i).FindChild ("Label").GetComponent<UILabel> ().color = new Color (0.5f, 0.5f, 0.5f);
		}
		if (Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer) {
			StartCoroutine (ManaIconScaleEffect (_myMana.transform, int.Parse (Singleton<BattleManager>.GetInstance.myTamerCompo._thisTurn_Mana)));
		} else if (Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.opponentTamer) {
			StartCoroutine (ManaIconScaleEffect (_opMana.transform, int.Parse (Singleton<BattleManager>.GetInstance.opTamerCompo._thisTurn_Mana)));
		}
	}
	
	public void UseThisTurnMana (int mana)
	{
		// The cost is subtracted with no lower bound, so a cost above the remaining mana leaves a
		// negative number in the string.
		_thisTurn_Mana = (int.Parse (_thisTurn_Mana) - mana).ToString ();
		
		// Emptying the remaining mana consumes the bonus: the flag is set and the pool drops by
		// one, so later resets no longer include it.
		if (!_firstPlay && !_useAdvMana && int.Parse (_thisTurn_Mana) == 0) {
			_useAdvMana = true;
			_tamer_Mana--;
		}
		// Unlike RefreshMana, this sends any turn player other than myTamer to the opponent's
		// icons.
		if (Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer) {
			ManaUIUpdate (_myMana.transform, int.Parse (Singleton<BattleManager>.GetInstance.myTamerCompo._thisTurn_Mana));
		} else {
			ManaUIUpdate (_opMana.transform, int.Parse (Singleton<BattleManager>.GetInstance.opTamerCompo._thisTurn_Mana));
		}
		Singleton<BattleManager>.GetInstance.drawHighlight.HandZoneHighLight ();
		
		Singleton<TamerSkillButton>.GetInstance.tamerSkillUICompo.ShowButtonVisible ();
		
	}
	
	public void ManaUIUpdate (Transform manaGroup, int mana)
	{ 
		//매나 한계치 넘었을때
		if (mana > ConfigGame.LIMITMANA) {
			for (int i=0; i<ConfigGame.LIMITMANA; i++) {
				if (manaGroup.GetChild (i).localScale.x < 1) {
					iTween.ScaleTo (manaGroup.GetChild (i).gameObject, iTween.Hash ("x", 1, "y", 1, "z", 1));
				}
			}
			for (int i=0; i<mana-ConfigGame.LIMITMANA; i++) {
				iTween.ScaleTo (manaGroup.FindChild ("Mana_1" + (i + 1)).gameObject, iTween.Hash ("x", 1, "y", 1, "z", 1));
			}
		}
		//조건이하일때
		else {
			// At or below the limit, the five named extra icons Mana_11 to Mana_15 are hidden by
			// zero scale.
			for (int i=1; i<6; i++) {
				manaGroup.FindChild ("Mana_1" + i).transform.localScale = Vector2.zero;
			}
		}
		
		//아이콘 리셋
		for (int i=0; i<manaGroup.childCount; i++) {
			manaGroup.GetChild (i).GetComponent<UISprite> ().spriteName = "icon_mana3";
			manaGroup.GetChild (i).FindChild ("Label").GetComponent<UILabel> ().color = new Color (0.5f, 0.5f, 0.5f);
		}
		
		// Only the turn player's group is lit; the other group stays greyed after the reset above.
		if (Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer && manaGroup.name.Equals ("OpMana"))
			return;
		if (Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.opponentTamer && manaGroup.name.Equals ("MyMana"))
			return;
		
		//활성 매나 연출
		for (int i=0; i<mana; i++) {
			manaGroup.GetChild (i).GetComponent<UISprite> ().spriteName = "icon_mana2";
			manaGroup.GetChild (i).FindChild ("Label").GetComponent<UILabel> ().color = new Color (1, 1, 1);
		}
		
		// While the bonus is unspent, the first lit icon takes the bonus sprite instead.
		if (!_firstPlay && !_useAdvMana) {
			manaGroup.GetChild (0).GetComponent<UISprite> ().spriteName = "icon_mana1";
		}
		
		
	}

	IEnumerator ManaIconScaleEffect (Transform manaGroup, int mana)
	{ 
	//리셋
		for (int i=0; i<manaGroup.childCount; i++) {
			manaGroup.GetChild (i).GetComponent<UISprite> ().spriteName = "icon_mana3";
			manaGroup.GetChild (i).FindChild ("Label").GetComponent<UILabel> ().color = new Color (0.5f, 0.5f, 0.5f);
			manaGroup.GetChild(i).transform.localScale= Vector3.zero;
		}
	//활성 매나 연출
		for (int i=0; i<mana; i++) {
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Mana_Increase", 0.001f, 1f));
			manaGroup.GetChild (i).FindChild ("Label").GetComponent<UILabel> ().color = new Color (1, 1, 1);
			// Each icon gets three chained tweens: it shrinks to 0 over 0.2 s, grows to 1.5 over
			// 0.3 s starting at 0.2 s, then settles to 1 after 0.5 s.
			iTween.ScaleTo (manaGroup.GetChild (i).gameObject, iTween.Hash ("x", 0, "y", 0, "z", 0, "time", 0.2f));
			manaGroup.GetChild (i).GetComponent<UISprite> ().spriteName = "icon_mana2";
			if (i == 0 && !_firstPlay && !_useAdvMana) {
				manaGroup.GetChild (i).GetComponent<UISprite> ().spriteName = "icon_mana1";
			}
			iTween.ScaleTo (manaGroup.GetChild (i).gameObject, iTween.Hash ("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 0.3f, "delay", 0.2f));
			iTween.ScaleTo (manaGroup.GetChild (i).gameObject, iTween.Hash ("x", 1, "y", 1, "z", 1, "delay", 0.5f));

			GameObject particle = Singleton<AssetManager>.GetInstance.LoadEffect ("22_Mana_Egg_effect_Yellow", manaGroup.GetChild (i).transform, Vector3.zero, false, true, true, GameUtiles.en_layer.DialogLayer);
			particle.transform.localScale = Vector3.one;
			// Icons are staggered by 0.1 s, so with mana 4 the last icon starts at 0.3 s.
			yield return new WaitForSeconds(0.1f);
		}
		
	}
	
	/// <summary>
	/// Restores every own mana icon to full alpha, then dims the last manaCount lit icons to half
	/// alpha. Lit icons are pushed in sibling order, so popping takes the highest-index ones: with
	/// 5 lit and manaCount 2, the 5th and 4th dim. A count above the lit total leaves all icons at
	/// full alpha.
	/// </summary>
	public void ActiveManaEffect (int manaCount)
	{
		Stack<Transform> manaStack = new Stack<Transform> ();
		foreach (Transform trans in _myMana.transform) {
			if (trans.GetComponent<UISprite> ().spriteName.Equals ("icon_mana1") || trans.GetComponent<UISprite> ().spriteName.Equals ("icon_mana2")) {
				manaStack.Push (trans);
			}
			trans.GetComponent<UISprite> ().color = new Color (1, 1, 1, 1f);
		}
			
		
		if (manaCount > manaStack.Count)
			return;
			
		for (int i=0; i<manaCount; i++) {
			Transform trans = manaStack.Pop ();
			trans.GetComponent<UISprite> ().color = new Color (1, 1, 1, 0.5f);
		}
	}
	
	/// <summary>
	/// 각종 UI 요소 갱신 (hp)
	/// </summary>
	public void RefreshStatsUI ()
	{
		if (_sequence == BattleManager.en_tamer.myTamer) {
			GameObject.Find ("MyHpCount").GetComponent<UILabel> ().text = currentHealthPoint + "/" + _rawHealthPoint;
			// Integer division sets the threshold. A max of 20 gives 6, so HP of 6 or less turns
			// the gauge red.
			if (currentHealthPoint <= _rawHealthPoint / 3 && isPlayedWarning_my == false) {
				_myHpGage.GetComponent<UISprite> ().color = Color.red;
				_myHpGage.transform.GetChild (0).gameObject.SetActive (false);
				Singleton<AssetManager>.GetInstance.LoadEffect ("20_Ui_play_healthbarEffect_Red", _myHpGage.transform, Vector3.right * (_hpGagewidth - 10), false, false, true, GameUtiles.en_layer.UI);
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CostReject", 0.001f, 1f));
				isPlayedWarning_my = true;	
			} else if (currentHealthPoint > _rawHealthPoint / 3 && isPlayedWarning_my == true) {
				_myHpGage.GetComponent<UISprite> ().color = Color.white;
				_myHpGage.transform.GetChild (0).gameObject.SetActive (true);
				_myHpGage.transform.GetChild (1).gameObject.SetActive (false);
				isPlayedWarning_my = false;	
			}
			
			// The gauge slides left by the lost HP times the per-point offset. Start x 0, offset
			// 10 and HP 20 of 30 give x = -100.
			float xPoint = _hpGagePosition - (_hpOffset * (_rawHealthPoint - currentHealthPoint));
			iTween.MoveTo (_myHpGage, iTween.Hash ("x", xPoint, "islocal", true));
			
		} else if (_sequence == BattleManager.en_tamer.opponentTamer) {
			GameObject.Find ("OpHpCount").GetComponent<UILabel> ().text = currentHealthPoint + "/" + _rawHealthPoint;
			if (currentHealthPoint <= _rawHealthPoint / 3 && isPlayedWarning_op == false) {
				_opHpGage.GetComponent<UISprite> ().color = Color.red;
				_opHpGage.transform.GetChild (0).gameObject.SetActive (false);
				// The effect is loaded only if no clone exists yet; the gauge's second child is
				// then turned 180 degrees to face the mirrored gauge.
				if (_opHpGage.transform.FindChild ("20_Ui_play_healthbarEffect_Red(Clone)") == null) {
					Singleton<AssetManager>.GetInstance.LoadEffect ("20_Ui_play_healthbarEffect_Red", _opHpGage.transform, Vector3.left * (_hpGagewidth - 4), false, false, true, GameUtiles.en_layer.UI);
					_opHpGage.transform.GetChild (1).transform.localEulerAngles = Vector3.forward * 180;
				}
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CostReject", 0.001f, 1f));
				isPlayedWarning_op = true;	
			} else if (currentHealthPoint > _rawHealthPoint / 3 && isPlayedWarning_op == true) {
				_opHpGage.GetComponent<UISprite> ().color = Color.white;
				_opHpGage.transform.GetChild (0).gameObject.SetActive (true);
				_opHpGage.transform.GetChild (1).gameObject.SetActive (false);
				isPlayedWarning_op = false;	
			}
			
			// The opponent gauge is mirrored, so it starts at the negated own x and moves right as
			// HP drops.
			float xPoint = -_hpGagePosition + (_hpOffset * (_rawHealthPoint - currentHealthPoint));
			iTween.MoveTo (_opHpGage, iTween.Hash ("x", xPoint, "islocal", true));
			for (int i=0; i<_opHpGage.transform.childCount; i++) {
				if (_opHpGage.transform.GetChild (i).rotation.z != 180) {
					_opHpGage.transform.GetChild (i).localEulerAngles = Vector3.back * 180;
				}
			}
			
			// Shows a tutorial box while the account's tutorial progress is below 5 and the
			// opponent has 5 HP or less.
			if (Singleton<GameData>.GetInstance.user.tutorial < 5 && currentHealthPoint <= 5)
				Singleton<TutorialManager>.GetInstance.ShowBoxTutorial (16);
		}
	}
	
	public IEnumerator Extinction ()
	{
		// Moves this tamer from the pending to the finished destruction list, then ends the game,
		// passing the other side to EndGame.
		BattleData.preExtinctionList.Remove (this.gameObject);
		BattleData.finishExtinctionList.Add (this.gameObject);
		
		if (_sequence == BattleManager.en_tamer.myTamer) {
			yield return StartCoroutine (Singleton<BattleManager>.GetInstance.EndGame (BattleManager.en_tamer.opponentTamer)); 
		} else {
			yield return StartCoroutine (Singleton<BattleManager>.GetInstance.EndGame (BattleManager.en_tamer.myTamer));
		}
		yield return null;
	}
	
	public IEnumerator SetTamerModel (Transform parent, int tamerSeq)
	{
		Vector3 tamer_scale = new Vector3 (100, 100, 100);
		Vector3 tamer_rotation = Vector3.up * 90;
		
		// A negative Z scale mirrors the model for the opponent's zone.
		if (zone_index == BattleBoard.en_zoneIndex.ZoneOpTamer) {
			tamer_scale = new Vector3 (100, 100, -100);
		}
		// The prefab name is built from the sequence: 2 gives Tamer02_1.
		string prefabName = "Tamer0" + tamerSeq + "_1";
		yield return StartCoroutine (Singleton<AssetManager>.GetInstance.LoadTamer3DModelAsset (prefabName, creature3D, parent, Vector3.down * 90, tamer_rotation, tamer_scale));
		// The loaded model is looked up as a child named Tamer; FindChild returns null if none
		// exists.
		tamerModel = parent.FindChild ("Tamer");
	}
}
