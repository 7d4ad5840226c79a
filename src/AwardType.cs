/// <summary>
/// Award kinds read by the award page; GetGun shows a gun picture.
/// </summary>
public enum AwardType
{
    BuyGold,
    BuyDiamond,
    AwardEXP,
    DoubleExp,
    vip,
    GunsBag,
    MoneyBag,
    GetGun,
}
