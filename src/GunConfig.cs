/// <summary>
/// One gun level's row of the gun table: its damage.
/// </summary>
public class GunConfig
{
    public int damage;
}
