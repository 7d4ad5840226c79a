/// <summary>
/// Holds the layer index used for the player.
/// </summary>
public class ConstData
{
    public const int PlayerLayer = 8;
}
