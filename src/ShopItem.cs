/*
 * Turns a click on this shop entry's buy button into a purchase of the item set in itemId. Start
 * hooks the button, OnButtonClick forwards only clicks on it, and OnClickBuy asks Payment to buy
 * the item with a callback. On success, the callback writes reward data into DataManager and opens
 * the award panel. Gold and diamond packs only stage award data here, while the bundle cases
 * change currency and save directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public ItemIdEnum itemId;
    public Button btnBuy;

    void Start()
    {
        // Registers through the shared touch listener rather than Button.onClick, so clicks come
        // in as generic event callbacks.
        EventTriggerListener.Get(btnBuy.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // The handler gets the object that was clicked, so this check forwards only the buy
        // button.
        if (go == btnBuy.gameObject)
        {
            OnClickBuy();
        }
    }

    public void OnClickBuy()
    {
        // Plays UI button sound index 3 before the purchase starts, whether or not it succeeds.
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[3]);
        // An itemId with no case here gets only the sound.
        switch (itemId)
        {
            case ItemIdEnum.JinBi20000:
                // Each case passes the item, its category and the same constant 17. The lambda
                // runs when Payment reports the result.
                Payment.Instance.StartBuyItem(ItemIdEnum.JinBi20000, ItemIdEnum.JinBi, 17, payResult =>
                {
                    // Cleared on failure as well as success, before the result is checked.
                    DataManager.Instance.isPaying = false;

                    if (payResult)
                    {
                        // The gold packs differ only in gunsp (3, 4, 5) and item id. awardNum
                        // comes from ReturnGetShopNum, and the award panel is opened and recorded
                        // in uiPanels. Currency and saving are not changed here.
                        DataManager.Instance.awardtype = AwardType.BuyGold;
                        DataManager.Instance.gunsp = 3;
                        DataManager.Instance.awardNum = DataManager.Instance.ReturnGetShopNum(ItemIdEnum.JinBi20000);
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                    }
                });
                break;
            case ItemIdEnum.JinBi65000:
                Payment.Instance.StartBuyItem(ItemIdEnum.JinBi65000, ItemIdEnum.JinBi, 17, payResult =>
                {
                    DataManager.Instance.isPaying = false;

                    if (payResult)
                    {
                        DataManager.Instance.awardtype = AwardType.BuyGold;
                        DataManager.Instance.gunsp = 4;
                        DataManager.Instance.awardNum = DataManager.Instance.ReturnGetShopNum(ItemIdEnum.JinBi65000);
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                    }
                });
                break;
            case ItemIdEnum.JinBi150000:
                Payment.Instance.StartBuyItem(ItemIdEnum.JinBi150000, ItemIdEnum.JinBi, 17, payResult =>
                {
                    DataManager.Instance.isPaying = false;

                    if (payResult)
                    {
                        DataManager.Instance.awardtype = AwardType.BuyGold;
                        DataManager.Instance.gunsp = 5;
                        DataManager.Instance.awardNum = DataManager.Instance.ReturnGetShopNum(ItemIdEnum.JinBi150000);
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                    }
                });
                break;
            case ItemIdEnum.ZuanShi165:
                Payment.Instance.StartBuyItem(ItemIdEnum.ZuanShi165, ItemIdEnum.ZuanShi, 17, payResult =>
                {
                    DataManager.Instance.isPaying = false;

                    if (payResult)
                    {
                        // The diamond packs mirror the gold ones with gunsp 0, 1, 2. They also
                        // increment the task counter by one per purchase, not by the number of
                        // diamonds.
                        DataManager.Instance.awardtype = AwardType.BuyDiamond;
                        DataManager.Instance.gunsp = 0;
                        DataManager.Instance.awardNum = DataManager.Instance.ReturnGetShopNum(ItemIdEnum.ZuanShi165);
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                        TaskManager.instence.curGetDiamondNum++;
                    }
                });
                break;
            case ItemIdEnum.ZuanShi715:
                Payment.Instance.StartBuyItem(ItemIdEnum.ZuanShi715, ItemIdEnum.ZuanShi, 17, payResult =>
                {
                    DataManager.Instance.isPaying = false;

                    if (payResult)
                    {
                        DataManager.Instance.awardtype = AwardType.BuyDiamond;
                        DataManager.Instance.gunsp = 1;
                        DataManager.Instance.awardNum = DataManager.Instance.ReturnGetShopNum(ItemIdEnum.ZuanShi715);
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                        TaskManager.instence.curGetDiamondNum++;
                    }
                });
                break;
            case ItemIdEnum.Zuanshi1500:
                Payment.Instance.StartBuyItem(ItemIdEnum.Zuanshi1500, ItemIdEnum.ZuanShi, 17, payResult =>
                {
                    DataManager.Instance.isPaying = false;

                    if (payResult)
                    {
                        DataManager.Instance.awardtype = AwardType.BuyDiamond;
                        DataManager.Instance.gunsp = 2;
                        DataManager.Instance.awardNum = DataManager.Instance.ReturnGetShopNum(ItemIdEnum.Zuanshi1500);
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                        TaskManager.instence.curGetDiamondNum++;
                    }
                });
                break;
            case ItemIdEnum.Vip:
                Payment.Instance.StartBuyItem(ItemIdEnum.Vip, ItemIdEnum.Vip, 17, payResult =>
                {
                    DataManager.Instance.isPaying = false;

                    if (payResult)
                    {
                        // Hides the parent object, so this entry's container disappears once VIP
                        // is owned.
                        transform.parent.gameObject.SetActive(false);
                        DataManager.Instance.isBuyVip = true;
                        // Saves the VIP flag before any UI opens.
                        DataManager.Instance.SetSaveData();
                        DataManager.Instance.awardtype = AwardType.vip;
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                        // Reports the new VIP status to the SDK after the award panel opens.
                        GMGSDK.SetIsVIP(true);
                    }
                });
                break;
            case ItemIdEnum.GunsBag:
                Payment.Instance.StartBuyItem(ItemIdEnum.GunsBag, ItemIdEnum.GunsBag, 17, payResult =>
                {
                    DataManager.Instance.isPaying = false;

                    if (payResult)
                    {
                        // Marks the three guns listed in gunsBagId[0..2] as owned in the save
                        // data. The list must hold at least three valid indices into haveGuns.
                        DataManager.Instance._savePlayers.haveGuns[DataManager.Instance.gunsBagId[0]].isHave = true;
                        DataManager.Instance._savePlayers.haveGuns[DataManager.Instance.gunsBagId[1]].isHave = true;
                        DataManager.Instance._savePlayers.haveGuns[DataManager.Instance.gunsBagId[2]].isHave = true;
                        // Adds 3000 diamonds directly, then saves, so the award panel only
                        // displays the result.
                        DataManager.Instance.diamondNum += 3000;
                        DataManager.Instance.isBuyGunsBag = true;
                        DataManager.Instance.SetSaveData();
                        DataManager.Instance.awardtype = AwardType.GunsBag;
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                    }
                });
                break;
            case ItemIdEnum.Moneybag:
                Payment.Instance.StartBuyItem(ItemIdEnum.Moneybag, ItemIdEnum.Moneybag, 17, payResult =>
                {
                    DataManager.Instance.isPaying = false;

                    if (payResult)
                    {
                        // Adds 6500 diamonds and 50000 gold, then saves, before the award panel
                        // opens.
                        DataManager.Instance.diamondNum += 6500;
                        DataManager.Instance.goldNum += 50000;
                        DataManager.Instance.SetSaveData();
                        DataManager.Instance.awardtype = AwardType.MoneyBag;
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                        DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                    }
                });
                break;
        }
    }
}
