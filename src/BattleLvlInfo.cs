public class BattleLvlInfo {

	public int lvl;
    /// <summary>
    /// 敌人数量
    /// </summary>
    public int enemyCount;
    /// <summary>
    /// 头像图标
    /// </summary>
    public string icon;
}
