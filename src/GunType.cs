/// <summary>
/// Gun categories; only Normal is defined.
/// </summary>
public enum GunType
{
    Normal,
}
