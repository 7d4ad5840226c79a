/// <summary>
/// One role level's row of the role table, filled by ConfigData.
/// </summary>
public class RoleConfig
{
    public int ep;
    public int costCoin;
    public int costDaimond;
    public int levelLimit;
    public int life;
    public int Skill0UnLock;
    public int Skill1UnLock;
    public int HpAdd;
}
