/*
 * Plays the visual side of a battle skill. The coroutine ActiveParticle first starts an attack
 * animation on whoever casts it: the owning tamer for magic cards, the creature model for other
 * cards, or the tamer itself. It then waits briefly and hands off to SingleParticle or
 * WideParticle according to the particle type. SingleParticle runs start, move and end phases
 * through ParticleFlow, which loads an effect through AssetManager, attaches it to a Card's
 * particlePosition slot and then either tweens it to a destination or keeps or destroys it by
 * time. The GameObject overload of ActiveParticle only spawns the arrival effect and returns it at
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 스킬 이펙트.
public class SkillParticle : Singleton<SkillParticle> {

    /// <summary>
    /// Coroutine entry point. Which branch runs depends on the proprietor's tag, and for card
    /// proprietors also on the card type and owner.
    /// </summary>
    public IEnumerator ActiveParticle(GameObject proprietor, Struct_SkillParticleInfo skillParticleInfo, GameObject target)
    {
        Card proprietorCompo = null;
        // Tags are compared against the enum member names turned into strings, so GameObject tags
        // must match those names exactly.
        if(proprietor.CompareTag(BattleManager.en_tag.card.ToString()))
        {
            proprietorCompo = proprietor.GetComponent<Card>();
            if (proprietorCompo.GetCardType() == CardElements.en_type.magic)
            {
                if(proprietorCompo.owner == BattleManager.en_tamer.myTamer)
                {
                    // For a magic card, proprietor is replaced by the owning tamer's object, so
                    // every effect step below starts from the tamer and not from the card.
                    proprietor = Singleton<BattleManager>.GetInstance.tamer_my;
                    StartCoroutine(Singleton<AnimationManager>.GetInstance.TamerAction(Singleton<BattleManager>.GetInstance.myTamerCompo.tamerModel, AnimationManager.en_tamerAction.attack03));
                }
                else if(proprietorCompo.owner == BattleManager.en_tamer.opponentTamer)
                {
                    proprietor = Singleton<BattleManager>.GetInstance.tamer_op;
                    StartCoroutine(Singleton<AnimationManager>.GetInstance.TamerAction(Singleton<BattleManager>.GetInstance.opTamerCompo.tamerModel, AnimationManager.en_tamerAction.attack03));
                }
            }
            else
            {
                // creature3D is indexed by evolutionPhase, so the animation plays on the model for
                // the card's current evolution.
                StartCoroutine(Singleton<AnimationManager>.GetInstance.CreatureAction(proprietorCompo.creature3D[proprietorCompo.evolutionPhase].transform, AnimationManager.en_action.natt01));
            }
        }
        else if(proprietor.CompareTag(BattleManager.en_tag.tamer.ToString()))
        {
            Tamer tamerCompo = proprietor.GetComponent<Tamer>();
            StartCoroutine(Singleton<AnimationManager>.GetInstance.TamerAction(tamerCompo.tamerModel, AnimationManager.en_tamerAction.attack03));
        }

        // The 0.3 second delay lets the cast animation start before any effect appears.
        yield return new WaitForSeconds(0.3f);


        // attack_place 에 따른 이펙트 타입.
        switch (skillParticleInfo.type)
        {
            // With type none, nothing is spawned and the coroutine ends after the delay.
            case SkillElements.en_Skill_Particle_type.none:
                break;

            case SkillElements.en_Skill_Particle_type.single:
                // Yielding on StartCoroutine makes ActiveParticle finish only after the awaited
                // phases of the single sequence are done.
                yield return StartCoroutine(SingleParticle(proprietor, skillParticleInfo, target));
                break;

            case SkillElements.en_Skill_Particle_type.wide:
                yield return StartCoroutine(WideParticle(proprietor, skillParticleInfo, target));
                break;
        }


    }


    //=====================================================================================
    // 도착 이펙트만 생성.
    //=====================================================================================
    public GameObject ActiveParticle(GameObject proprietor, Struct_SkillParticleInfo skillParticleInfo, SkillEffect target)
    {
        // This overload runs synchronously and returns the spawned effect. It returns null when
        // end_time is anything other than 0 or -1, or when end_subPosition is none.
        GameObject end_particle = null;

        // 특정 변화를 주는 이펙트
        if (skillParticleInfo.end_time == 0f || skillParticleInfo.end_time == -1f)
        {
            // 도착 이펙트.
            if (skillParticleInfo.end_subPosition != SkillElements.en_Skill_Particle_subPosition.none)
                end_particle = Singleton<AssetManager>.GetInstance.LoadEffect(skillParticleInfo.end_name, target.GetComponent<Card>().particlePosition[(int)skillParticleInfo.end_subPosition]
                                                                            , Vector3.zero, false, false);
        }

        return end_particle;
    }


    //=====================================================================================
    // 이펙트가 한곳을 향함.
    //=====================================================================================
    IEnumerator SingleParticle(GameObject proprietor, Struct_SkillParticleInfo skillParticleInfo, GameObject target)
    {
        

        // 출발지의 스킬 이펙트 시전.
        if (skillParticleInfo.start_flow != SkillElements.en_Skill_Particle_flow.none)
        { 
            // The start phase has no destination, so ParticleFlow only keeps or destroys the
            // effect according to start_time, and this phase is awaited.
            yield return StartCoroutine(ParticleFlow(proprietor, target, skillParticleInfo.start_name
                                            , skillParticleInfo.start_position, skillParticleInfo.start_subPosition, skillParticleInfo.start_time));
           
        }


        // 이동되는 스킬 이펙트 시전.
        if (skillParticleInfo.move_flow != SkillElements.en_Skill_Particle_flow.none)
        {
            // The move phase flies from the start slot to the end slot over move_time. It is
            // awaited, so the end phase begins only after the flight and the destruction of the
            // moving effect.
            yield return StartCoroutine(ParticleFlow(proprietor, target, skillParticleInfo.move_name, skillParticleInfo.start_position, skillParticleInfo.start_subPosition, skillParticleInfo.move_time
                                                                                        , skillParticleInfo.end_position, skillParticleInfo.end_subPosition));


        }


        // 도착지의 스킬 이펙트 시전.
        if (skillParticleInfo.end_flow != SkillElements.en_Skill_Particle_flow.none)
        {
            // Both branches start the same end phase without waiting for it. SingleParticle
            // therefore returns as soon as the end effect is launched, and that effect's lifetime
            // runs on its own.
            if (skillParticleInfo.move_flow != SkillElements.en_Skill_Particle_flow.none)
                StartCoroutine(ParticleFlow(proprietor, target, skillParticleInfo.end_name
                                            , skillParticleInfo.end_position, skillParticleInfo.end_subPosition, skillParticleInfo.end_time));
            else
                StartCoroutine(ParticleFlow(proprietor, target, skillParticleInfo.end_name
                                            , skillParticleInfo.end_position, skillParticleInfo.end_subPosition, skillParticleInfo.end_time));
        }


    }


    //=====================================================================================
    // 이펙트가 넓게 날아감.
    //=====================================================================================
    IEnumerator WideParticle(GameObject proprietor, Struct_SkillParticleInfo skillParticleInfo, GameObject target)
    {

        // 도착하는 스킬 이펙트 시전.
        if (skillParticleInfo.end_flow != SkillElements.en_Skill_Particle_flow.none)
        {

            // targetTransform stays null for end_position none, and that null is passed to
            // LoadEffect as the parent.
            Transform targetTransform = null;
            switch (skillParticleInfo.end_position)
            {
                case SkillElements.en_Skill_Particle_position.none:
                    break;

                case SkillElements.en_Skill_Particle_position.oneSelf:
                    // The sub-position enum value, cast to int, is the index into the card's
                    // particlePosition array.
                    targetTransform = proprietor.GetComponent<Card>().particlePosition[(int)skillParticleInfo.end_subPosition];
                    break;

                case SkillElements.en_Skill_Particle_position.target:
                    targetTransform = target.GetComponent<Card>().particlePosition[(int)skillParticleInfo.end_subPosition];
                    break;

                case SkillElements.en_Skill_Particle_position.targetZone:
                    Card targetCompo = target.GetComponent<Card>();
                    // targetZone resolves to the battle zone on the target owner's side. If the
                    // owner matches neither tamer, the transform stays null.
                    if (targetCompo.owner == BattleManager.en_tamer.myTamer) // 1p.
                        targetTransform = BattleBoard._myBattleZone.gameObject.transform;
                    else if (targetCompo.owner == BattleManager.en_tamer.opponentTamer) // 2p.
                        targetTransform = BattleBoard._opponentBattleZone.gameObject.transform;
                    break;

                    // battle zone 전체적으로 이펙트 시전.
                case SkillElements.en_Skill_Particle_position.zoneCenter:
                    targetTransform = Singleton<BattleBoard>.GetInstance.centerObject;
                    break;
            }

            GameObject particle = Singleton<AssetManager>.GetInstance.LoadEffect(skillParticleInfo.end_name, targetTransform, Vector3.zero, false, true);


            // 회전...
            Card proprietorCompo = proprietor.GetComponent<Card>();
            // you
            if (proprietorCompo.owner == BattleManager.en_tamer.opponentTamer)
            {
                // 상대방 쪽으로 회전.
                particle.transform.localEulerAngles = Vector3.up * 180f;
            }

        }

        // The wait is a fixed 1 second whatever the effect is. The wide effect is not destroyed
        // here.
        yield return new WaitForSeconds(1f);
    }



    /// <summary>
    /// The meaning of time depends on the call. With a targetPosition it is the flight duration,
    /// after which the effect is destroyed. Without one, BattleManager.NONE keeps the effect and
    /// waits 1 second, 0 keeps it and returns at once, and any other value waits that long and then
    /// destroys the effect.
    /// </summary>
    IEnumerator ParticleFlow(GameObject proprietor, GameObject target, string name, SkillElements.en_Skill_Particle_position startPosition, SkillElements.en_Skill_Particle_subPosition startSubPosition, float time
                            , SkillElements.en_Skill_Particle_position targetPosition = SkillElements.en_Skill_Particle_position.none
                            , SkillElements.en_Skill_Particle_subPosition targetSubPosition = SkillElements.en_Skill_Particle_subPosition.none)
    {

        // 스킬 이펙트 간의 관계. 

        // 목표 위치 부모로 등록.
        Transform parentTransform = null;
        // Only oneSelf and target give a parent. none, targetZone and zoneCenter leave
        // parentTransform null for the spawn.
        switch (startPosition)
        {
            case SkillElements.en_Skill_Particle_position.none:
                break;

            case SkillElements.en_Skill_Particle_position.oneSelf:
                parentTransform = proprietor.GetComponent<Card>().particlePosition[(int)startSubPosition];
                break;

            case SkillElements.en_Skill_Particle_position.target:
                parentTransform = target.GetComponent<Card>().particlePosition[(int)startSubPosition];
                break;

            case SkillElements.en_Skill_Particle_position.targetZone:
                break;

            case SkillElements.en_Skill_Particle_position.zoneCenter:
                break;
        }

        // The effect is spawned at the parent slot with zero offset, so where it appears depends
        // entirely on the slot resolved above.
        GameObject particle = Singleton<AssetManager>.GetInstance.LoadEffect(name, parentTransform, Vector3.zero, false, false);



        // For a card owned by the opponent tamer, the effect gets a world rotation of 180 degrees
        // about Y so it faces the other side, and one frame is yielded afterwards.
        Card proprietorCompo = proprietor.GetComponent<Card>();
        // you
        if (proprietorCompo.owner == BattleManager.en_tamer.opponentTamer)
        {
            // 상대방 쪽으로 회전.
            particle.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            yield return null;
        }



        // Only the move phase supplies a targetPosition, so only moving effects travel and are
        // then destroyed.
        if (targetPosition != SkillElements.en_Skill_Particle_position.none)
        {
            Transform targetTransform = null;
            switch (targetPosition)
            {
                case SkillElements.en_Skill_Particle_position.none:
                    break;

                case SkillElements.en_Skill_Particle_position.oneSelf:
                    targetTransform = proprietor.GetComponent<Card>().particlePosition[(int)targetSubPosition];
                    break;

                case SkillElements.en_Skill_Particle_position.target:
                    targetTransform = target.GetComponent<Card>().particlePosition[(int)targetSubPosition];
                    break;

                case SkillElements.en_Skill_Particle_position.targetZone:
                    Card targetCompo = target.GetComponent<Card>();
                    if (targetCompo.owner == BattleManager.en_tamer.myTamer) // 1p.
                        targetTransform = BattleBoard._myBattleZone.gameObject.transform;
                    else if (targetCompo.owner == BattleManager.en_tamer.opponentTamer) // 2p.
                        targetTransform = BattleBoard._opponentBattleZone.gameObject.transform;
                    break;

                case SkillElements.en_Skill_Particle_position.zoneCenter:
                    targetTransform = Singleton<BattleBoard>.GetInstance.centerObject;
                    break;
            }



            #region 이펙트 보내기!
            // The destination is the target transform's world position read at this moment, so
            // later movement of the target is not followed. easeInQuad starts slowly and speeds
            // up. For example, with time 0.5 the effect arrives after 0.5 seconds, matching the
            // wait on the next line.
            iTween.MoveTo(particle, iTween.Hash("position", targetTransform.position, "time", time, "easeType", iTween.EaseType.easeInQuad));
            yield return new WaitForSeconds(time);

            // Destroy runs right after the wait, so a travelling effect never lingers at the
            // destination.
            Destroy(particle);
            #endregion
        }
        // -1 일 때, 한직 자리 => 이 이펙트 없애지 말길.
        else
        {
            // A NONE time keeps the effect alive and only waits 1 second so the effect has time to
            // be seen. A time of 0 skips both branches, so the effect stays and the coroutine
            // returns without waiting.
            if (time == BattleManager.NONE)
                // 이펙트 가시성 확보를 위해.
                yield return new WaitForSeconds(1f);
            else if (time != 0f)
            {
                yield return new WaitForSeconds(time);
                // A positive time makes the effect exist for exactly that long before it is
                // removed.
                Destroy(particle);
            }
        }


        // The final one-frame yield also makes the coroutine pause for one frame before returning.
        yield return null;
    }

}
