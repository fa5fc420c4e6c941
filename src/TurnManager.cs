/*
 * Drives the battle's turn loop as chained Unity coroutines. StartPhaseFlow runs one coroutine per
 * en_phase name in declaration order. The last of them, ChangeTurnPlayer, swaps the turn player
 * and starts the flow again, so turns repeat until other code stops them. The phases share
 * _turnPlayer and _turnCount, and PlayPhase waits until another component sets _isEndPlay. The
 * turn button, its glow and the timer gauge are also driven here: a button click and the give-up
 * dialog both push entries onto BattleManager's card input queue, while ServerTimerTick or the
 * local Timer coroutine update the countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TurnManager : Singleton<TurnManager>
{
	/// <summary>
	/// Keeps the Timer coroutine's loop alive; Timer clears it when the countdown reaches zero on
	/// the opponent's turn.
	/// </summary>
	public bool _isRunTimer;
	/// <summary>
	/// Every phase branches on this value, and within this class only ChangeTurnPlayer flips it
	/// between myTamer and opponentTamer.
	/// </summary>
	public BattleManager.en_tamer _turnPlayer;
	/// <summary>
	/// Held as a float, so dividing it by the int limit in ServerTimerTick gives a fractional gauge
	/// fill rather than integer division.
	/// </summary>
	public float _displayTimer;
	/// <summary>
	/// Starts at ConfigGame._turnCount in Awake and gains one per StartPhase, so it counts both
	/// players' turns; it is compared against _phaseChangeTurn and the tutorial turn numbers.
	/// </summary>
	public int _turnCount;
	/// <summary>
	/// Cleared at the start of each PlayPhase; while it stays false, CheckUserActive returns a
	/// random card from the turn player's hand when the turn ends.
	/// </summary>
	public bool isSatisfiesMinimumActive;
	private Dictionary<string, object> _packet;//서버 패킷
	public enum en_phase
	{
		StartPhase, ReadyPhase, PlayPhase, EndPhase, RefillPhase, ChangeTurnPlayer
	};

	public enum en_phase_mode
	{
		normal, wave2, wave3
	};
	/// <summary>
	/// Moves from normal to wave2 in StartPhase when _turnCount equals _phaseChangeTurn; the
	/// equality test means the switch happens at most once.
	/// </summary>
	public en_phase_mode _phaseMode;
	private int _phaseChangeTurn = 21;

	/// <summary>
	/// Guards the one-shot warning sound in ServerTimerTick and Timer; only Timer clears it, when
	/// its countdown reaches zero.
	/// </summary>
	private bool _isWarningTime = false;
	/// <summary>
	/// Instantiated once per missing hand slot in RefillPhase when a deck is empty, as the
	/// animation that goes with one point of damage.
	/// </summary>
	public GameObject _skull_card_prefab;

	/// <summary>
	/// Clicks depend on the BoxCollider of this button's parent, which ChangeTurnButton,
	/// EndTurnButtonLock and FinishTurnButtonAnimation switch off and on.
	/// </summary>
	public GameObject _turnButton;
	public GameObject _turnButtonEffect;
	public GameObject _battleExitButton;	// 게임포기 버튼

	public UISprite MyCardImg;
	public UISprite OpCardImg;
	public UILabel My_HP_txt;
	public UILabel My_card_txt;
	public UILabel Op_HP_txt;
	public UILabel Op_card_txt;
	/// <summary>
	/// Filled and coloured by ServerTimerTick and Timer, and reset to full green by
	/// ChangeTurnButton(true).
	/// </summary>
	public UISprite _timerGage;

	/// <summary>
	/// EndTurnSystemInit cancels this card's move and clears the reference at the end of the local
	/// turn.
	/// </summary>
	public GameObject currentMovingCard;

	public GameObject _alertYourTurn;
	public GameObject _alertMaxTime;
	public GameObject fireEffect;

	/// <summary>
	/// _alertYourTurn, _alertMaxTime and _turnButton must already be assigned, since they are
	/// dereferenced here straight away.
	/// </summary>
	private void Awake()
	{
		_displayTimer = ConfigGame.LIMITTIME;
		_phaseChangeTurn = 21;
		_phaseMode = en_phase_mode.normal;
		_packet = new Dictionary<string, object>();
		_alertYourTurn.SetActive(false);
		_alertMaxTime.SetActive(false);
		_turnCount = ConfigGame._turnCount;
		// The glow is parented under the turn button, 0.2 units below it, and kept so IsDoneActive
		// and EndTurnButtonLock can toggle it.
		_turnButtonEffect = Singleton<AssetManager>.GetInstance.LoadEffect("08_Battle_Turn_Buttn_Glow", _turnButton.transform, Vector3.down * 0.2f, false, false, false, GameUtiles.en_layer.UI);
	}

	/// <summary>
	/// Each en_phase name is started as a coroutine by string, so every enum member must match a
	/// coroutine method here. The enum's order is the phase order: Start, Ready, Play, End, Refill,
	/// ChangeTurnPlayer. Each phase is awaited before the next, with one extra frame between them.
	/// </summary>
	public IEnumerator StartPhaseFlow()
	{
		for(int j=0;j<Enum.GetNames(typeof(en_phase)).Length;j++)
		{
			yield return StartCoroutine(Enum.GetNames(typeof(en_phase))[j]);
			yield return null;
		}
	}

	IEnumerator StartPhase()
	{
		//턴 카운팅
		_turnCount++;
		// The count rises before this check, so if _turnCount starts at 20, the next StartPhase
		// reaches 21 and switches to wave2.
		if (_turnCount == _phaseChangeTurn)
		{
			_phaseMode = en_phase_mode.wave2;
			_alertMaxTime.SetActive(true);
			// The alert pops to full scale over 0.5 s, then shrinks away from 1.5 s to 1.7 s; the
			// 2 s wait lets that finish before it is hidden.
			iTween.ScaleTo(_alertMaxTime, iTween.Hash("x", 1, "y", 1, "easetype", "easeOutBounce", "time", .5f));
			iTween.ScaleTo(_alertMaxTime, iTween.Hash("x", 0, "y", 0, "delay", 1.5f, "time", .2f));
			yield return new WaitForSeconds(2.0f);
			_alertMaxTime.SetActive(false);
		}
		//마나회복
		if (_turnPlayer == BattleManager.en_tamer.opponentTamer)
		{
			Singleton<BattleManager>.GetInstance.opTamerCompo.AddMana();
		}
		else if (_turnPlayer == BattleManager.en_tamer.myTamer)
		{
			Singleton<BattleManager>.GetInstance.myTamerCompo.AddMana();
		}
		//드로우
		int numberOf = ConfigGame.HANDZONE_QUANTITY - BattleBoard._opponentHandZone.Count;
		// Both players refill toward HANDZONE_QUANTITY without waiting, so the draws run alongside
		// the rest of the flow. A hand of 3 under a limit of 5 gives numberOf 2.
		StartCoroutine(Singleton<BattleManager>.GetInstance.DrawCard(BattleManager.en_tamer.opponentTamer, numberOf, 0, true));
		numberOf = ConfigGame.HANDZONE_QUANTITY - BattleBoard._myHandZone.Count;
		StartCoroutine(Singleton<BattleManager>.GetInstance.DrawCard(BattleManager.en_tamer.myTamer, numberOf, 0, true));

		yield return null;
	}

	IEnumerator ReadyPhase()
	{
		//디지몬 리프레쉬
		UICardSort cardsort = Singleton<BattleManager>.GetInstance.uiCardSort;
		// Sorting is started without waiting, while the active points of each battle card are
		// reset one card at a time, opponent's zone first.
		StartCoroutine(cardsort.SortZone(BattleBoard.en_zoneIndex.ZoneMyBattle));
		StartCoroutine(cardsort.SortZone(BattleBoard.en_zoneIndex.ZoneOpBattle));

		for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
		{
			yield return StartCoroutine(BattleBoard._opponentBattleZone._zone[i].GetComponent<Card>().ResetActivePoint());
		}
		for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
		{
			yield return StartCoroutine(BattleBoard._myBattleZone._zone[i].GetComponent<Card>().ResetActivePoint());
		}

		//액티브 체크
		if (_turnPlayer == BattleManager.en_tamer.myTamer)
		{
			// Only the non-turn player's battle cards lose the activate marker; the turn player's
			// cards are left untouched here.
			for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
			{
				BattleBoard._opponentBattleZone._zone[i].transform.Find("04_Card_Creature/activate").gameObject.SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < BattleBoard._myBattleZone.Count; i++)
			{
				BattleBoard._myBattleZone._zone[i].transform.Find("04_Card_Creature/activate").gameObject.SetActive(false);
			}
		}

		//턴시작이벤트 발동
		yield return StartCoroutine(StartTurnEvent());
	}

	/// <summary>
	/// Start-of-turn skill events fire for the turn player's side first, then for both sides, and
	/// ExtinctionProc runs only after all of them.
	/// </summary>
	IEnumerator StartTurnEvent()
	{
		if (_turnPlayer == BattleManager.en_tamer.myTamer)
		{
			yield return StartCoroutine(Singleton<BattleManager>.GetInstance.GenerateEvent(gameObject, SkillElements.en_timing.startTurn, SkillElements.en_owner.oneself));
		}
		else if (_turnPlayer == BattleManager.en_tamer.opponentTamer)
		{
			yield return StartCoroutine(Singleton<BattleManager>.GetInstance.GenerateEvent(gameObject, SkillElements.en_timing.startTurn, SkillElements.en_owner.opponent));
		}
		yield return StartCoroutine(Singleton<BattleManager>.GetInstance.GenerateEvent(gameObject, SkillElements.en_timing.startTurn, SkillElements.en_owner.both));
		yield return StartCoroutine(Singleton<BattleManager>.GetInstance.ExtinctionProc(gameObject));
	}

	IEnumerator PlayPhase()
	{
		//카드 사용중 취소설정 초기화
		Singleton<BattleManager>.GetInstance._isUseCardCancel = false;
		// Cleared every turn, so CheckUserActive forces a card return unless other code sets the
		// flag again during this turn.
		isSatisfiesMinimumActive = false;

		if (_turnPlayer == BattleManager.en_tamer.opponentTamer)
		{
			if(GameData.GameMode == GameElements.en_mode.practice)
				Singleton<BattleManager>.GetInstance._AI.StartAI();

		}
		else if (_turnPlayer == BattleManager.en_tamer.myTamer)
		{

		}
		yield return StartCoroutine(StartTurnSystemInit());
		// The timer is reset only after the turn intro and its alert wait have finished, so that
		// wait does not count against the turn's time.
		ResetTimer();

		//다음진행
		Singleton<NetworkManager>.GetInstance.compo_Game.isNextDo = true;

		// Waits one frame at a time until another component sets _isEndPlay; nothing in this class
		// sets it true. Both flags are cleared afterwards so that the next PlayPhase waits again.
		while (!_isEndPlay)
		{
			yield return null;
		}
		ResetTimer();

		_isEndPlay = false;
		_isReadyOpponent = false;

		yield return null;
	}

	IEnumerator StartTurnSystemInit()
	{
		if (_turnPlayer == BattleManager.en_tamer.opponentTamer)
		{
			Singleton<BattleManager>.GetInstance.drawHighlight.DisabledHandzoneHighLight();
			// On the opponent's turn the method only removes the hand highlight and exits.
			yield break;
		}
		else if (_turnPlayer == BattleManager.en_tamer.myTamer)
		{
			Singleton<EffectManager>.GetInstance.ZoomCamera(transform.position,false,1.8f,.4f,iTween.EaseType.easeOutCubic);
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Turn_Start"));
			_alertYourTurn.SetActive(true);
			// On the wave2 turn, both alert tweens start 2 s later; on other turns they begin at
			// once.
			float delay = (_turnCount == _phaseChangeTurn) ? 2f : 0f;
			iTween.ScaleTo(_alertYourTurn, iTween.Hash("x", 1, "y", 1, "easetype", "easeOutBounce", "delay", delay, "time", .5f));
			iTween.ScaleTo(_alertYourTurn, iTween.Hash("x", 0, "y", 0, "delay", delay + 1.5f, "time", .2f));
			yield return new WaitForSeconds(2.0f);
			_alertYourTurn.SetActive(false);
			Singleton<BattleManager>.GetInstance.drawHighlight.HandZoneHighLight();
			for (int i = 0; i < BattleBoard._myHandZone.Count; i++)
			{
				// Hand card colliders are switched on only here, for the local turn.
				BattleBoard._myHandZone._zone[i].GetComponent<BoxCollider>().enabled = true;
			}
			Singleton<TamerSkillButton>.GetInstance.tamerSkillUICompo.SetEnableTamerSkill(true);
			Singleton<TamerSkillButton>.GetInstance.tamerSkillUICompo.ShowButtonVisible();
			// _isWaitDone is set before IsDoneActive evaluates the glow. ChangeTurnButton then
			// starts the button's intro, and the button becomes clickable only when that animation
			// calls FinishTurnButtonAnimation.
			_isWaitDone = true;
			IsDoneActive();
			Singleton<BattleManager>.GetInstance._isSelectCount = 0;

			ChangeTurnButton(true);

			//튜토리얼
			if(Singleton<GameData>.GetInstance.user.tutorial < 5 && _turnPlayer == BattleManager.en_tamer.myTamer)
			{
				// While the tutorial counter is below 5, turns 2, 4, 6 and 8 show box tutorials 4,
				// 11, 14 and 15; other turns show none.
				switch(_turnCount)
				{
				case 2:
					Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(4);
					break;
				case 4:
					Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(11);
					break;
				case 6:
					Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(14);
					break;
				case 8:
					Singleton<TutorialManager>.GetInstance.ShowBoxTutorial(15);
					break;
				}
			}
		}
	}

	/// 제한시간이 끝나면 강제로 카드를 내리는 체크
	public IEnumerator CheckUserActive()
	{
		// With no minimum action this turn, an index from GameData.random.Next(0, hand count)
		// picks a card from the turn player's hand, and ReturnCard is awaited on it.
		if (!isSatisfiesMinimumActive)
		{
			if (_turnPlayer == BattleManager.en_tamer.myTamer)
			{
				BattleBoard.en_zoneIndex selectCardZone = BattleBoard.en_zoneIndex.ZoneMyHand;
				int selectCardIndex = GameData.random.Next(0, BattleBoard._myHandZone.Count);
				yield return StartCoroutine(Singleton<BattleManager>.GetInstance.ReturnCard(selectCardZone, selectCardIndex));
			}
			else if (_turnPlayer == BattleManager.en_tamer.opponentTamer)
			{
				BattleBoard.en_zoneIndex selectCardZone = BattleBoard.en_zoneIndex.ZoneOpHand;
				int selectCardIndex = GameData.random.Next(0, BattleBoard._opponentHandZone.Count);
				yield return StartCoroutine(Singleton<BattleManager>.GetInstance.ReturnCard(selectCardZone, selectCardIndex));
			}
		}
		yield return null;
	}

	/// <summary>
	/// Undoes in-progress local interaction at the end of the player's turn. A card still being
	/// moved is cancelled with a message, then the shadow, arrow, creature movement, copy cards,
	/// highlights, main light and tamer skill effect are switched off. Only EndTurnEvent calls
	/// this, on the local turn.
	/// </summary>
	void EndTurnSystemInit()
	{
		if (currentMovingCard != null)
		{
			Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.errorMessage_cancelMove);
			currentMovingCard.GetComponent<CardControl>()._cardMovable = false;
			currentMovingCard.GetComponent<Card>().Card_Tooltip.SetActive(false);
			currentMovingCard.GetComponent<Card>().SetCardViewState(CardElements.en_cardview.card_front);
			currentMovingCard = null;
		}

		// GameObject.Find sees only active objects, so the shadow is looked up by name only after
		// confirming it is active under 3D_GameBoard.
		if(GameObject.Find("3D_GameBoard").transform.FindChild("card_shadow").gameObject.activeInHierarchy)
			GameObject.Find("card_shadow").SetActive(false);
		GameObject.Find("Spline").GetComponent<DrawArrowLine>().SetVisibleArrow(false);
		Singleton<BattleManager>.GetInstance.creatureUtilsCompo._cardMovable = false;
		Singleton<BattleManager>.GetInstance.copyGroupCompo.DisableAllCopyCard();
		Singleton<BattleManager>.GetInstance.drawHighlight.DisabledAllHighlight();
		Singleton<BattleBoard>.GetInstance.FadeInOutMainLight(false);
		Singleton<TamerSkillButton>.GetInstance.buttonEffect.SetActive(false);
	}

	IEnumerator RefillPhase()
	{
		//턴 플레이어에 따라
		if (_turnPlayer == BattleManager.en_tamer.myTamer)
		{
			//드로우
			int numberOf = ConfigGame.HANDZONE_QUANTITY - BattleBoard._myHandZone.Count;
			// Unlike StartPhase, only the turn player draws here, and the draw is awaited so the
			// deck count checked next reflects it.
			yield return StartCoroutine(Singleton<BattleManager>.GetInstance.DrawCard(BattleManager.en_tamer.myTamer, numberOf, 0, false));
			//해골
			if(BattleBoard._myDeckZone.Count == 0)
			{
				Tamer My = Singleton<BattleManager>.GetInstance.myTamerCompo;
				numberOf = ConfigGame.HANDZONE_QUANTITY - BattleBoard._myHandZone.Count;
				for(int i=0;i<numberOf;i++)
				{
					GameObject skull_card = Instantiate(_skull_card_prefab) as GameObject;
					skull_card.transform.parent = GameObject.Find("UI Root (2D)").transform;
					skull_card.transform.localScale = Vector3.one;
					skull_card.transform.localPosition = new Vector3(-514f, -256, 0);
					skull_card.GetComponent<UISprite>().width = 138;
					skull_card.GetComponent<UISprite>().height = 189;
					iTween.ScaleTo(skull_card, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.5f));
					iTween.MoveTo(skull_card, iTween.Hash("x", -278, "y", -37, "islocal", true, "time", 0.5f, "easetype", "easeOutQuint"));
					iTween.ScaleTo(skull_card, iTween.Hash("x", 0.4f, "y", 0.4f, "time", 0.2f, "easetype", "linear", "delay", 0.5f));
					iTween.MoveTo(skull_card, iTween.Hash("x", -529, "y", 0, "islocal", true, "time", 0.2f, "easetype", "linear", "delay", 0.5f));
					// The skull grows and flies in over 0.5 s, then shrinks away over 0.2 s after
					// a 0.5 s delay; the 0.7 s wait covers both before it is destroyed.
					yield return new WaitForSeconds(0.7f);
					Destroy(skull_card);
					// Damage is awaited per skull, so the hits land one after another.
					yield return My.StartCoroutine(My.UnderAttack(null, 1, BattleManager.en_damageType.magicDamage));
				}
			}
		}
		else if (_turnPlayer == BattleManager.en_tamer.opponentTamer)
		{
			//드로우
			int numberOf = ConfigGame.HANDZONE_QUANTITY - BattleBoard._opponentHandZone.Count;
			yield return StartCoroutine(Singleton<BattleManager>.GetInstance.DrawCard(BattleManager.en_tamer.opponentTamer, numberOf, 0, false));
			//해골
			if(BattleBoard._opponentDeckZone.Count == 0)
			{
				Tamer Opponent = Singleton<BattleManager>.GetInstance.opTamerCompo;
				numberOf = ConfigGame.HANDZONE_QUANTITY - BattleBoard._opponentHandZone.Count;
				for(int i=0;i<numberOf;i++)
				{
					GameObject skull_card = Instantiate(_skull_card_prefab) as GameObject;
					skull_card.transform.parent = GameObject.Find("UI Root (2D)").transform;
					// Same sequence as the local side, but starting smaller and from the
					// opponent's corner of the UI.
					skull_card.transform.localScale = Vector3.one * 0.37f;
					skull_card.transform.localPosition = new Vector3(607f, 278f, 0);
					skull_card.GetComponent<UISprite>().width = 35;
					skull_card.GetComponent<UISprite>().height = 50;
					iTween.ScaleTo(skull_card, iTween.Hash("x", 2.5f, "y", 2.5f, "time", 0.5f));
					iTween.MoveTo(skull_card, iTween.Hash("x", 346, "y", 116, "islocal", true, "time", 0.5f, "easetype", "easeOutQuint"));
					iTween.ScaleTo(skull_card, iTween.Hash("x", 0.4f, "y", 0.4f, "time", 0.2f, "easetype", "linear", "delay", 0.5f));
					iTween.MoveTo(skull_card, iTween.Hash("x", 529, "y", 0, "islocal", true, "time", 0.2f, "easetype", "linear", "delay", 0.5f));
					yield return new WaitForSeconds(0.7f);
					Destroy(skull_card);
					yield return Opponent.StartCoroutine(Opponent.UnderAttack(null, 1, BattleManager.en_damageType.magicDamage));
				}
			}
		}
		yield return null;
	}

	IEnumerator EndPhase()
	{

		yield return StartCoroutine(EndTurnEvent());

		//마나소비
		if (_turnPlayer == BattleManager.en_tamer.myTamer)
		{
			Singleton<BattleManager>.GetInstance.myTamerCompo.ResetMana();
		}
		else if (_turnPlayer == BattleManager.en_tamer.opponentTamer)
		{
			Singleton<BattleManager>.GetInstance.opTamerCompo.ResetMana();
		}
		yield return null;
	}

	/// <summary>
	/// Skill events run before evolution events, first for the turn player's side and then for both
	/// sides, with ExtinctionProc last. On the local turn, the glow is also switched off and local
	/// input state is cleared between the two stages.
	/// </summary>
	IEnumerator EndTurnEvent()
	{
		//턴 종료 이벤트 실행
		if (_turnPlayer == BattleManager.en_tamer.myTamer)
		{
			yield return StartCoroutine(Singleton<BattleManager>.GetInstance.GenerateEvent(gameObject, SkillElements.en_timing.endTurn, SkillElements.en_owner.oneself));
			yield return StartCoroutine(Singleton<BattleManager>.GetInstance.GenerateEvolutionEvent(gameObject, EvolutionTable.en_condition.endTurn, SkillElements.en_owner.oneself));
			_turnButtonEffect.SetActive(false);
			EndTurnSystemInit();
		}
		else if (_turnPlayer == BattleManager.en_tamer.opponentTamer)
		{
			yield return StartCoroutine(Singleton<BattleManager>.GetInstance.GenerateEvent(gameObject, SkillElements.en_timing.endTurn, SkillElements.en_owner.opponent));
			yield return StartCoroutine(Singleton<BattleManager>.GetInstance.GenerateEvolutionEvent(gameObject, EvolutionTable.en_condition.endTurn, SkillElements.en_owner.opponent));
		}
		yield return StartCoroutine(Singleton<BattleManager>.GetInstance.GenerateEvent(gameObject, SkillElements.en_timing.endTurn, SkillElements.en_owner.both));
		yield return StartCoroutine(Singleton<BattleManager>.GetInstance.GenerateEvolutionEvent(gameObject, EvolutionTable.en_condition.endTurn, SkillElements.en_owner.both));
		yield return StartCoroutine(Singleton<BattleManager>.GetInstance.ExtinctionProc(gameObject));
	}

	/// <summary>
	/// The next StartPhaseFlow is started rather than awaited at the end of this method. The
	/// current flow then finishes its loop while the new turn's flow runs, so only one flow drives
	/// the phases.
	/// </summary>
	IEnumerator ChangeTurnPlayer()
	{
		//턴 체인지
		if (_turnPlayer == BattleManager.en_tamer.opponentTamer)
			_turnPlayer = BattleManager.en_tamer.myTamer;
		else if(_turnPlayer == BattleManager.en_tamer.myTamer)
			_turnPlayer = BattleManager.en_tamer.opponentTamer;

		//최종소멸해야할 카드체크
		for (int i = 0; i < BattleData.finishExtinctionList.Count; i++)
		{
			GameObject card = BattleData.finishExtinctionList[i].gameObject;
			// Remove plus i-- returns i to 0 on every pass, so the loop drains
			// finishExtinctionList from the front, disabling and destroying each card, and leaves
			// the list empty.
			BattleData.finishExtinctionList.Remove(BattleData.finishExtinctionList[i--]);
			card.SetActive(false);
			Destroy(card);
		}
		yield return new WaitForSeconds(0.1f);
		System.GC.Collect();
		yield return new WaitForSeconds(0.5f);
		//턴 종료되면 관련작업 호출
		base.StartCoroutine(StartPhaseFlow());

		yield return null;
	}
	public void ResetTimer()
	{
		_displayTimer = ConfigGame.LIMITTIME;
	}

	/// <summary>
	/// Remaining time is limit minus time, and the fill is that over limit; for example, time 15 of
	/// limit 60 leaves 45 and a fill of 0.75.
	/// </summary>
	public void ServerTimerTick(int time, int limit)
	{
		_displayTimer = limit - time;


		_timerGage.fillAmount = _displayTimer / limit;
		if (_displayTimer > ConfigGame.LIMITTIME / 2f)
		{
			// Above half of LIMITTIME, t is 3·fill − 2: green at fill 1, a quarter of the way to
			// green at 0.75, and plain yellow at or below 2/3, because Color.Lerp clamps t.
			_timerGage.color = Color.Lerp(Color.yellow, Color.green, _timerGage.fillAmount - (((1f - _timerGage.fillAmount)) * 2f));
		}
		else
		{
			// At or below half, t is 1 − 2·fill: yellow at fill 0.5, halfway to red at 0.25, and
			// fully red at 0.
			_timerGage.color = Color.Lerp(Color.yellow, Color.red, 1f - _timerGage.fillAmount * 2f);
		}

		// The alarm plays on the first tick after _isWarningTime is cleared, not at a fixed time
		// remaining.
		if (!_isWarningTime)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("TurnTime_Alarm"));
			_isWarningTime = true;
		}

		// From 10 seconds down, every tick plays the hurry sound and pulses the button from scale
		// 80 back to 60.
		if (_displayTimer <= 10f)
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_Hurry"));
			iTween.ScaleTo(_turnButton, iTween.Hash("x", 80, "z", 80, "time", 0.3f));
			iTween.MoveBy(_turnButton, iTween.Hash("x", 0, "time", 0.1f));
			iTween.ScaleTo(_turnButton, iTween.Hash("x", 60, "z", 60, "time", 0.2f, "delay", 0.4f));
		}
	}
	/// <summary>
	/// Ignored while a card is dragged or a selection is still open. Otherwise the button is locked
	/// and this object is queued on the same input queue as card actions, paired with null.
	/// </summary>
	public void OnClickTurnButton()
	{
		if (Singleton<BattleManager>.GetInstance.cardUtilsCompo._currentDragCard != null)
		{
			return;
		}

		// 아직 선택되기 전일때
		if (!Singleton<BattleManager>.GetInstance._isSelectDone)
		{
			return;
		}
		//눌렀을때
		EndTurnButtonLock();
		Singleton<AssetManager>.GetInstance.LoadEffect("08_Battle_Turn_Buttn_Glow_tab", _turnButton.transform, Vector3.zero, false, true, true, GameUtiles.en_layer.UI);
		GameObject[] buffer = { gameObject, null };
		Singleton<BattleManager>.GetInstance.cardUtilsCompo._inputQueue.Enqueue(buffer);


		if(Singleton<GameData>.GetInstance.user.tutorial < 5)
		{
			Singleton<TutorialManager>.GetInstance.OnDragStart();
		}
	}

	/// <summary>
	/// PlayPhase waits on _isEndPlay and clears _isReadyOpponent with it. _isWaitDone is set in
	/// StartTurnSystemInit and cleared by EndTurnButtonLock, and _isTimerPause freezes Timer's
	/// countdown.
	/// </summary>
	public bool _isEndPlay;
	public bool _isReadyOpponent;
	public bool _isWaitDone;
	public bool _isTimerPause;

	/// <summary>
	/// The collider and glow go off before the button flips, so a second click cannot queue another
	/// end-turn input.
	/// </summary>
	public void EndTurnButtonLock()
	{
		_isWaitDone = false;
		_turnButton.transform.parent.GetComponent<BoxCollider>().enabled = false;
		_turnButtonEffect.SetActive(false);
		ChangeTurnButton(false);
	}

	public IEnumerator EndTurnButtonEvent()
	{
		//턴 종료 메시지 서버에 전송
		Singleton<NetworkManager>.GetInstance.SendEndTurn();
		yield return null;
	}
	public IEnumerator EndTurn()
	{
		// The forced card return is awaited before the turn-over message is shown.
		yield return StartCoroutine(Singleton<TurnManager>.GetInstance.CheckUserActive());
		Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.message_turnOver);
	}

	/// <summary>
	/// Turning on resets the gauge, bounces the button to scale 80, rotates it to the front after
	/// 0.4 s, and settles it at 60 between 1.4 s and 2.0 s, when its collider is re-enabled.
	/// Turning off disables the collider at once and rotates the button to 180 degrees.
	/// </summary>
	public void ChangeTurnButton(bool isActive)
	{
		
		if (isActive)
		{
			
			_timerGage.fillAmount = 1;
			_timerGage.color = Color.green;
			
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("TurnButton_On"));
			iTween.ScaleTo(_turnButton, iTween.Hash("x", 80, "z", 80, "time", 0.3f, "easetype", "easeOutElastic"));
			iTween.RotateTo(_turnButton, iTween.Hash("y", 0, "delay", 0.4f, "easetype", "easeInOutBack"));
			iTween.ScaleTo(_turnButton, iTween.Hash("x", 60, "z", 60, "time", 0.6f, "delay", 1.4f, "easetype", "easeOutElastic", "oncompletetarget", gameObject, "oncomplete", "FinishTurnButtonAnimation"));
		}
		else
		{
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("TurnButton_Off"));
			_turnButton.transform.parent.GetComponent<BoxCollider>().enabled = false;
			iTween.RotateTo(_turnButton, iTween.Hash("y", 180, "easetype", "easeInOutBack"));
		}
	}
	public void FinishTurnButtonAnimation()
	{
		_turnButton.transform.parent.GetComponent<BoxCollider>().enabled = true;
	}
	/// <summary>
	/// Shows the glow only on the local turn, and only when no hand card is highlighted, no battle
	/// card has active points left and the tamer skill effect is off; each check can only clear the
	/// flag.
	/// </summary>
	public void IsDoneActive()
	{
		if (_turnPlayer == BattleManager.en_tamer.opponentTamer) return;


		bool isAvailabe = false;
		if (Singleton<BattleManager>.GetInstance.drawHighlight._handzoneHighLight.Count > 0)
		{
			isAvailabe = false;
		}
		else
		{
			isAvailabe = true;
		}

		//최소요구사항 충족
		for (int i = 0; i < BattleBoard._myBattleZone._zone.Count; i++)
		{
			if (BattleBoard._myBattleZone._zone[i].GetComponent<Card>().currentActivepoint > 0)
			{
				isAvailabe = false;
				break;
			}
		}

		if (Singleton<TamerSkillButton>.GetInstance.buttonEffect.activeInHierarchy)
		{
			isAvailabe = false;
		}

		_turnButtonEffect.SetActive(isAvailabe);
	}


	/// <summary>
	/// battle_status doubles as the open-dialog flag, so a second press while it is giveupPopup
	/// does nothing. Practice mode pauses with timeScale 0 while the dialog is open.
	/// </summary>
	public void OnButtonDown_isExit()
	{
		/// 이미 다이얼로그 창이 열려 있으면 return (더블클릭 방지)
		if (Singleton<SceneControlManager>.GetInstance.battle_status == SceneControlManager.en_battle_status.giveupPopup)
		{
			return;
		}
		else
		{
			Singleton<SceneControlManager>.GetInstance.battle_status = SceneControlManager.en_battle_status.giveupPopup;
		}

		if (GameData.GameMode == GameElements.en_mode.practice)
		{
			//스크린 Stop
			Time.timeScale = 0;
		}

		CustomDialog Dialog = Singleton<DialogManager>.GetInstance.CreateDialog(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("LeaveGaem"), Singleton<LocalizationManager>.GetInstance.GetLanguageValue("WantGiveUP"));


		Dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("BtnCancel"), new EventDelegate(GameObject.Find("DisplayControl").GetComponent<DisplayControl>().OnExitGame_No), ButtonColorType.RED);
		Dialog.AddButton(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("GiveUp"), new EventDelegate(AbstentionYes), ButtonColorType.GREEN);

		Dialog.gameObject.transform.position = new Vector3(15f, 0f, -5f);
	}

	/// <summary>
	/// Practice mode restores timeScale from the pause set in OnButtonDown_isExit; other modes set
	/// bMyForgive instead. In every mode the result action is readied and the exit button is queued
	/// as an input.
	/// </summary>
	public void AbstentionYes()
	{
		if (GameData.GameMode == GameElements.en_mode.practice)
		{
			Time.timeScale = ConfigGame.battleSpeed;
			Time.timeScale = ConfigGame.battleSpeed;
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_GiveUp"));
		}
		else
		{
			Singleton<BattleManager>.GetInstance.bMyForgive = true;
		}

		Singleton<BattleManager>.GetInstance.resultActionCompo.ReadyAction();
		StartCoroutine(SendForgiveGame());

		// The clip name uses _myCsn plus one, so _myCsn 0 selects char1_giveup.
		StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClipOneShot("char" + Convert.ToInt32((Singleton<BattleData>.GetInstance._myCsn + 1)) + "_giveup"));

	}

	/// <summary>
	/// Queues the exit button with a null partner, the same shape the turn button uses, so giving
	/// up goes through the card input queue.
	/// </summary>
	IEnumerator SendForgiveGame()
	{
		GameObject[] input = { _battleExitButton, null };
		Singleton<BattleManager>.GetInstance.cardUtilsCompo._inputQueue.Enqueue(input);

		yield return null;
	}


	public IEnumerator BattleExit()
	{
		yield return StartCoroutine(Singleton<BattleManager>.GetInstance.EndGame(BattleManager.en_tamer.opponentTamer));
	}


	/// <summary>
	/// While _isRunTimer holds and the timer is not paused, each pass subtracts one, waits a
	/// second, then redraws the gauge against LIMITTIME with the same colour rules as
	/// ServerTimerTick. While paused, it yields one frame per pass.
	/// </summary>
	private IEnumerator Timer()
	{
		while (_isRunTimer)
		{
			if (!_isTimerPause)
			{
				// The value drops before the one-second wait, so the gauge shows each change a
				// second after it happens.
				_displayTimer--;
				yield return new WaitForSeconds(1);
				_timerGage.fillAmount = _displayTimer / ConfigGame.LIMITTIME;
				if (_displayTimer > ConfigGame.LIMITTIME / 2f)
				{
					_timerGage.color = Color.Lerp(Color.yellow, Color.green, _timerGage.fillAmount - (((1f - _timerGage.fillAmount)) * 2f));
				}
				else
				{
					_timerGage.color = Color.Lerp(Color.yellow, Color.red, 1f - _timerGage.fillAmount * 2f);
				}

				if (!_isWarningTime)
				{
					Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_TenSec"));
					_isWarningTime = true;
				}

				if (_displayTimer <= 10f)
				{
					Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_Hurry"));
					iTween.ScaleTo(_turnButton, iTween.Hash("x", 80, "z", 80, "time", 0.3f));
					iTween.MoveBy(_turnButton, iTween.Hash("x", 0, "time", 0.1f));
					iTween.ScaleTo(_turnButton, iTween.Hash("x", 60, "z", 60, "time", 0.2f, "delay", 0.4f));
				}

				// At zero on the local turn, an open selection is cancelled, a dragged card is
				// restored and dropped, and movement, arrow and highlights are cleared. The loop
				// keeps running, so this repeats each second while the value stays at or below
				// zero. On the opponent's turn the loop stops instead.
				if (_displayTimer <= 0f)
				{
					// 시간이 다 되면 강제로 종료
					if (_turnPlayer == BattleManager.en_tamer.myTamer)
					{
						if (!_isTimerPause)
						{
							if (!Singleton<BattleManager>.GetInstance._isSelectDone)
							{
								Singleton<BattleManager>.GetInstance._isUseCardCancel = true;
								Singleton<BattleManager>.GetInstance._isSelectDone = true;
								Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.message_selectCard_cancel);
								Singleton<LabelMessage>.GetInstance.ShowSkillMessage("");
							}

							GameObject dragCard = Singleton<BattleManager>.GetInstance.GetComponent<CardUtils>()._currentDragCard;
							if (dragCard != null)
							{
								dragCard.GetComponent<UIPanel>().depth = 1;
								dragCard.transform.FindChild("02_Card_Front/00_Card_Waiting").gameObject.SetActive(false);
								dragCard.transform.FindChild("02_Card_Front/01_Card_wating_Active").gameObject.SetActive(false);
								dragCard.GetComponent<Card>().SetCardViewState(CardElements.en_cardview.card_front);
								dragCard.GetComponent<CardControl>()._cardMovable = false;
								iTween.ScaleTo(dragCard, iTween.Hash("x", 1, "y", 1, "time", .4f));
								Singleton<BattleManager>.GetInstance.copyGroupCompo.DisableAllCopyCard();
								dragCard.GetComponent<CardControl>().OnDragEnd();
							}
							Singleton<BattleManager>.GetInstance.GetComponent<CreatureUtils>()._cardMovable = false;
							GameObject.Find("Spline").GetComponent<DrawArrowLine>().SetVisibleArrow(false);
							Singleton<BattleManager>.GetInstance.drawHighlight.DisabledAllHighlight();
						}
					}
					else
					{
						_isRunTimer = false;
					}
					// Clearing the flag lets the next tick play the warning sound again.
					_isWarningTime = false;
				}
			}
			yield return null;
		}
	}
}
