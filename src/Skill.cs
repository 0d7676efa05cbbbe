/*
 * Holds one skill's level data, taken from TableSkill rows whose list index is the level number.
 * Parse reads the saved level from PlayerPrefs, keyed by product name, BigMap and skillId.
 * UpdateData then caches the current level's values and, below the top level, the next level's
 * values and the upgrade cost. Upgrade raises the level and refreshes the cached data; Save writes
 * the level back.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 技能数据
/// </summary>
public class Skill
{
    public int BigMap;
    public int skillId;
    public int maxLvl;
    public int curLvl;

    public string name;
    public string desc;
    public string curUnit;
    public string nextUnit;

    int moneyType;
    string moneyValue;

    int addValue;
    int nextValue;

    const string LvlSaveKey = "_SkillLvl_";
    public Dictionary<int, Money> upLvlMoneys;
    List<TableSkill> skills;
    public bool IsMax()
    {
        return maxLvl == curLvl;
    }
    public int GetUpLvlMoneyType()
    {
        return moneyType;
    }
    /// <summary>
    /// 获取升级所需要的金额
    /// </summary>
    public string GetUpLvlMoneyValue()
    {
        return moneyValue;
    }
    public int GetCurAddValue()
    {
        return addValue;
    }
    public int GetNextAddValue()
    {
        return nextValue;
    }
    public void Upgrade()
    {
        // The level is capped at maxLvl, so upgrading at the top level keeps it there and only
        // refreshes the data.
        curLvl = Mathf.Min(maxLvl, curLvl + 1);
        UpdateData();
    }
    public void Parse(List<TableSkill> _skills, int bigMap)
    {
        skills = _skills;
        if (skills != null && skills.Count > 0)
        {
            skillId = skills[0].id / 100;
            BigMap = bigMap;
            upLvlMoneys = new Dictionary<int, Money>();
            // Levels run from 0 to Count-1, and UpdateData indexes skills[curLvl], so the rows
            // must be in level order.
            maxLvl = skills.Count - 1;
            // With nothing saved, GetInt returns 0, so a skill starts at level 0.
            curLvl = PlayerPrefs.GetInt(Application.productName + LvlSaveKey + BigMap + "_" + skillId);
            UpdateData();
            for (int i = 0; i < skills.Count; i++)
            {
                int lvl = skills[i].id % (skillId * 100);
                upLvlMoneys[lvl] = new Money(skills[i].moneyType, skills[i].moneyValue);
            }
        }
    }

    void UpdateData()
    {
        addValue = skills[curLvl].value;
        curUnit = skills[curLvl].unit;
        desc = skills[curLvl].desc;
        name = skills[curLvl].name;
        if (!IsMax())
        {
            moneyType = skills[curLvl].moneyType;
            float val = 0f;
            float.TryParse(skills[curLvl].moneyValue,out val);
            // The cost is the digit string GetUnitIntFormat returns for the level's unit, times
            // the row's money value, keeping two decimals of that factor and truncating the rest.
            // Example: "1000" × 2.5 gives "2500".
            moneyValue = SLongNumberCalculator.multiply(SingerObject<SLongUnitTransform>.inst.GetUnitIntFormat(skills[curLvl].unit),   val);
            nextValue = skills[curLvl + 1].value;
            nextUnit = skills[curLvl + 1].unit;
        }
        else
        {
            // At max level the cost is "0", and nextValue and nextUnit keep whatever they last
            // held.
            moneyValue = "0";
        }
    }
    public void Save()
    {
        // Level 0 is what Parse reads when nothing is saved, so it is not written.
        if (curLvl == 0)
            return;
        PlayerPrefs.SetInt(Application.productName + LvlSaveKey + BigMap + "_" + skillId, curLvl);
    }
}
