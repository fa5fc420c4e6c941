/*
 * Drives Unity legacy Animation clips and iTween tweens for battle cards, creatures and tamers,
 * mostly as coroutines that callers run and wait on. Clip methods play a clip named by an
 * en_action or en_tamerAction value and poll WaitForAnimation until it stops. Most of them then
 * fall back to the idle clip wait01. AnimationProc starts a tween and spins on the shared
 * _doAnimation flag until iTween's completion callback AnimationEnd clears it. A wait02 creature
 * action starts LoopWait2, which checks the creature again every 15 to 17 seconds and replays
 * wait02 while it is idle.
 */
using UnityEngine;
using System.Collections;
using System;

public class AnimationManager :  Singleton<AnimationManager> {
	/// <summary>
	/// Member names are passed to Animation.Play as clip names, so each must match a clip on the
	/// creature's Animation component.
	/// </summary>
	public enum en_action
	{	
		wait01,
		wait02,
		natt01,
		beshot01,
		meta01
	}
	
	public enum en_animation
	{
		moveTo,
		scaleTo,
		rotateBy,
		fadeTo
	}


	public bool _doAnimation = false;
	
	public GameObject NGUICamera;
	
	public IEnumerator AnimationProc( en_animation animationType, GameObject animationObject, Hashtable hash )	
	{	
		_doAnimation = true;

		// These defaults are written into the caller's Hashtable and stay there. The _doAnimation
		// flag is shared by every call, so any completion that reaches AnimationEnd ends all
		// waits. If the caller supplies its own oncomplete, AnimationEnd is not called and the
		// loop below waits until something else clears the flag.
		if( !hash.ContainsKey( "oncomplete" ) )
		{
			hash.Add( "oncomplete", "AnimationEnd" );
		}
		if( !hash.ContainsKey( "oncompletetarget" ) )
		{
			hash.Add( "oncompletetarget", gameObject );
		}
		
		switch( animationType )
		{
		case AnimationManager.en_animation.moveTo:
			iTween.MoveTo ( animationObject, hash );
			break;
		case AnimationManager.en_animation.scaleTo:
			iTween.ScaleTo ( animationObject, hash );
			break;
		case AnimationManager.en_animation.rotateBy:
			iTween.RotateBy ( animationObject, hash );
			break;
		case AnimationManager.en_animation.fadeTo:
			iTween.FadeTo ( animationObject, hash );
			break;
		}
		
		while( _doAnimation ) yield return null;
	}
	
	
	private void AnimationEnd()
	{
		_doAnimation = false;
	}
	

	/// <summary>
	/// Takes 2.5 seconds in all: the card turns face up, doubles in size and moves to a local spot
	/// by owner. After 1 second the dump effect plays and three front parts fade via TweenAlpha,
	/// and 1.5 seconds later the card is deactivated.
	/// </summary>
	public IEnumerator CardLitterAnimation( GameObject selectCardObj )
	{ 
		Singleton<LabelMessage>.GetInstance.AddLabelMessage(DialogMessages.message_litterCard);
		selectCardObj.GetComponent<Card>().SetCardViewState( CardElements.en_cardview.card_front );
		
		if( selectCardObj.GetComponent<Card>().owner == BattleManager.en_tamer.myTamer )
		{
			iTween.ScaleTo(selectCardObj, iTween.Hash("x", 2f, "y", 2f));
			iTween.MoveTo(selectCardObj, iTween.Hash("x", -242, "y", 84, "isLocal", true));
		}
		else if( selectCardObj.GetComponent<Card>().owner == BattleManager.en_tamer.opponentTamer )
		{
			iTween.ScaleTo(selectCardObj, iTween.Hash("x", 2f, "y", 2f));
			iTween.MoveTo(selectCardObj, iTween.Hash("x", 400, "y", 43, "isLocal", true));
		}
		
		yield return new WaitForSeconds(1f);
		
		Singleton<AssetManager>.GetInstance.LoadEffect("00_Dump_Card",null, selectCardObj.transform.position, false,true, true, GameUtiles.en_layer.UI);
		selectCardObj.transform.FindChild("02_Card_Front/01_image").GetComponent<TweenAlpha>().enabled = true;
		selectCardObj.transform.FindChild("02_Card_Front/02_card_attribute").GetComponent<TweenAlpha>().enabled = true;
		selectCardObj.transform.FindChild("02_Card_Front/03_ap_hp_bg").GetComponent<TweenAlpha>().enabled = true;
		yield return new WaitForSeconds(1.5f);
		selectCardObj.SetActive(false);
		yield break;
	}

	private void MakeItGray(Transform card_front)
	{
		card_front.GetComponent<UITexture>().shader = Resources.Load("shader/grayScale") as Shader;			//셰이더  

		return;
	}
	public void TextureToGrayScale(UITexture uiTexture)
	{
		uiTexture.shader = Resources.Load("shader/grayScale") as Shader;			//셰이더		
	}

	public enum en_tamerAction
	{
		tockon05,
		tockon01,
		tockon06,
		tockon04,
		tockon03,
		tockon02,
		wait01,
		beshot01,
		win,
		beDefeated,
		event01,
		die,
		attack01,
		attack02,
		attack03
	}


	public IEnumerator TamerAction(Transform tamer, en_tamerAction trigger)
	{
		// An en_tamerAction cast from -1 has no member name, so its ToString is "-1" and nothing
		// plays.
		if( ! trigger.ToString().Equals("-1") ) {
			Animation anim = tamer.GetComponent<Animation>();
			anim.Stop();
			anim.Play(trigger.ToString());
			yield return StartCoroutine(WaitForAnimation(tamer.GetComponent<Animation>()));
			
			// win and beDefeated restart themselves in a new coroutine while the battle result
			// reports isGameEnd, looping the clip; every other action goes back to wait01.
			if( trigger == en_tamerAction.beDefeated || trigger == en_tamerAction.win ) 
			{
				if( Singleton<BattleManager>.GetInstance.resultActionCompo.isGameEnd)
				{
					StartCoroutine(TamerAction(tamer, trigger));
				}
			} 
			else 
			{
				anim.Play(en_tamerAction.wait01.ToString());
			}
		}

		yield break;
	}
	
	public IEnumerator CreatureAction(Transform creature, en_action trigger)
	{
		if( creature != null ) 
		{
			Animation anim = creature.GetComponent<Animation>();
			
			bool isLockActive = false;
			if( Singleton<GameData>.GetInstance.user.tutorial >= 5)
			{
				Card card_Component = creature.parent.parent.GetComponent<Card>();
				for( int i = 0; i < card_Component.skillEffectList.Count; i++ )
				{
					if( card_Component.skillEffectList[i].effect == SkillElements.en_SkillEffect.LockActive ) 
					{
						isLockActive = true;
						break;
					}
				}
			}
			// A creature under LockActive (checked only from tutorial stage 5) keeps its current
			// clip instead of wait02, yet LoopWait2 is still scheduled and wait01 still follows.
			if( isLockActive && trigger == AnimationManager.en_action.wait02 )
			{
			}
			else
			{
				anim.Play(trigger.ToString());
			}

			
			if( trigger == AnimationManager.en_action.wait02 ) StartCoroutine(LoopWait2(creature));
			
			yield return StartCoroutine(WaitForAnimation(creature.GetComponent<Animation>()));
			anim.Play(en_action.wait01.ToString());			
		}
		yield break;
	}
	
	public IEnumerator LoopWait2(Transform creature)
	{
		// With integer arguments Random.Range excludes the maximum, so the delay is 15, 16 or 17
		// seconds.
		yield return new WaitForSeconds(UnityEngine.Random.Range(15, 18));

		try
		{
			Animation anim = creature.GetComponent<Animation>();
			
			float bestWeight = -1F;
			string playing = string.Empty;
			
			foreach (AnimationState state in anim)
			{
				if(state.enabled)
				{
					if (state.weight > bestWeight)
					{
						playing = state.name;
						bestWeight = state.weight;
					}
				}
			}
			
			// If the strongest enabled clip is wait01, wait02 plays, and that CreatureAction
			// schedules the next LoopWait2; any other clip just retries later. With no enabled
			// state the loop ends, and an exception in this block also ends it silently.
			if( ! playing.Equals(string.Empty))
			{
				if( playing.Equals(en_action.wait01.ToString()) )
				{
					StartCoroutine(CreatureAction(creature, en_action.wait02));
				} 
				else 
				{
					StartCoroutine(LoopWait2(creature));
				}
			}
		}
		catch{} 
	}
	
	private IEnumerator WaitForAnimation(Animation anim)
	{
		// Polls once per frame; an exception while reading isPlaying is swallowed and polling goes
		// on.
		while(true) {
			try{
				if( !anim.isPlaying ) {
					break;
				}
			}
			catch {}
			yield return null;
		}
		
		yield break;
	}



	public float GetAttackPointTime(Transform creature, bool isAttackNo1)
	{
		float point = 0;
		// The string holds two times separated by ';', or "0" for none. For example, "0.4;0.7"
		// with isAttackNo1 false gives 0.7, parsed with the invariant culture.
		string attackTime = creature.parent.parent.GetComponent<Card>().GetAttackTime();
		if( ! attackTime.Equals("0")) 
		{
			string[] attackTimeList = attackTime.Split(';');
			string time = isAttackNo1?attackTimeList[0]:attackTimeList[1];
			point = float.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
		}
		return point;
	}
	
}
