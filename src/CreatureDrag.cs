/*
 * Spins a creature model on drag and plays an animation on a tap or on a named request. Both
 * animation paths stop the current clip and any running animation coroutine, wait for AudioManager
 * to set the creature sound, play the clip, poll until it ends and then return to "wait01".
 * _isDrag links the press and drag callbacks so that a release ending a drag starts nothing.
 */
using UnityEngine;
using System.Collections;

public class CreatureDrag : MonoBehaviour {
    public GameObject           _creature;
    public Struct_Card_Info _cardInfo;    

	private bool				_isDrag;
	private string				aniName;

	void OnDrag(Vector2 delta)
	{
        // A drag of 20 along x turns the model -10 degrees about Y, on top of its current
        // rotation.
        _creature.transform.localRotation = Quaternion.Euler (0, -0.5f * delta.x, 0) * _creature.transform.localRotation;
	}

	void OnDragEnd()
	{
		_isDrag = true;
	}

	void OnPress(bool isPressed)
	{
		if (isPressed == true)
		{
			_isDrag = false;
		}
		else if (_isDrag == false)
		{	
			if (_creature != null)
			{
				_creature.animation.Stop();
			
				// Coroutines are started by name so that they can be stopped by name.
				StopCoroutine("StartAnimationByRnadom");
				StopCoroutine("StartAnimationByName");

				StartCoroutine("StartAnimationByRnadom");
			}
		}
	}
	
	
	public void OnClickTestButton(string _name)
	{
		if (_creature == null)
			return;
		
		_creature.animation.Stop();
		
		StopCoroutine("StartAnimationByRnadom");
		StopCoroutine("StartAnimationByName");
		
		aniName = _name;
		StartCoroutine("StartAnimationByName");
		return;
	}

	IEnumerator StartAnimationByName()
    {
        // aniName must match an en_action member name exactly, or Enum.Parse throws.
        AnimationManager.en_action action = (AnimationManager.en_action)System.Enum.Parse(typeof(AnimationManager.en_action), aniName);
        
        yield return StartCoroutine(AudioManager.GetInstance.SetCreatureAudioClip(_cardInfo.type, _cardInfo.attribute, _cardInfo.sound, _cardInfo.subSeq, action));
	
		_creature.animation.Play(aniName);
		yield return StartCoroutine(WaitForAnimation());
		_creature.animation.Play("wait01");		
	}

	public IEnumerator StartAnimationByRnadom()
	{
		string actionName = GetAnimationName(_creature.animation);
		AnimationManager.en_action action = (AnimationManager.en_action)System.Enum.Parse(typeof(AnimationManager.en_action), actionName);
        
        yield return StartCoroutine(AudioManager.GetInstance.SetCreatureAudioClip(_cardInfo.type, _cardInfo.attribute, _cardInfo.sound, _cardInfo.subSeq, action));
		
		_creature.animation.Play(actionName);
		yield return StartCoroutine(WaitForAnimation());
		_creature.animation.Play("wait01");
	}

	
	IEnumerator WaitForAnimation()
	{
		while(true)
		{
			if(_creature != null)
			{
				if(!_creature.animation.isPlaying)
					break;
			}

			yield return null;
		}
	}


	string GetAnimationName(Animation anim)
	{
		System.Collections.Generic.List<string> AnimList = new System.Collections.Generic.List<string>();

		foreach (AnimationState s in anim)
		{
			// Only these three clips count, and only when the Animation component holds them.
			if (s.name.Equals("wait02") ||s.name.Equals("natt01") ||s.name.Equals("meta01"))
				AnimList.Add(s.name);
		}
		
		return AnimList[Random.Range(0, AnimList.Count)];
	}
}
