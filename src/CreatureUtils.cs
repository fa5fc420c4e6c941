/*
 * Turns single-finger touches on the battle board into card selection, targeting and card-info
 * display. Update calls TouchControl each frame, which raycasts the touch and dispatches by phase
 * to TouchStart, TouchMove and TouchEnd; ClickControl does the same for the mouse. TouchStart
 * picks _selectCard and shows the arrow, and TouchMove aims the arrow and tracks _targetCard under
 * the pointer. TouchEnd then queues the pair into CardUtils' input queue, shows a rejection
 * message, hands the card to BattleManager for skill targeting, or opens the card info panel, and
 * finally clears the selection. A pool of dust effects marks touches on the empty board.
 */
using UnityEngine;
using System.Collections;

public class CreatureUtils : MonoBehaviour
{
	public Camera mainCamera;
	/// <summary>
	/// Arrow drawn from the selected card to the pointer; while its _pointer is active,
	/// MoveParticle spawns no dust.
	/// </summary>
	public DrawArrowLine _arrowLineCompo;

	/// <summary>
	/// Fetched from the same GameObject in Awake; it decides whether a card can move and receives
	/// attack pairs through _inputQueue.
	/// </summary>
	private CardUtils cardUtilsCompo;

	/// <summary>
	/// Pool of dust effects reused by MoveParticle; an entry counts as free while it is inactive.
	/// </summary>
	public GameObject[] dustParticle;

	public GameObject _cardShadow;

	private Vector3 cameraOriginPosition;

	private Vector3 _touchStartPositoin;
	public bool isCameraOccupy = false;

	/// <summary>
	/// When true, TouchEnd stops after hiding the arrow and skips targeting and skill handling;
	/// TouchStart clears it for any creature, card or tamer touch.
	/// </summary>
	public bool _isHandZoneCardTouch = false;
	private bool _mouseState = false;
	private bool _isDrag = false;
	public bool isBlockTouch = false;

	/// <summary>
	/// Set by either dialog button, or by the turn passing to the other player, to end the wait
	/// loop in ShowEvolutionDialog.
	/// </summary>
	private bool isDoneSelect = false;

	private bool isEolutionCehck = false;

	protected Vector3 _arrowStartPosition;
	protected Vector3 _arrowEndPosition;

	public bool _cardMovable = false;

	/// <summary>
	/// Card chosen at touch start; for a creature hit it is the creature's parent object. It is
	/// cleared at the end of every TouchEnd.
	/// </summary>
	private GameObject _selectCard;
	private GameObject _targetCard;
	/// <summary>
	/// Target seen on the previous move, so ring and highlight updates run only when the object
	/// under the pointer changes.
	/// </summary>
	private GameObject _targetCard_temp;

	/// <summary>
	/// Last hit seen by TouchMove, kept public so other components can read it.
	/// </summary>
	public RaycastHit stage_hit;



	void Awake()
	{
		cameraOriginPosition = mainCamera.transform.position;

		cardUtilsCompo = GetComponent<CardUtils>();
	}

	public void CreateDustParticle()
	{
		// Builds the dust pool under FloorParticleGroup; it has to run before the first board
		// touch, because MoveParticle reads every slot.
		this.dustParticle = new GameObject[5];
		string[] dusts = new string[] { "robystone_candy", "robystone", "robystone_desert", "robystone_sf","robystone_forest" };
		var dustpartilceParents = GameObject.Find("FloorParticleGroup").transform;
		for (int i = 0; i < Singleton<BattleManager>.GetInstance.creatureUtilsCompo.dustParticle.Length; i++)
		{
			this.dustParticle[i] = Singleton<AssetManager>.GetInstance.LoadEffect((dusts[0] as string), dustpartilceParents, Vector3.zero, false, false, false, GameUtiles.en_layer.none);
		}
	}
	

	/// <summary>
	/// Shows a choice dialog asking how the card should be used and polls once per frame until a
	/// choice is made. With 8 or more creatures in my battle zone only Evolution is offered;
	/// otherwise Evolution and Summon. The choice is left in isEolutionCehck.
	/// </summary>
	IEnumerator ShowEvolutionDialog()
	{
		CustomDialog evolutionDialog;
		if (BattleBoard._myBattleZone.Count >= 8)
		{
			evolutionDialog = Singleton<DialogManager>.GetInstance.CreateDialog("선택", "어떻게 사용하시겠습니까?", false);

			evolutionDialog.AddButton("진화",
				new EventDelegate(ChooseEvolution), ButtonColorType.GRAY);

		}
		else
		{
			evolutionDialog = Singleton<DialogManager>.GetInstance.CreateDialog("선택", "어떻게 사용하시겠습니까?", false);

			evolutionDialog.AddButton("진화",
				new EventDelegate(ChooseEvolution), ButtonColorType.GRAY);
			evolutionDialog.AddButton("소환",
				new EventDelegate(ChooseSummon), ButtonColorType.GRAY);
		}
		while (!isDoneSelect)
		{
			yield return null;
			//타임아웃 처리
			if (Singleton<TurnManager>.GetInstance._turnPlayer != BattleManager.en_tamer.myTamer)
			{
				// If the turn passes to the opponent before a choice is made, the wait ends and
				// isEolutionCehck keeps its previous value.
				isDoneSelect = true;
			}
		}
	}

	public void ChooseEvolution()
	{
		isDoneSelect = true;
		isEolutionCehck = true;
	}
	public void ChooseSummon()
	{
		isDoneSelect = true;
		isEolutionCehck = false;
	}

	private void TouchStart(RaycastHit hit)
	{
		// Touches over NGUI widgets are ignored, so tapping the UI never selects a board object.
		if (UICamera.hoveredObject != null)
		{
			return;
		}

		GameObject tempObject = hit.transform.gameObject;
		if (tempObject == null)
			return;

		if (tempObject.CompareTag("creature") || tempObject.CompareTag("card"))
		{
			_isHandZoneCardTouch = false;

			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonSpend", 0.001f, 1f));

			if (tempObject.CompareTag("card"))
				_selectCard = tempObject;
			else if (tempObject.CompareTag("creature"))
				_selectCard = tempObject.transform.parent.gameObject;

			// Only movable cards get the arrow and skill highlight; an immovable card stays in
			// _selectCard, so TouchEnd can still show its info.
			_cardMovable = cardUtilsCompo.IsCardMovable(_selectCard);

			if (_cardMovable)
			{
				if (_selectCard.GetComponent<Card>().zone_index == BattleBoard.en_zoneIndex.ZoneMyBattle)
				{
					Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_CardDrag", 0.001f, 1f));
					_arrowLineCompo.SetVisibleArrow(true);
					_arrowLineCompo.SetVisibleStartRing(true);
					// Hides the card's activate marker while it is being dragged from my battle
					// zone.
					_selectCard.transform.FindChild("04_Card_Creature/activate").gameObject.SetActive(false);
				}
				Singleton<SkillValidation>.GetInstance.ValidationHighLight(_selectCard);

				_arrowLineCompo.SetVisibleArrow(true);
			}
		}
		else if (tempObject.CompareTag("tamer_creature"))
		{
			_isHandZoneCardTouch = false;
			if (Singleton<BattleManager>.GetInstance._isSelectDone)
			{
				if (tempObject.transform.parent.GetComponent<Tamer>()._sequence == BattleManager.en_tamer.myTamer)
				{
					Singleton<Talkcon>.GetInstance.OnclickTamer();
				}
				else if (tempObject.transform.parent.GetComponent<Tamer>()._sequence == BattleManager.en_tamer.opponentTamer)
				{
					Singleton<Talkcon>.GetInstance.OnclickOpTamer();
				}
			}
			else
			{
				// Before selection is done, touching a tamer selects the tamer object, so TouchEnd
				// can pass it to CheckSkillTarget.
				_selectCard = tempObject.transform.parent.gameObject;
			}
		}

		// Below tutorial step 5, every touch that reaches this point is reported to the tutorial
		// as a drag start.
		if (Singleton<GameData>.GetInstance.user.tutorial < 5)
		{
			Singleton<TutorialManager>.GetInstance.OnDragStart();
		}
	}

	private void TouchMove(RaycastHit hit)
	{
		stage_hit = hit;
		MoveParticle(hit);

		// Dust is spawned even when the selection cannot move; arrow drawing and targeting need a
		// movable selection.
		if (!_cardMovable)
			return;

		if (_selectCard != null && _selectCard.CompareTag("card"))
		{
			// The arrow starts 0.1 right of the card and is dropped to height zero: a card at (2,
			// 1.5, 3) gives (2.1, 0, 3).
			_arrowStartPosition = _selectCard.transform.position + Vector3.right * 0.1f - Vector3.up * _selectCard.transform.position.y;
			if (hit.transform.tag.Equals("creature") || hit.transform.tag.Equals("tamer_creature"))
			{
				// Over a creature or tamer the end snaps to that object, shifted 0.1 left and
				// flattened the same way, and the target ring is shown.
				_arrowEndPosition = hit.transform.position - Vector3.right * 0.1f - Vector3.up * hit.transform.position.y;
				_arrowLineCompo.SetVisibleTargetRing(true);
			}
			else
			{
				_arrowEndPosition = hit.point;
				_arrowLineCompo.SetVisibleTargetRing(false);
			}

			_arrowLineCompo.SetArrowPosition(_arrowStartPosition, _arrowEndPosition);
		}
		// The hit's parent is taken as the candidate target, the same way TouchStart maps a
		// creature to its card.
		_targetCard = hit.transform.parent.gameObject;
		if (_targetCard != _targetCard_temp)
		{
			//타겟 판별
			if (_targetCard != null)
			{
				//1. 바꼈을 때 붙이기
				_arrowLineCompo.SetVisibleTargetRing(true);

				if (_targetCard.CompareTag("card") || _targetCard.CompareTag("tamer"))
				{
					// A card or tamer newly under the pointer has any active target highlight
					// switched off.
					if (_targetCard.transform.FindChild("04_Card_Creature").FindChild("targetHighlight").gameObject.activeInHierarchy)
						_targetCard.transform.FindChild("04_Card_Creature/targetHighlight").gameObject.SetActive(false);
				}
				else
				{
					if (_selectCard != null)
					{
						Singleton<SkillValidation>.GetInstance.ValidationHighLight(_selectCard);
						_arrowLineCompo.SetVisibleArrow(true);
					}
				}
			}
			if (_targetCard_temp != null)
			{
				_arrowLineCompo.SetVisibleTargetRing(false);
			}
			_targetCard_temp = _targetCard;
		}
	}

	private float lastTime;
	private void MoveParticle(RaycastHit hit)
	{
		// Throttled to one attempt per 0.2 s; lastTime advances even when no dust spawns, so a
		// blocked attempt still starts the wait.
		if (Time.time - lastTime > 0.2f)
		{
			if (hit.transform.CompareTag("board") 
				&& UICamera.hoveredObject == null 
				&& _arrowLineCompo._pointer.activeInHierarchy == false)
			{
				// Takes the first inactive pooled effect; when every pooled effect is active,
				// nothing is shown.
				for (int i = 0; i < this.dustParticle.Length; i++)
				{
					if (this.dustParticle[i].activeInHierarchy == false)
					{
						Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip(Singleton<GameData>.GetInstance.floorTouchSound, 0.001f, 1f));
						this.dustParticle[i].SetActive(true);
						this.dustParticle[i].transform.position = hit.point;
						StartCoroutine(DeActivatePaticle(this.dustParticle[i]));
						break;
					}
				}
			}
			lastTime = Time.time;
		}
	}
	/// <summary>
	/// Returns the effect to the pool after one second.
	/// </summary>
	IEnumerator DeActivatePaticle(GameObject particle)
	{
		yield return new WaitForSeconds(1f);
		particle.SetActive(false);
	}

	public void TouchEnd()
	{
		if (_selectCard != null && _selectCard.GetComponent<Card>() != null)
		{
			_selectCard.GetComponent<Card>().RefreshStatsUI();
		}
		_arrowLineCompo.SetVisibleArrow(false);

		// 손에 있는 카드일 때는 아랫 로직을 사용하지 않음.
		if (_isHandZoneCardTouch)
			return;

		if (_targetCard != null)
		{
			// A highlighted creature is a valid target, so the [selected, target] pair is queued
			// for CardUtils to resolve.
			if (Singleton<BattleManager>.GetInstance.drawHighlight._creatureHighlight.Contains(_targetCard))
			{
				GameObject[] values = { _selectCard, _targetCard };
				cardUtilsCompo._inputQueue.Enqueue(values);
			}
			else if (_targetCard.CompareTag("card"))
			{
				if (_targetCard.GetComponent<Card>().owner == BattleManager.en_tamer.opponentTamer)
				{
					// The guardian message appears only if some opponent battle-zone slot carries
					// the guardian effect, and only once however many slots do.
					for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
					{
						Transform transform = BattleBoard._opponentBattleZone._zone[i].transform;
						if (transform.FindChild("04_Card_Creature/PointGroup/center/18_guardian(Clone)") != null)
						{
							Singleton<LabelMessage>.GetInstance.AddLabelMessage(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AttackGuardianFirst"));
							break;
						}
					}
				}
				else if (_targetCard.GetComponent<Card>().owner == BattleManager.en_tamer.myTamer
					&& _selectCard != _targetCard)
				{
					// Dropping onto another friendly card gives a warning; dropping a card back
					// onto itself stays silent.
					Singleton<LabelMessage>.GetInstance.AddLabelMessage(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AttackedFriend"));
				}
				// Every rejected drop plays the reject sound, whether or not a message was shown.
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject", 0.001f, 1f));
			}
			else if (_targetCard.CompareTag("tamer"))
			{
				if (_targetCard.GetComponent<Tamer>()._sequence == BattleManager.en_tamer.myTamer
					&& _selectCard != _targetCard)
				{
					Singleton<LabelMessage>.GetInstance.AddLabelMessage(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AttackedFriend"));
				}
				else if (_targetCard.GetComponent<Tamer>()._sequence == BattleManager.en_tamer.opponentTamer)
				{
					for (int i = 0; i < BattleBoard._opponentBattleZone.Count; i++)
					{
						Transform transform = BattleBoard._opponentBattleZone._zone[i].transform;
						if (transform.FindChild("04_Card_Creature/PointGroup/center/18_guardian(Clone)") != null)
						{
							Singleton<LabelMessage>.GetInstance.AddLabelMessage(Singleton<LocalizationManager>.GetInstance.GetLanguageValue("AttackGuardianFirst"));
							break;
						}
					}
				}
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject", 0.001f, 1f));
			}
			else
			{
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_SummonReject", 0.001f, 1f));
			}
			// Clearing the target makes the next touch start fresh; _targetCard_temp is kept, so
			// the change check compares against the last target.
			_targetCard = null;
		}

		// 스킬의 종류와 플레이어의 의도를 파악
		if (!Singleton<BattleManager>.GetInstance._isSelectDone && _selectCard != null && Singleton<TurnManager>.GetInstance._turnPlayer == BattleManager.en_tamer.myTamer)
		{
			// During my turn, before selection is done, the touched object is handed to
			// BattleManager to work out skill targeting.
			Singleton<BattleManager>.GetInstance.CheckSkillTarget(_selectCard);
		}
		else if (!_isDrag && _selectCard != null && _selectCard.CompareTag("card"))
		{
			// A tap (not a drag) on a card opens the large card info; the panel is created once
			// under the 2D UI root and reused on later taps.
			if (BattleBoard.CardInfo == null)
			{
				BattleBoard.CardInfo = Instantiate(Resources.Load("Prefabs/Battle/CardInfo")) as GameObject;
				BattleBoard.CardInfo.transform.parent = GameObject.Find("UI Root (2D)").transform;
				BattleBoard.CardInfo.transform.localScale = Vector3.one;
				StartCoroutine(BattleBoard.CardInfo.GetComponent<Control_BigCardInfo>().Setdata(_selectCard.GetComponent<Card>(), _selectCard.GetComponent<Card>().evolutionPhase));
			}
			else
			{
				StartCoroutine(BattleBoard.CardInfo.GetComponent<Control_BigCardInfo>().Setdata(_selectCard.GetComponent<Card>(), _selectCard.GetComponent<Card>().evolutionPhase));
			}
		}

		if (Singleton<BattleManager>.GetInstance._isSelectDone && _selectCard != null)
		{
			// Once selection is done, the released card's creature highlight is turned off.
			Singleton<BattleManager>.GetInstance.drawHighlight.DisabledCreatureHighlight(_selectCard);
		}
		_cardMovable = false;
		_selectCard = null;
	}
	private void TouchControl()
	{
		if (Camera.main == null || isBlockTouch)
			return;

		// 터치가 있을 때
		if (Input.touchCount == 1)
		{
			// Only exactly one touch is handled, and only when the ray hits something within 100
			// units, so a release that hits nothing never reaches TouchEnd.
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100))
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					_touchStartPositoin = Input.GetTouch(0).position;
					TouchStart(hit);
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					TouchMove(hit);
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					// Movement over 10 pixels counts as a drag: a start at (100, 200) and an end
					// at (106, 208) are exactly 10 apart, so that is still a tap.
					if (Vector3.Distance(_touchStartPositoin, Input.GetTouch(0).position) > 10)
					{
						_isDrag = true;
					}
					else
					{
						_isDrag = false;
					}
					TouchEnd();
				}
			}
		}
	}

	/// <summary>
	/// Mouse version of TouchControl: button down starts, a held button moves, and release calls
	/// TouchEnd whether or not any ray hits.
	/// </summary>
	private void ClickControl()
	{
		if (Camera.main == null)
			return;

		if (isBlockTouch)
			return;

		if (Input.GetMouseButtonDown(0))
		{
			_mouseState = true;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100))
			{
				_touchStartPositoin = Input.mousePosition;
				TouchStart(hit);
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			_mouseState = false;
			if (Vector3.Distance(_touchStartPositoin, Input.mousePosition) > 10)
			{
				_isDrag = true;
			}
			else
			{
				_isDrag = false;
			}
			TouchEnd();
		}

		// TouchMove also runs on the same frame as the press, right after TouchStart.
		if (_mouseState)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100))
			{
				TouchMove(hit);
			}
		}
	}

	/// <summary>
	/// Only touch input is polled each frame.
	/// </summary>
	void Update()
	{
		TouchControl();
	}


	private bool isPinchEnd;
	private float startTime_zoomOut = 0f;


}
