using System;

/// <summary>
/// Pays for an item through the SDK's billing; the answer goes to the caller.
/// </summary>
public class Payment
{
    public static Payment Instance = new Payment();

    public void StartBuyItem(ItemIdEnum item, ItemIdEnum itemType, int payType, Action<bool> payResult)
    {
        DataManager.Instance.isPaying = true;
        GMGSDK.Pay((int)item, payResult);
    }
}
