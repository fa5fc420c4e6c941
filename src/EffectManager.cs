/*
 * Plays the visual, sound and camera effects for battle events: summoning and evolving cards,
 * attack hits, floating damage and heal numbers, camera shakes and zooms. Most methods sort an
 * integer amount into three tiers (3 or less, 4 to 7, above 7) and pick effect names, sounds,
 * label scales or shake strength from the tier. Effects are spawned through
 * AssetManager.LoadEffect, sounds are requested by starting AudioManager's SetAudioClip coroutine,
 * and motion is driven by iTween. A tier-3 ShakeCamera ends by calling OnEndShkeCamera, which
 * zooms back to the position saved in Awake; CompleteZoom then clears
 * CreatureUtils.isCameraOccupy, which ZoomCamera sets on every call.
 */
using UnityEngine;
using System.Collections;

public class EffectManager : Singleton<EffectManager> {
	
	public Camera mainCamera;
	public float originalFieldOfView;
	public Vector3 originalCameraPosition;
	
	void Awake()
	{
		// The camera's starting position is captured once so a zoom-out can return to it;
		// mainCamera must already be assigned when Awake runs.
		originalCameraPosition = mainCamera.transform.position;
		originalFieldOfView = 26f;

	}

	// 진화일때 강화의식과 함께 이펙터 효과
	public IEnumerator SummonEffect(Card card, bool isEvolution)
	{
		// All three strings start empty, and grade stays empty for starter and normal cards, so a
		// normal dragon gives the sound "Summon_Dragon" while an epic monster gives
		// "Summon_Monster_02".
		string effectName = string.Empty;
		string grade = string.Empty;
		string creatureType = string.Empty;

		if(isEvolution)
		{
			// For evolution the card's current evolutionPhase picks one name that serves as both
			// the effect and the sound.
			switch(card.evolutionPhase)
			{
				case 1:
					effectName = "10_Evolution1"; 
					Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("10_Evolution1"));
					break;
					
				case 2:
					effectName = "10_Evolution2";
					Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("10_Evolution2"));
					break;
			}
		}
		else
		{
			// The grade is read from the information entry indexed by the card's current
			// evolutionPhase.
			switch(card.information[card.evolutionPhase].grade)
			{
				case CardElements.en_grade.starter:
					effectName = "34_Summon_0";
					break;
					
				case CardElements.en_grade.normal:
					effectName = "34_Summon_0";
					break;
					
				case CardElements.en_grade.rare:
					effectName = "34_Summon_1";
					grade = "_01";
					break;
				case CardElements.en_grade.epic:
					effectName = "34_Summon_2";
					grade = "_02";
					break;
					
				case CardElements.en_grade.legendary:
					effectName = "34_Summon_3";
					grade = "_03";
					break;
			}

			// 사운드 출력
			// 드래곤 몬스터에 따른 사운드

			if(card.information[card.evolutionPhase].type == CardElements.en_type.dragon)
			{
				creatureType = "Dragon";
			}
			else
			{
				creatureType = "Monster";
			}
			
			string soundEffectName = "Summon_" + creatureType + grade;
			
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip(soundEffectName));
			// The effect name is sent to the audio coroutine too, so a summon makes two sound
			// requests.
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip(effectName));
		}
		// The effect is spawned at the card's destination flattened to y = 0, with no parent.
		Singleton<AssetManager>.GetInstance.LoadEffect(effectName, null, new Vector3(card._nextPosition.x, 0.0f,card._nextPosition.z), false);
		
		// On completion iTween calls setPreviousPosition on the card's own object.
		iTween.MoveTo(card.gameObject, iTween.Hash("time", 0.6f, "position", card._nextPosition, "oncomplete", "setPreviousPosition", "oncompletetarget", card.gameObject));
		
		// The wait matches the 0.6 second move, so a caller yielding on this coroutine resumes
		// once the card has arrived.
		yield return new WaitForSeconds(0.6f);
		
	}
	
	// 공격시 데미지에 따른 이펙터 효과
	public void DamageEffect(int damage, Vector3 position)
	{
		// Zero and negative damage fall into level 1; damage 5 gives level 2, so "02_Attack_1"
		// with the ShotSummon_02 sound.
		int shootLevel = 0;
		
		// 데미지 3이하는 레벨 1
		if(damage <= 3)
		{
			shootLevel = 1;
		}
		// 데미지 4~7은 레벨 2
		else if(damage >= 4 && damage <= 7)
		{
			shootLevel = 2;
		}
		// 그외는 레벨 3
		else
		{
			shootLevel = 3;
		}
		
		string effectName;
		
		switch(shootLevel)
		{
			case 1:
				effectName = "02_Attack_0";
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_ShotSummon_01"));
				break;
				
			case 2:
				effectName = "02_Attack_1";
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_ShotSummon_02"));
				break;
			
			case 3:
				effectName = "02_Attack_2";
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_ShotSummon_03"));
				break;
			
			default:
				effectName = "02_Attack_0";
				Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Effect_Battle_ShotSummon_01"));
				break;
		}
		Singleton<AssetManager>.GetInstance.LoadEffect(effectName, null, position, false, true, true, GameUtiles.en_layer.none);
	}
	
	//받은 데미지에 따른 숫자 이펙트
	public void DropHpNumber(GameObject creature, int damage)
	{
		// The child path must exist under the creature, or FindChild returns null and reading
		// gameObject throws.
		GameObject numberObj = creature.transform.FindChild("04_Card_Creature/DamagelHp").gameObject;
		
		numberObj.GetComponent<UILabel>().text = "-"+damage;
		
		
		float scaleSize;
		
		// The tiers match DamageEffect; tiers 1 and 2 share a background sprite and tiers 2 and 3
		// share a sound, so damage 9 gives scale 2.0, "damage3_bg" and "Damage_2".
		if(damage <= 3)
		{
			scaleSize = 1.4f;
			
			numberObj.transform.GetChild(0).GetComponent<UISprite>().spriteName = "damage2_bg";
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Damage_1"));
		}
		else if(damage >= 4 && damage <= 7)
		{
			scaleSize = 1.8f;
			
			numberObj.transform.GetChild(0).GetComponent<UISprite>().spriteName = "damage2_bg";
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Damage_2"));
		}
		else
		{
			scaleSize = 2.0f;
			
			numberObj.transform.GetChild(0).GetComponent<UISprite>().spriteName = "damage3_bg";
			Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("Damage_2"));
		}
		
		// Resetting before enabling restarts the tween even if the previous hit's animation is
		// still running; only x and y of the target scale change, z keeps its component value.
		numberObj.GetComponent<TweenScale>().ResetToBeginning();
		
		numberObj.GetComponent<TweenScale>().to.x = scaleSize;
		numberObj.GetComponent<TweenScale>().to.y = scaleSize;
		numberObj.GetComponent<TweenScale>().enabled = true;
		
		numberObj.GetComponent<TweenAlpha>().ResetToBeginning();
		numberObj.GetComponent<TweenAlpha>().enabled = true;
	}


	public void HPIncrease(GameObject creature, int hpValue)
	{
		// The creature's transform is passed as parent with Vector3.zero as the position.
		Singleton<AssetManager>.GetInstance.LoadEffect("08_Healing", creature.transform, Vector3.zero, false);
		Singleton<AudioManager>.GetInstance.StartCoroutine(Singleton<AudioManager>.GetInstance.SetAudioClip("08_Healing"));
		// This writes to LabelHp rather than the DamagelHp label used by DropHpNumber, and also
		// restarts a position tween.
		GameObject numberObj = creature.transform.FindChild("04_Card_Creature/LabelHp").gameObject;
		
		numberObj.GetComponent<UILabel>().text = "+"+hpValue;
		
		
		float scaleSize;
		
		// For example a heal of 4 scales the label to 1.6.
		if(hpValue <= 3)
		{
			scaleSize = 1.0f;
		}
		else if(hpValue >= 4 && hpValue <= 7)
		{
			scaleSize = 1.6f;
		}
		else
		{
			scaleSize = 2.0f;
		}
		
		numberObj.GetComponent<TweenScale>().ResetToBeginning();
		numberObj.GetComponent<TweenScale>().to.x = scaleSize;
		numberObj.GetComponent<TweenScale>().to.y = scaleSize;
		numberObj.GetComponent<TweenScale>().enabled = true;
		
		numberObj.GetComponent<TweenAlpha>().ResetToBeginning();
		numberObj.GetComponent<TweenAlpha>().enabled = true;
		
		numberObj.GetComponent<TweenPosition>().ResetToBeginning();
		numberObj.GetComponent<TweenPosition>().enabled = true;
	}
	
	//카메라 흔들림 효과
	public IEnumerator ShakeCamera(int damage, GameObject opponent)
	{
		//데미지에 따른 흔들림 정도
		int level;
		
		if(damage <= 3)
		{
			level = 1;
		}
		else if(damage >= 4 && damage <= 7)
		{
			level = 2;
		}
		else
		{
			level = 3;
		}


		//각 레벨당 흔들림 효과
		switch(level)
		{
			case 1:
				iTween.ShakePosition(mainCamera.gameObject, iTween.Hash("x",0.0f, "y",0.2f, "z",0.0f,"time",0.3f));
				break;
			case 2:
				iTween.ShakePosition(mainCamera.gameObject, iTween.Hash("x",0.2f, "y",0.2f, "z",0.0f, "time",0.4f));
				break;
			case 3:
				// Only this tier registers a completion callback, so only the heaviest shake leads
				// to the zoom-out in OnEndShkeCamera.
				iTween.ShakePosition(mainCamera.gameObject, iTween.Hash("x",0.3f, "y",0.3f, "z",0.3f,"time",0.8f, "oncomplete", "OnEndShkeCamera","oncompletetarget", gameObject));

				// Creatures on my zone and then the opponent's zone are punched 0.05 seconds
				// apart, skipping the opponent object, so six creatures stretch the coroutine to
				// 0.3 seconds.
				for (int i=0; i<BattleBoard._myBattleZone._zone.Count; i++) 
				{
					yield return new WaitForSeconds(0.05f);
					if(opponent != BattleBoard._myBattleZone._zone[i])
					{
						iTween.PunchPosition(BattleBoard._myBattleZone._zone[i], iTween.Hash("y",0.5f));
					}
				}

				for (int i=0; i<BattleBoard._opponentBattleZone._zone.Count; i++) 
				{
					yield return new WaitForSeconds(0.05f);

					if(opponent != BattleBoard._opponentBattleZone._zone[i])
					{
						iTween.PunchPosition(BattleBoard._opponentBattleZone._zone[i], iTween.Hash("y",0.5f));
					}
				}
				
				break;
			default:
				iTween.ShakePosition(mainCamera.gameObject, iTween.Hash("x",0.0f, "y",0.2f, "z",0.0f,"time",0.3f));
				break;
		}
	}

	public void OnEndShkeCamera(){
		// With isZoomIn false ZoomCamera ignores the position and scale and uses only the 0.4
		// second time and the ease.
		Singleton<EffectManager>.GetInstance.ZoomCamera(transform.position,false, 1.8f, 0.4f, iTween.EaseType.easeOutCubic);
	}
	
	//카메라를 줌인 줌아웃
	public void ZoomCamera(Vector3 targetPosition, bool isZoomIn,float zoomScale, float time,iTween.EaseType easeType)
	{		
		// The flag is set on every zoom, in or out, and only CompleteZoom clears it.
		Singleton<BattleManager>.GetInstance.GetComponent<CreatureUtils>().isCameraOccupy = true;

		if(isZoomIn) 
		{
			// 카메라 포지션의 경우 zoomScale에 의해서 조정
			Vector3 cameraPosition = targetPosition;
			//카메라는 대상 포지션보다 뒤에 있기때문에 back 방향벡터를 빼준다
			cameraPosition += Vector3.back * zoomScale;
			//카메라 높이 조정
			cameraPosition = new Vector3(cameraPosition.x, zoomScale, cameraPosition.z);
			iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position",cameraPosition, "time",time, "easetype", easeType));
		}
		else
		{
			// Only the zoom-out registers CompleteZoom, so after a zoom-in the flag stays set
			// until a zoom-out finishes.
			iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position",originalCameraPosition, "time",time, "easetype", easeType, "oncompletetarget", gameObject, "oncomplete", "CompleteZoom"));
		}
	}

	public void CompleteZoom()
	{
		// While _turnCount is still 0 the flag stays true after the zoom-out.
		if(Singleton<TurnManager>.GetInstance._turnCount > 0)
		{
			Singleton<BattleManager>.GetInstance.GetComponent<CreatureUtils>().isCameraOccupy = false;
		}
	}
}
