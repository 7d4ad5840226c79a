/// <summary>
/// A saved gun's id, ownership, in-use flag and level.
/// </summary>
[System.Serializable]
public class HaveGun
{
    public int gunId;
    public bool isHave;
    public bool isUse;
    public int gunLevel;
}
