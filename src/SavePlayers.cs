/// <summary>
/// Player progress persisted as JSON under the SavePlayers key.
/// </summary>
[System.Serializable]
public class SavePlayers
{
    public int level;
    public float curEp;
    public float lastEp;
    public HaveGun[] haveGuns;
    public int selectGunIs;
}
