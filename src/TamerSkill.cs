/*
 * Binds a tamer's skill record to a runnable Skill: InitData fetches the skill data by skillSeq
 * from AssetManager and builds the Skill on this GameObject through BattleUtils, and ActiveSkill
 * then runs that Skill's ActiveSkillProc(true), so InitData has to run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TamerSkill : MonoBehaviour
{
    public Tamer _tamerComponent;
    public Struct_Tamer_SkillInformation tamerSkillInfo;
    public Skill skill;

    public void InitData(Struct_Tamer_SkillInformation tamerSkill)
    {
        _tamerComponent = this.GetComponent<Tamer>();

        this.tamerSkillInfo = tamerSkill;

        string[] _skillData = Singleton<AssetManager>.GetInstance._skillDictionary[tamerSkillInfo.skillSeq];

        Skill skillObject = Singleton<BattleUtils>.GetInstance.MakeSkillObject(this.gameObject, _skillData);
        this.skill = skillObject;
    }

    public IEnumerator ActiveSkill()
    {
        yield return StartCoroutine(skill.ActiveSkillProc(true));
    }
}
