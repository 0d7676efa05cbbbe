using System;
using System.Collections.Generic;

[Serializable]
public class BattleInfo {

	public string MaxHp;
	public string Hp;
	public string Attack;
    public string Def;
    public string Sp;
    public string name;
    
	public float AtkCd = 1;
	public float curAtkCd;


	public int id;
    /// <summary>
    /// 小图标编号
    /// </summary>
    public int smallScene;
    /// <summary>
    /// 编号
    /// </summary>
    public int index;
    /// <summary>
    /// 战斗编号
    /// </summary>
	public int battleIndex;

	public BattleInfo () {
	}

}

[Serializable]
public class BattleInfoList {

	public List<BattleInfo> actors;

	public BattleInfoList () {
	}
}
