/*
 * Shows and hides guardian and shield effects on creature cards and tracks which cards carry them,
 * so that all can be removed at once. Guardian effects are created on show and destroyed on hide,
 * with a break effect and sound; shield effects are created once per creature and afterwards only
 * switched on and off. Both rely on finding the spawned effect by its "(Clone)" name under the
 * card.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DrawShieldMark : MonoBehaviour {
    public List<GameObject> _guardianList;
    public List<GameObject> _shildCreatureList;

    void Awake()
    {
        _guardianList = new List<GameObject>();
        _shildCreatureList = new List<GameObject>();
    }

	public void SetVisibleGuardian(GameObject card, bool visible, bool isParticle)
	{
        try
        {
            if (visible)
            {
                if (isParticle)
                {
                    Transform particleParent = card.transform.FindChild("04_Card_Creature/02_status/").transform;
                    AssetManager.GetInstance.LoadEffect("18_Guardian", particleParent, Vector3.down * 77, false, false, true, GameUtiles.en_layer.none);
                    AudioManager.GetInstance.StartCoroutine(AudioManager.GetInstance.SetAudioClip("18_Guardian", 0.001f, 1f));
                }
                // The card is added to the list whether or not the effect is spawned.
                _guardianList.Add(card);
            }
            else
            {
                if (isParticle)
                {
                    // If the clone is missing, this throws, the exception is discarded below, and
                    // the card stays in _guardianList.
                    GameObject.Destroy(card.transform.FindChild("04_Card_Creature/02_status/18_Guardian(Clone)").gameObject);
                    Transform particleParent = card.transform.FindChild("04_Card_Creature/02_status/").transform;
                    AssetManager.GetInstance.LoadEffect("18_Guardian_Break", particleParent, Vector3.down * 77, false, true, true, GameUtiles.en_layer.none);
                    AudioManager.GetInstance.StartCoroutine(AudioManager.GetInstance.SetAudioClip("18_GuardianBreak", 0.001f, 1f));
                }
                _guardianList.Remove(card);
            }
        }
        catch(Exception)
        {

        }
	}
	
	/// <summary>
	/// Plays the break effect on each guardian without sound; a card that lacks the clone is
	/// skipped.
	/// </summary>
	public void DisableGuardian()
	{
		for (int i = 0; i < _guardianList.Count; i++)
		{
			Transform guardianEffect = _guardianList[i].transform.FindChild("04_Card_Creature/02_status/18_Guardian(Clone)");
			if (guardianEffect == null)
				continue;
			GameObject.Destroy(guardianEffect.gameObject);
			Transform particleParent = _guardianList[i].transform.FindChild("04_Card_Creature/02_status/").transform;
			AssetManager.GetInstance.LoadEffect("18_Guardian_Break", particleParent, Vector3.down * 77, false, true, true, GameUtiles.en_layer.none);
		}       
        // The list is emptied even for cards that were skipped.
        _guardianList.Clear();
	}
	
	public void SetVisibleShild(GameObject creature, bool visible)
	{
		// The effect is created on first use, even when visible is false, and then reused.
		if(creature.transform.FindChild("19_HeavensShield(Clone)") == null)
		{
			AssetManager.GetInstance.LoadEffect("19_HeavensShield", creature.transform, Vector3.down * 80, false, false, true, GameUtiles.en_layer.Default);
			AudioManager.GetInstance.StartCoroutine(AudioManager.GetInstance.SetAudioClip("19_HeavensShield", 0.001f, 1f));
		}
		
		creature.transform.FindChild("19_HeavensShield(Clone)").gameObject.SetActive(visible);

        // Showing twice adds the creature twice; hiding removes one entry.
        if(visible)
            _shildCreatureList.Add(creature);
        else
            _shildCreatureList.Remove(creature);

	}

    public void DisableAllShield()
    {
        for (int i = 0; i < _shildCreatureList.Count; i++)
        {
            if (_shildCreatureList[i].transform.FindChild("19_HeavensShield(Clone)") != null)
            {
                // Effects are deactivated, not destroyed, so SetVisibleShild can reuse them.
                _shildCreatureList[i].transform.FindChild("19_HeavensShield(Clone)").gameObject.SetActive(false);
            }
        }
        _shildCreatureList.Clear();
    }
}
