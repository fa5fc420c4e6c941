/*
 * Sets up a card battle and turns table rows into runtime objects. MakeDeckCards picks both
 * players' comma-separated deck strings, shuffles them, resolves each id to a card row and passes
 * both lists to MakeCards, which instantiates the cards into the BattleBoard deck zones, attaches
 * Skill components built by MakeSkillList, and then loads images and models one card at a time. A
 * skill row points to a cast condition, a list of actions and an optional follow-up skill, and
 * each action points to an effect, values, a target, a cancel condition and a particle row. Awake
 * must run first, because actions read effects from skillEffectList by position. MakeTamer must
 * run before MakeGameBoard, which reads the tamer objects MakeTamer stores on BattleManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUtils : Singleton<BattleUtils>
{

	public Vector3 _extraCardPosition{ get; set;}
	public GameObject _card_prefab;
	public Vector3 _myDeckPosition;
	public Vector3 _opDeckPosition;

	/// <summary>
	/// Parsed effect rows, filled in Awake; MakeSkillAction indexes this list with the effect
	/// number from an action row, so list position must equal effect index.
	/// </summary>
	public List<Struct_SkillEffectInfo> skillEffectList;
	/// <summary>
	/// Local positions of the two tamer bases inside their zones; they mirror each other on x (-760
	/// and 760) and share y and z.
	/// </summary>
	private readonly Vector3 _myTamerPosition = new Vector3 (-760f, 95f, -230f);
	public readonly Vector3 _opTamerPosition = new Vector3 (760f, 95f, -230f);



	void Awake()
	{
		_opDeckPosition = new Vector3(16.69f, 0.75f, -5f);
		_extraCardPosition = new Vector3 (13.57f, -1.40f, -5f);


		// Entries 0 through Count-1 are looked up in order, so the effect table must hold every
		// index in that range, and list position i then matches effect index i.
		skillEffectList = new List<Struct_SkillEffectInfo>();
		for (int i = 0; i < Singleton<AssetManager>.GetInstance._skillEffectDictionary.Count; i++) {
			skillEffectList.Add(MakeSkillEffect (i));
		}

		// The deck base markers are read for their positions and then destroyed; later code places
		// deck cards at these stored positions, and SetDeckPosition can replace them afterwards.
		_myDeckPosition = GameObject.Find ("MyDeckBase").transform.position;
		_opDeckPosition = GameObject.Find ("OpDeckBase").transform.position;
		Destroy (GameObject.Find ("MyDeckBase"));
		Destroy (GameObject.Find ("OpDeckBase"));
	}

	/// <summary>
	/// Waits 1.1 seconds before reading the Grid_deck positions under MyDeck and OpDeck, then moves
	/// every card already in each deck zone onto its deck's new position.
	/// </summary>
	public IEnumerator SetDeckPosition(){
		yield return new WaitForSeconds (1.1f);
		_myDeckPosition = GameObject.Find ("MyDeck").transform.FindChild ("Grid_deck").transform.position;
		_opDeckPosition = GameObject.Find ("OpDeck").transform.FindChild ("Grid_deck").transform.position;
		for (int i=0; i< BattleBoard._myDeckZone._zone.Count; i++) {
			BattleBoard._myDeckZone._zone [i].transform.position = _myDeckPosition;
		}
		for (int i=0; i< BattleBoard._opponentDeckZone._zone.Count; i++) {
			BattleBoard._opponentDeckZone._zone [i].transform.position = _opDeckPosition;
		}

	}

	/// <summary>
	/// Builds both decks as lists of card rows in BattleData and then runs MakeCards on them. A
	/// deck string such as "12,7,7,30" becomes four entries with the duplicate kept, and each entry
	/// must parse as an integer key of the card dictionary.
	/// </summary>
	public IEnumerator MakeDeckCards(){
		int _usetamer = (int)Singleton<GameData>.GetInstance.tamerIndex;
		string[] myCardDeck =null;
		// With no deck selected for the current tamer, that tamer's default deck string is used;
		// indices outside 0 to 3 fall back to tamer 0's default deck.
		if (Singleton<GameData>.GetInstance.characterList [_usetamer].GetDeckIndex() == BattleManager.NONE) {
			if(_usetamer==0){
				myCardDeck = Singleton<GameData>.GetInstance.tamer0_deck0.Split (',');
			}else if(_usetamer == 1){
				myCardDeck = Singleton<GameData>.GetInstance.tamer1_deck0.Split (',');
			}else if(_usetamer == 2){
				myCardDeck = Singleton<GameData>.GetInstance.tamer2_deck0.Split (',');
			}else if(_usetamer == 3){
				myCardDeck = Singleton<GameData>.GetInstance.tamer3_deck0.Split (',');
			}else{
				myCardDeck = Singleton<GameData>.GetInstance.tamer0_deck0.Split (',');
			}
		} else {
			myCardDeck = Singleton<GameData>.GetInstance.characterList [_usetamer].deckList[Singleton<GameData>.GetInstance.characterList [_usetamer].GetDeckIndex()].card.Split (',');
		}

		string[] opCardDeck ;
		// Below tutorial step 5 the opponent always gets the tutorial AI deck; from step 5 on, the
		// deck depends on the opponent's character, and unlisted characters use the first AI deck.
		if (Singleton<GameData> .GetInstance.user.tutorial < 5) {
			opCardDeck = Singleton<GameData> .GetInstance.AI_tutorial_deck.Split(',');
		} else {
			switch (Singleton<BattleData>.GetInstance._opCsn) {
			case GameElements.en_character.Ellun:
				opCardDeck = Singleton<GameData>.GetInstance.AI_tamer0_deck0.Split(',');
				break;
			case GameElements.en_character.Ruby:
				opCardDeck = Singleton<GameData> .GetInstance.AI_tamer1_deck0.Split (',');
				break;
			case GameElements.en_character.Stony:
				opCardDeck = Singleton<GameData> .GetInstance.AI_tamer2_deck0.Split (',');
				break;
			case GameElements.en_character.Kir:
				opCardDeck = Singleton<GameData> .GetInstance.AI_tamer3_deck0.Split (',');
				break;
			default:
				opCardDeck = Singleton<GameData> .GetInstance.AI_tamer0_deck0.Split (',');
				break;
			}
		}


		List<string> myDeck = new List<string>();
		List<string> opDeck = new List<string>();
		List<string> extraDeck = new List<string>();

		for (int i = 0; i < myCardDeck.Length; i++) {
			myDeck.Add(myCardDeck[i]);
		}
		for (int i = 0; i < opCardDeck.Length; i++) {
			opDeck.Add(opCardDeck[i]);
		}

		// The player's deck is always shuffled five times; the opponent's deck is shuffled only
		// when the tutorial value equals exactly 5, and otherwise keeps its stored order.
		Shuffle (myDeck, 5);//셔플
		if (Singleton<GameData> .GetInstance.user.tutorial == 5) {
			Shuffle (opDeck, 5);//셔플
		}

		// Both BattleData deck lists are cleared first, so calling this again replaces the decks
		// instead of appending to them.
		Singleton<BattleData>.GetInstance._myCardDeck.Clear ();
		Singleton<BattleData>.GetInstance._opCardDeck.Clear ();
		for (int i = 0; i < myDeck.Count; i++) {
			Singleton<BattleData>.GetInstance._myCardDeck.Add (Singleton<AssetManager>.GetInstance._cardDictionary [System.Convert.ToInt32 (myDeck [i])]);
		}
		for (int i = 0; i < opDeck.Count; i++) {
			Singleton<BattleData>.GetInstance._opCardDeck.Add (Singleton<AssetManager>.GetInstance._cardDictionary [System.Convert.ToInt32 (opDeck [i])]);
		}
		yield return StartCoroutine (MakeCards (Singleton<BattleData>.GetInstance._myCardDeck, Singleton<BattleData>.GetInstance._opCardDeck));


	}

	/// <summary>
	/// Shuffles in place by moving random elements one at a time into a temporary list until the
	/// source is empty, then copying them back; this repeats numberOfTimesToShuffle times. Each
	/// pass keeps every element exactly once, and zero passes leave the list unchanged.
	/// </summary>
	public void Shuffle<T> (List<T> cardDeckShuffle, int numberOfTimesToShuffle)
	{
		List<T> Temp = new List<T> ();

		for (int shuffleAmount = 0; shuffleAmount < numberOfTimesToShuffle; shuffleAmount++) {
			while (cardDeckShuffle.Count > 0) {
				// Next(0, Count) returns an index from 0 up to Count-1, so with three cards left
				// rand is 0, 1 or 2.
				int rand = GameData.random.Next (0, cardDeckShuffle.Count);
				Temp.Add (cardDeckShuffle [rand]);
				cardDeckShuffle.RemoveAt (rand);
			}
			cardDeckShuffle.AddRange (Temp);
			Temp.Clear ();
		}
	}

	/// <summary>
	/// Refreshes the stats display of every card in both battle zones; each object in those zones
	/// must carry a Card component.
	/// </summary>
	public void RefreshBattleZoneCard(){

		for (int i = 0; i < BattleBoard._myBattleZone.Count; i++) {
			BattleBoard._myBattleZone._zone [i].GetComponent<Card> ().RefreshStatsUI ();
		}
		for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++) {
			BattleBoard._opponentBattleZone._zone [i].GetComponent<Card> ().RefreshStatsUI ();
		}
	}

	/// <summary>
	/// Instantiates one card per row list, with the side that moves first created first, so
	/// BattleBoard._allCard and the loading order follow turn order. Field 16 of a card's first row
	/// holds its skill index string.
	/// </summary>
	public IEnumerator MakeCards(List<List<string[]>> myCard_list, List<List<string[]>> opponentCard_list){
	
		if (Singleton<BattleData>.GetInstance._battleTurn) {

			for (int i = 0; i < myCard_list.Count; i++) {
				GameObject card = Instantiate (_card_prefab) as GameObject;
				Card cardCompo = card.GetComponent<Card> ();
				cardCompo.InitializeInformation (myCard_list [i], BattleManager.en_tamer.myTamer,MakeSkillList(card,myCard_list[i][0][16]));
				cardCompo.InitCardUI ();
				cardCompo.RefreshStatsUI ();
				// Each new card goes into its owner's deck zone and into _allCard, and is placed
				// at that side's deck position.
				BattleBoard._myDeckZone.Add (card, -1);
				BattleBoard._allCard.Add (card);
				card.transform.position = _myDeckPosition;
			}

		
			for (int i = 0; i < opponentCard_list.Count; i++) {
				GameObject card = Instantiate (_card_prefab) as GameObject;
				Card cardCompo = card.GetComponent<Card> ();
				cardCompo.InitializeInformation (opponentCard_list [i], BattleManager.en_tamer.opponentTamer,MakeSkillList(card,opponentCard_list[i][0][16]));
				cardCompo.InitCardUI ();
				cardCompo.RefreshStatsUI ();
				BattleBoard._opponentDeckZone.Add (card, -1);
				BattleBoard._allCard.Add (card);
				card.transform.position = _opDeckPosition;
			}

		} else {
			for (int i = 0; i < opponentCard_list.Count; i++) {
				GameObject card = Instantiate (_card_prefab) as GameObject;
				Card cardCompo = card.GetComponent<Card> ();
				cardCompo.InitializeInformation (opponentCard_list [i], BattleManager.en_tamer.opponentTamer,MakeSkillList(card,opponentCard_list[i][0][16]));
				cardCompo.InitCardUI ();
				cardCompo.RefreshStatsUI ();
				BattleBoard._opponentDeckZone.Add (card, -1);
				BattleBoard._allCard.Add (card);
				card.transform.position = _opDeckPosition;
			}

			// When the opponent moves first, the player's cards are created after theirs, and this
			// loop does not call RefreshStatsUI on them.
			for (int i = 0; i < myCard_list.Count; i++) {
				GameObject card = Instantiate (_card_prefab) as GameObject;
				card.GetComponent<Card> ().InitializeInformation (myCard_list [i], BattleManager.en_tamer.myTamer,MakeSkillList(card,myCard_list[i][0][16]));
				card.GetComponent<Card> ().InitCardUI ();
				BattleBoard._myDeckZone.Add (card, -1);
				BattleBoard._allCard.Add (card);
				card.transform.position = _myDeckPosition;
			}
		}


		//카드 모델과 이미지를 로드한다.
		for (int i = 0; i < BattleBoard._allCard.Count; i++) {
			yield return StartCoroutine (BattleBoard._allCard [i].GetComponent<Card> ().SetCardImage ());
			yield return StartCoroutine (BattleBoard._allCard [i].GetComponent<Card> ().SetModel ());
			BattleBoard._allCard [i].SetActive (false);
			GameObject.Find("Popup_Loading").GetComponent<Control_Loading>().SetLoadPersent (BattleBoard._allCard.Count, i);
		}
	}

	/// <summary>
	/// Turns a ';'-separated skill index string such as "3;8" into Skill components on the card. If
	/// the first entry equals NONE the list stays empty; otherwise every entry must be a key of the
	/// skill dictionary.
	/// </summary>
	public List<Skill> MakeSkillList(GameObject card, string skill_index){
		List<Skill> skillList = new List<Skill> ();
		string[] skill_list = skill_index.Split (';');
		if(System.Convert.ToInt32(skill_list[0])!=BattleManager.NONE) {
			for (int i=0; i<skill_list.Length; i++) {
				skillList.Add (MakeSkillObject (card,Singleton<AssetManager>.GetInstance._skillDictionary [System.Convert.ToInt32 (skill_list [i])]));
			}
		}

		return skillList;
	}

	/// <summary>
	/// Builds one Skill component from a skill row. Field 6 names a follow-up skill, which is built
	/// first by recursion and embedded in this skill's info, so a chain of three rows adds three
	/// Skill components to the same card. Every chain must end in NONE, or the recursion never
	/// stops.
	/// </summary>
	public Skill MakeSkillObject(GameObject card, string[] skill_info){
		
		Skill _skill = null;
		int _nextSkillIndex = int.Parse(skill_info[6]);

		if (_nextSkillIndex != BattleManager.NONE) {
			
			_skill = MakeSkillObject (card,Singleton<AssetManager>.GetInstance._skillDictionary [_nextSkillIndex]);

		}

		// Field 4 is the cast condition index and field 5 the ';'-separated action list; fields 0
		// to 3 are the id, two text fields and the skill type.
		Struct_SkillConditionInfo condition 
		= MakeSkillCastConditionInfo(System.Convert.ToInt32 (skill_info [4]));

		Struct_SkillActionInfo[] action 
		= MakeSkillAction (skill_info [5]);

		Struct_SkillInfo info =
			new Struct_SkillInfo (System.Convert.ToInt32 (skill_info [0]),
				skill_info [1],
				skill_info [2],
				GameUtiles.ParseEnum<SkillElements.en_type_Skill>(skill_info[3]),
				condition,
				action,
				_skill
			);

		Skill returnSkill = card.AddComponent<Skill> ();
		returnSkill.InitData (info);

		return returnSkill;
	}

	/// <summary>
	/// Builds one action struct for each ';'-separated action index, keeping the order of the
	/// string in the returned array.
	/// </summary>
	private Struct_SkillActionInfo[] MakeSkillAction(string action){
		string[] actions = action.Split (';');
		Struct_SkillActionInfo[] returnSkillActionArr = new Struct_SkillActionInfo[actions.Length];

		for (int i = 0; i < actions.Length; i++) {

			// In an action row, field 3 picks an effect from skillEffectList, field 4 lists value
			// indices separated by ';', and fields 5, 6 and 7 are the target, cancel condition and
			// particle indices; fields 0 to 2 are the id and two enums.
			string[] actionInfo = Singleton<AssetManager>.GetInstance._skillActionDictionary [int.Parse (actions [i])];

			Struct_SkillEffectInfo effect = skillEffectList [System.Convert.ToInt32 (actionInfo [3])];
			Struct_SkillTargetInfo target = MakeSkillTargetInfo (System.Convert.ToInt32 (actionInfo [5]));
			Struct_SkillConditionInfo cancel_condition = MakeSkillCancelConditionInfo (System.Convert.ToInt32 (actionInfo [6]));
			Struct_SkillParticleInfo particle = MakeSkillParticleInfo(System.Convert.ToInt32 (actionInfo[7]));

			// A value field such as "4;9" becomes the array {4, 9}, and each number is then looked
			// up as a value-info row.
			string[] tempValueInfos = actionInfo [4].Split (';');
			int[] valueInfos = new int[tempValueInfos.Length];
			for (int j = 0; j < tempValueInfos.Length; j++) {
				valueInfos [j] = int.Parse(tempValueInfos [j]);
			}


			Struct_ValueInfo[] values = MakeSkillValueInfo (valueInfos);

			returnSkillActionArr [i] =
				new Struct_SkillActionInfo (
					System.Convert.ToInt32(actionInfo[0]),
					GameUtiles.ParseEnum<SkillElements.en_type_Action>(actionInfo[1]),
					GameUtiles.ParseEnum<SkillElements.en_action>(actionInfo[2]),
					effect,
					values,
					target,
					cancel_condition,
					particle
				);
		}

		return returnSkillActionArr;
	}

	/// <summary>
	/// Resolves each value index to a value-info row and builds a value struct from its fields 1 to
	/// 3 (reference, sign, amount), keeping input order.
	/// </summary>
	private Struct_ValueInfo[] MakeSkillValueInfo(int[] seq){

		Struct_ValueInfo[] returnValueInfoArr = new Struct_ValueInfo[seq.Length];

		for (int i = 0; i < seq.Length; i++) {
			string[] valueInfo = Singleton<AssetManager>.GetInstance._skillValueInfoDictionary [seq [i]];

			returnValueInfoArr[i] = MakeValueInfo(valueInfo[1],valueInfo[2],valueInfo[3]);
		}

		return returnValueInfoArr;
	}

	private Struct_ValueInfo MakeValueInfo(string value_ref,string value_sign,string value){

		// A reference containing "cs#" takes its number from the text after '#': "cs#12" splits
		// into "cs" and "12" and yields 12, with the reference enum set to none. Any other
		// reference is parsed as an en_refValue name, and the first argument is 0.
		if (value_ref.Contains ("cs#")) {
			//상태이상 변화값 사용 할 경우.
			string[] tempStrArr = value_ref.Split ('#');

			if (tempStrArr.Length >= 1) {
				Struct_ValueInfo csValueInfo =
					new Struct_ValueInfo (
						int.Parse(tempStrArr[1]),
						GameUtiles.ParseEnum<SkillElements.en_valueSign>(value_sign), 
						System.Convert.ToInt32 (value),
						SkillElements.en_refValue.none
					);

				return csValueInfo;
			}
			Struct_ValueInfo returnValueInfo =
				new Struct_ValueInfo (
					GameUtiles.ParseEnum<SkillElements.en_refValue> (value_ref),
					GameUtiles.ParseEnum<SkillElements.en_valueSign> (value_sign)
					, System.Convert.ToInt32 (value),
					0
				);
			return returnValueInfo;
		}else{
			Struct_ValueInfo returnValueInfo =
				new Struct_ValueInfo (
					GameUtiles.ParseEnum<SkillElements.en_refValue> (value_ref),
					GameUtiles.ParseEnum<SkillElements.en_valueSign> (value_sign)
					, System.Convert.ToInt32 (value),
					0
				);
			return returnValueInfo;
		}
	}

	/// <summary>
	/// Maps a target row to a target struct: field 0 is the id and fields 1 to 6 are parsed as
	/// owner, count, condition, position, attribute and target enums.
	/// </summary>
	private Struct_SkillTargetInfo  MakeSkillTargetInfo(int SkillTargetIndex){
		string[] targetInfo = Singleton<AssetManager>.GetInstance._skillTargetDictionary [SkillTargetIndex];
		Struct_SkillTargetInfo returnTargetInfo =
			new Struct_SkillTargetInfo (
				System.Convert.ToInt32(targetInfo[0]),
				GameUtiles.ParseEnum<SkillElements.en_owner>(targetInfo[1]),
				GameUtiles.ParseEnum<SkillElements.en_targetCount>(targetInfo[2]),
				GameUtiles.ParseEnum<SkillElements.en_targetCondition>(targetInfo[3]),
				GameUtiles.ParseEnum<SkillElements.en_targetPosition>(targetInfo[4]),
				GameUtiles.ParseEnum<SkillElements.en_targetAttribute>(targetInfo[5]),
				GameUtiles.ParseEnum<SkillElements.en_target>(targetInfo[6])
				);

		return returnTargetInfo;
	}

	/// <summary>
	/// Cast conditions come from their own table; the struct is the same one built from the
	/// cancel-condition table below, but the two tables use separate indices.
	/// </summary>
	private Struct_SkillConditionInfo MakeSkillCastConditionInfo(int SkillConditionIndex){
		string[] conditionInfo = Singleton<AssetManager>.GetInstance._skillCastConditionDictionary [SkillConditionIndex];
		Struct_SkillConditionInfo returnConditionInfo =
			new Struct_SkillConditionInfo (
				System.Convert.ToInt32 (conditionInfo [0]),
				System.Convert.ToInt32 (conditionInfo [1]),
				GameUtiles.ParseEnum<SkillElements.en_owner> (conditionInfo [2]),
				GameUtiles.ParseEnum<SkillElements.en_target> (conditionInfo [3]),
				GameUtiles.ParseEnum<SkillElements.en_timing> (conditionInfo [4]),
				GameUtiles.ParseEnum<SkillElements.en_condition> (conditionInfo [5])
			);
		return returnConditionInfo;
	}

	private Struct_SkillConditionInfo MakeSkillCancelConditionInfo(int SkillConditionIndex){
		string[] conditionInfo = Singleton<AssetManager>.GetInstance._skillCancelConditionDictionary [SkillConditionIndex];
		Struct_SkillConditionInfo returnConditionInfo =
			new Struct_SkillConditionInfo (
				System.Convert.ToInt32 (conditionInfo [0]),
				System.Convert.ToInt32 (conditionInfo [1]),
				GameUtiles.ParseEnum<SkillElements.en_owner> (conditionInfo [2]),
				GameUtiles.ParseEnum<SkillElements.en_target> (conditionInfo [3]),
				GameUtiles.ParseEnum<SkillElements.en_timing> (conditionInfo [4]),
				GameUtiles.ParseEnum<SkillElements.en_condition> (conditionInfo [5])
			);
		return returnConditionInfo;
	}

	/// <summary>
	/// A particle row has 20 fields: the id, a particle type, and then three groups of six fields
	/// (flow, text, position, sub-position, number, text) starting at fields 2, 8 and 14.
	/// </summary>
	private Struct_SkillParticleInfo MakeSkillParticleInfo(int particleSeq){
		string[] particleInfo = Singleton<AssetManager>.GetInstance._skillParticleDictionary [particleSeq];

		Struct_SkillParticleInfo returnParticleInfo =
			new Struct_SkillParticleInfo (
				System.Convert.ToInt32 (particleInfo [0]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_type> (particleInfo [1]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_flow> (particleInfo [2]), (particleInfo [3]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_position> (particleInfo [4]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_subPosition> (particleInfo [5]),
				System.Convert.ToSingle(particleInfo[6], System.Globalization.CultureInfo.InvariantCulture),
				(particleInfo [7]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_flow> (particleInfo [8]), (particleInfo [9]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_position> (particleInfo [10]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_subPosition> (particleInfo [11]),
				System.Convert.ToSingle(particleInfo[12], System.Globalization.CultureInfo.InvariantCulture),
				(particleInfo [13]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_flow> (particleInfo [14]), (particleInfo [15]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_position> (particleInfo [16]),
				GameUtiles.ParseEnum<SkillElements.en_Skill_Particle_subPosition> (particleInfo [17]),
				System.Convert.ToSingle(particleInfo[18], System.Globalization.CultureInfo.InvariantCulture),
				(particleInfo [19]))
			;
		return returnParticleInfo;
	}

	/// <summary>
	/// Builds an effect struct from an effect row; field 5 is a particle index, resolved through
	/// MakeSkillParticleInfo, and fields 2, 3 and 6 are passed through as text.
	/// </summary>
	public Struct_SkillEffectInfo MakeSkillEffect(int skillEffectIndex){
		string[] effectInfo = Singleton<AssetManager>.GetInstance._skillEffectDictionary [skillEffectIndex];

		Struct_SkillParticleInfo returnParticleInfo = MakeSkillParticleInfo (System.Convert.ToInt32(effectInfo[5]));
		Struct_SkillEffectInfo returnEffectInfo =
			new Struct_SkillEffectInfo
			(
				System.Convert.ToInt32(effectInfo[0]),
				GameUtiles .ParseEnum<SkillElements.en_type_Effect> (effectInfo [1]),
				effectInfo[2],
				effectInfo[3],
				GameUtiles .ParseEnum<SkillElements.en_duplication> (effectInfo [4]),
				returnParticleInfo,
				effectInfo[6]
			);

		return returnEffectInfo;
	}

	/// <summary>
	/// Returns true only when this call newly reserves the object for removal. Objects already
	/// reserved return false, tamers qualify at zero or less health, and magic cards are never
	/// reserved here whatever their health.
	/// </summary>
	public bool CheckExtinction(GameObject card){
		
		if(!BattleData.preExtinctionList.Contains (card)){
			if (card.CompareTag ("tamer")) {
				if (card.GetComponent<Tamer> ().currentHealthPoint <= 0) {
					ReservationExtinction (card);
					return true;
				}
			} else if (card.CompareTag ("card")) {
				Card cardCompo = card.GetComponent<Card> ();
				if (cardCompo.GetCardType () != CardElements.en_type.magic && cardCompo.currentHealthPoint <= 0) {
					//멸망 예약
					ReservationExtinction (card);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Adds the object to the reservation list at most once and removes it from _allCard, so later
	/// passes over _allCard no longer see it.
	/// </summary>
	public void ReservationExtinction(GameObject card){
		if (!BattleData.preExtinctionList.Contains (card)) {
			BattleData.preExtinctionList.Add (card);
		}

		if (BattleBoard._allCard.Contains (card)) {
			BattleBoard._allCard.Remove (card);
		}
	}

	/// <summary>
	/// Gives the first turn and the first-play flag to the side chosen by _battleTurn, then puts
	/// both tamer objects into their tamer zones. It reads tamer_my, tamer_op and both tamer
	/// components, which MakeTamer sets.
	/// </summary>
	public IEnumerator MakeGameBoard(){
		if (Singleton<BattleData>.GetInstance._battleTurn) {
			GetComponent<BattleManager> ().turnManagerCompo._turnPlayer = BattleManager.en_tamer.myTamer;
			GetComponent<BattleManager> ().myTamerCompo._firstPlay = true;
			GetComponent<BattleManager> ().opTamerCompo._firstPlay = false;
		} else {
			GetComponent<BattleManager> ().turnManagerCompo._turnPlayer = BattleManager.en_tamer.opponentTamer;
			GetComponent<BattleManager> ().opTamerCompo._firstPlay = true;
			GetComponent<BattleManager> ().myTamerCompo._firstPlay = false;
		}

		BattleBoard._myTamerZone.Add (GetComponent<BattleManager> ().tamer_my, -1);
		BattleBoard._opponentTamerZone.Add (GetComponent<BattleManager> ().tamer_op, -1);

		yield return null;
	}

	/// <summary>
	/// Creates both tamer bases from one prefab, parents them to their zones, sets up their info
	/// and models, and stores the objects and their Tamer components on BattleManager for later
	/// calls.
	/// </summary>
	public IEnumerator MakeTamer(){

		GameObject tamerBase_my = Instantiate (Resources.Load ("Prefabs/Battle/TamerPrefab")) as GameObject;
		tamerBase_my.name = "Tamer_my";
		tamerBase_my.transform.parent = BattleBoard._myTamerZone.transform;
		tamerBase_my.transform.localScale = BattleBoard._myTamerZone.transform.localScale;
		tamerBase_my.transform.localPosition = _myTamerPosition;
		GetComponent<BattleManager> ().tamer_my = tamerBase_my;
		GetComponent<BattleManager> ().myTamerCompo = tamerBase_my.GetComponent<Tamer> ();
		GetComponent<BattleManager> ().myTamerCompo.initTamerInfo (
			BattleManager.en_tamer.myTamer,
			Singleton<BattleData>.GetInstance._myCsn,
			Singleton<BattleData>.GetInstance._myNickName,
			ConfigGame._START_MANA,
			ConfigGame.MY_START_HP
		);
		GetComponent<BattleManager> ().myTamerCompo.zone_index = BattleBoard.en_zoneIndex.ZoneMyTamer;
		Transform parent = tamerBase_my.transform.FindChild ("04_Card_Creature");

		// Model and sprite numbers are the character value plus one, so a character value of 0
		// loads model 1 and the sprite "character1_box".
		yield return StartCoroutine(GetComponent<BattleManager> ().myTamerCompo.SetTamerModel (parent,(int)Singleton<BattleData> .GetInstance._myCsn+1));
		GameObject.Find ("MyNickname").GetComponent<UILabel> ().text = Singleton<BattleData> .GetInstance._myNickName;
		int myCsn = (int)Singleton<BattleData>.GetInstance._myCsn + 1;
		tamerBase_my.transform.FindChild ("02_Card_Front/CharacterSprite").GetComponent<UISprite> ().spriteName = "character" + myCsn + "_box";

		//체력 게이지 이펙트
		Transform hp_parent = GameObject.Find ("MyHpGage").transform;
		// The player's health bar effect starts 10 units short of the gauge's width and is offset
		// to the right.
		int gageWidth = hp_parent.GetComponent<UISprite> ().width - 10;
		Singleton<AssetManager>.GetInstance.LoadEffect(
			"20_Ui_play_healthbarEffect",
			hp_parent,
			Vector3.right * (float)gageWidth, false, false, false,
			GameUtiles.en_layer.UI
		);
		
		GetComponent<BattleManager> ().myTamerCompo.RefreshStatsUI ();


		GameObject tamerBase_op = Instantiate (Resources.Load ("Prefabs/Battle/TamerPrefab")) as GameObject;
		tamerBase_op.name = "Tamer_op";	
		tamerBase_op.transform.parent = BattleBoard._opponentTamerZone.transform;
		tamerBase_op.transform.localScale = BattleBoard._opponentTamerZone.transform.localScale;
		tamerBase_op.transform.localPosition = _opTamerPosition;
		GetComponent<BattleManager> ().tamer_op = tamerBase_op;
		GetComponent<BattleManager> ().opTamerCompo = tamerBase_op.GetComponent<Tamer> ();
		GetComponent<BattleManager> ().opTamerCompo.initTamerInfo (
			BattleManager.en_tamer.opponentTamer,
			Singleton<BattleData>.GetInstance._opCsn,
			Singleton<BattleData>.GetInstance._opNickName,
			ConfigGame._START_MANA,
			Singleton<GameData> .GetInstance.user.tutorial< 5? 10:ConfigGame.OPPONENT_START_HP
		);
		GetComponent<BattleManager> ().opTamerCompo.zone_index = BattleBoard.en_zoneIndex.ZoneOpTamer;
		parent = tamerBase_op.transform.FindChild ("04_Card_Creature");

		yield return StartCoroutine(GetComponent<BattleManager> ().opTamerCompo.SetTamerModel (parent,(int)Singleton<BattleData> .GetInstance._opCsn+1));
		// Turns the opponent's PointGroup 180 degrees around y, so it faces the other way from the
		// player's.
		tamerBase_op.transform.FindChild ("04_Card_Creature/PointGroup").localEulerAngles = Vector3.down * 180;
		if (Singleton<GameData> .GetInstance.user.tutorial < 5) {
			GameObject.Find ("OpNickname").GetComponent<UILabel> ().text = Singleton<LocalizationManager> .GetInstance.GetLanguageValue("TreeMonster");
		} else {
			GameObject.Find ("OpNickname").GetComponent<UILabel> ().text = Singleton<BattleData> .GetInstance._opNickName;
		}
		int opCsn = (int)Singleton<BattleData>.GetInstance._opCsn + 1;
		tamerBase_op.transform.FindChild ("02_Card_Front/CharacterSprite").GetComponent<UISprite> ().spriteName = "character" + opCsn + "_box";

		//체력 게이지 이펙트
		Transform hp_parent2 = GameObject.Find ("OpHpGage").transform;
		// The opponent's bar effect is offset to the left by the full gauge width, and the gauge's
		// first child is turned 180 degrees about z to mirror it.
		int gageWidth2 = hp_parent2.GetComponent<UISprite> ().width;
		Singleton<AssetManager>.GetInstance.LoadEffect(
			"20_Ui_play_healthbarEffect",
			hp_parent2, 
			Vector3.left * (float)gageWidth2, false, false, false,
			GameUtiles.en_layer.UI
		);
		hp_parent2.GetChild (0).transform.localEulerAngles = Vector3.forward * 180f;
		GetComponent<BattleManager> ().opTamerCompo.RefreshStatsUI ();

		// Practice mode attaches an Episode_02 component to the opponent tamer.
		if (GameData.GameMode == GameElements.en_mode.practice) {
			tamerBase_op.AddComponent<Episode_02> ();
		}
		yield return null;
	}

	/// <summary>
	/// In the tutorial, shrinks the opponent's tamer model to zero scale and shows instead the
	/// first creature model of the card at position 3 of the opponent deck zone. It sits at the
	/// tamer's position on the floor (y = 0) at 1.3 times scale, so that zone must already hold at
	/// least four cards.
	/// </summary>
	public void MakeTutoTamer(){
		if (Singleton<GameData> .GetInstance.user.tutorial < 5) {
			GetComponent<BattleManager> ().tamer_op.transform.FindChild ("04_Card_Creature/Tamer").localScale = Vector3.zero;
			GameObject creature = Instantiate (BattleBoard._opponentDeckZone._zone[3].GetComponent<Card>().creature3D [0]) as GameObject;
			Vector3 tempPos = GetComponent<BattleManager> ().tamer_op.transform.position;
			tempPos.y = 0;
			creature.transform.position = tempPos;
			creature.transform.localScale = Vector3.one * 1.3f;
			creature.SetActive (true);
		}
	}

	/// <summary>
	/// Picks one of five stages at random and loads it; the chosen index is passed on, so this
	/// array and both arrays in CreateFloorParticle must stay in the same order.
	/// </summary>
	public IEnumerator CreateBattleStage(){

		string[] stageArr = new string[] { "candy_all_prefab", "colo_all_prefab",
			"desert_all_prefab", "sf_all_prefab",
			"forest_all_prefab"
		};

		int randomStageNum = GameData.random.Next (0, stageArr.Length);

		yield return StartCoroutine (Singleton<AssetManager>.GetInstance.LoadBattleStage (stageArr[randomStageNum], null ,true));
		CreateFloorParticle (randomStageNum);
	}

	/// <summary>
	/// Uses the stage index from CreateBattleStage: index 2, for example, matches
	/// "desert_all_prefab", loads "robystone_desert" and sets "playmat_desert" as the floor touch
	/// sound.
	/// </summary>
	public void CreateFloorParticle(int randomStageNum){
		string[] particleNames = new string[]{ 
			"robystone_candy","robystone","robystone_desert",
			"robystone_sf","robystone_forest"
		};

		string[] touchSoundNames = new string[] {
			"playmat_candy","playmat_colosseum_1","playmat_desert",
			"playmat_sf","playmat_forest"
		};

		Transform parent = GameObject.Find ("FloorParticleGroup").transform;

		// Replaces the dust particle array with five new instances of the same effect, all under
		// FloorParticleGroup at zero offset.
		Singleton<BattleManager>.GetInstance.creatureUtilsCompo.dustParticle = new GameObject[5];
		for (int i = 0; i < Singleton<BattleManager>.GetInstance.creatureUtilsCompo.dustParticle.Length; i++) {
			Singleton<BattleManager>.GetInstance.creatureUtilsCompo.dustParticle [i] =
			Singleton<AssetManager>.GetInstance.LoadEffect (particleNames [randomStageNum], parent, Vector3.zero, false, false, false, GameUtiles.en_layer.none);
			
		}
		Singleton<GameData> .GetInstance.floorTouchSound = touchSoundNames [randomStageNum];

	}





}
