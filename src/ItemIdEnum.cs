/// <summary>
/// Shop items; a number in the name is the amount ReturnGetShopNum gives.
/// </summary>
public enum ItemIdEnum
{
    JinBi,
    JinBi20000,
    JinBi65000,
    JinBi150000,
    ZuanShi,
    ZuanShi165,
    ZuanShi715,
    Zuanshi1500,
    Vip,
    GunsBag,
    Moneybag,
    Exp,
    DoubleExpBag,
    Relive,
}
