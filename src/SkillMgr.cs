/*
 * Builds and upgrades the skills of one BigMap from the table data. Init groups TableSkillList
 * rows by id/100 and hands each group to a new Skill; the SkillType numbers serve as those group
 * keys. UpgradeLvl pays the current-level cost through SLongMoneyMgr, or skips payment in test
 * mode, then upgrades the skill and raises OnSkillUpgrade. The getters return 0 for a skill type
 * with no entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// 技能管理
/// </summary>
public class SkillMgr
{
    public Action <SkillType > OnSkillUpgrade;
    public enum SkillType
    {
        /// <summary>
        /// Each value except None equals the id/100 group key of its table rows, e.g. EarningRate =
        /// 1 matches ids 100 to 199.
        /// </summary>
        None,
        //收益率
        EarningRate = 1,
        //机器人挑战时间
        BossTime,
        //升级折扣
        Discount,
        //离线时间
        OutLineTime,
    }
    public int BigMap;
    public Dictionary<int, Skill> skills;
    public void Init(int bigMap)
    {
        BigMap = bigMap;
        skills = new Dictionary<int, Skill>();
        List<TableSkill> data = TableSkillList.inst.list;
        int count = data.Count;
        Dictionary<int, List<TableSkill>> dicData = new Dictionary<int, List<TableSkill>>();
        for (int i = 0; i < count; i++)
        {
            TableSkill skill = data[i];
            int sid = skill.id / 100;
            if (!dicData.ContainsKey(sid))
            {
                dicData[sid] = new List<TableSkill>();
            }
            // Rows are appended in table order, which Skill.Parse treats as level order.
            dicData[sid].Add(skill);
        }
        UtilsCollections.DicDoSomething(dicData, (int _sid, List<TableSkill> _data) =>
        {
            skills[_sid] = new Skill();
            skills[_sid].Parse(_data, bigMap);
        });
    }
    /// <summary>
    /// 升级技能
    /// </summary>
    public bool UpgradeLvl(SkillType st, int uplvl = 1)
    {
        Skill skill = GetSkill(st);
        if (skill != null)
        {
            // In test mode the || short-circuits, so UseMoney is never called and no money is
            // spent; otherwise the skill's stored cost type is cast to MoneyType and charged.
            if (SceneProjectEntry.inst.IsTest == true ||  SingerObject<SLongMoneyMgr>.inst.UseMoney(skill.GetUpLvlMoneyValue(), (SLongMoneyMgr.MoneyType)skill.GetUpLvlMoneyType()))
            {
                skill.Upgrade();
                UtilsEvent.Excute(OnSkillUpgrade, st);
                return true;
            }
        }
        return false;
    }
    public Skill GetSkill(SkillType st)
    {
        // The methods below treat a null result as a skill type with no entry.
        return UtilsCollections.GetByKey(skills, (int)st);
    }
    public int GetSkillAddValue(SkillType st)
    {
        Skill skill = GetSkill(st);
        if (skill != null)
        {
            return skill.GetCurAddValue();
        }
        return 0;
    }

    public int GetSkillLevel(SkillType st)
    {
        Skill skill = GetSkill(st);
        if (skill != null)
        {
            return skill.curLvl;
        }
        return 0;
    }

    public void Save()
    {
        // Each Skill saves itself, and a skill at level 0 writes nothing.
        UtilsCollections.DicDoSomething(skills, (int sid, Skill sk) =>
        {
            if (sk != null)
                sk.Save();
        });
    }
}
