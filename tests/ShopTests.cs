/*
 * Tests purchases: real-money items that PayAnswer approves or declines, diamond offers in the
 * gold and diamond shop, the gun store, the gun skin panel, and the discount offer on level
 * choice. The assertions imply a fresh save starts with 5000 gold and 200 diamonds, so unpaid taps
 * leave those values unchanged. Successful buys usually push AwardPagePanel, which tests close
 * with its back button before the next purchase. Shortfalls are expected to open the shop or show
 * a tip and take nothing. The last test uses Restart to check that owned items, boosts and the
 * equipped gun are saved.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void GunsBagGrantsItsGunsAndDiamondsOnlyWhenPaid()
    {
        GameObject bag = Open(EnumUIType.GunsBag);
        // With no PayAnswer(true) the payment is declined: isPaying is cleared, gun 3 is not
        // granted and diamonds stay at 200.
        Tap(bag, "buyBtn");
        Assert.False(Data.isPaying);
        Assert.False(Data._savePlayers.haveGuns[3].isHave);
        Assert.Equal(200, Data.diamondNum);
        Tap(bag, "ExitBtn");
        Assert.False(bag.activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain }, Data.uiPanels);

        // Once payment is approved, the bag grants guns 3 to 5 and 3000 diamonds (200 to 3200). It
        // then closes and pushes the award page.
        PayAnswer(true);
        Tap(Open(EnumUIType.GunsBag), "buyBtn");
        Assert.False(Data.isPaying);
        Assert.True(Data._savePlayers.haveGuns[3].isHave && Data._savePlayers.haveGuns[4].isHave && Data._savePlayers.haveGuns[5].isHave);
        Assert.Equal(3200, Data.diamondNum);
        Assert.False(bag.activeSelf);
        Assert.True(IsOpen(EnumUIType.AwardPagePanel));
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.AwardPagePanel }, Data.uiPanels);
    }

    [Fact]
    public void ShopItemsGrantTheirAmountThroughTheAwardPageOnlyWhenPaid()
    {
        GameObject shop = Open(EnumUIType.GoldAndDiamondShopPanel);
        // Unpaid, the 20000 gold item leaves gold at 5000 and opens no award page.
        Tap(shop, "goldPage/JinBi20000/btnBuy");
        Assert.Equal(5000, Data.goldNum);
        Assert.False(IsOpen(EnumUIType.AwardPagePanel));

        // Once approved, 5000 + 20000 = 25000, and the award page names the item. The approval
        // stays in effect for the 1500-diamond item, which takes diamonds from 200 to 1700 and
        // counts one diamond purchase in TaskManager.
        PayAnswer(true);
        Tap(shop, "goldPage/JinBi20000/btnBuy");
        Assert.Equal(25000, Data.goldNum);
        Assert.Equal("BuyGold 20000", TextOf(Panel(EnumUIType.AwardPagePanel), "awardText"));
        Tap(Panel(EnumUIType.AwardPagePanel), "backBtn");
        Tap(shop, "diamondBtn");
        Tap(shop, "diamondPage/Zuanshi1500/btnBuy");
        Assert.Equal(1700, Data.diamondNum);
        Assert.Equal(1, TaskManager.instence.curGetDiamondNum);
    }

    [Fact]
    public void ShopTabsSwitchAndDiamondOffersTakeTheirPrice()
    {
        GameObject shop = Open(EnumUIType.GoldAndDiamondShopPanel);
        GoldAndDiamondShopPanel panel = shop.GetComponent<GoldAndDiamondShopPanel>();
        Tap(shop, "diamondBtn");
        // The selected tab gets trueBtnImg[0] and the other gets trueBtnImg[1], and only the
        // selected page is shown.
        Assert.Same(panel.trueBtnImg[0], panel.diamondBtn.GetComponent<Image>().sprite);
        Assert.Same(panel.trueBtnImg[1], panel.goldBtn.GetComponent<Image>().sprite);
        Assert.True(panel.diamondPage.activeSelf);
        Assert.False(panel.goldPage.activeSelf);
        Tap(shop, "goldBtn");
        Assert.Same(panel.trueBtnImg[0], panel.goldBtn.GetComponent<Image>().sprite);
        Assert.True(panel.goldPage.activeSelf);

        // The experience bag takes 20 diamonds down to 5 and grants 1500 experience, so it costs
        // 15.
        Data.diamondNum = 20;
        Tap(shop, "expBagBtn");
        Assert.Equal(5, Data.diamondNum);
        Assert.Equal(1500, Data._savePlayers.curEp);
        Tap(Panel(EnumUIType.AwardPagePanel), "backBtn");
        // Starting from 150, the double-experience bag and then VIP take diamonds to 0, so
        // together they cost 150. Each offer hides itself once bought.
        Data.diamondNum = 150;
        Tap(shop, "expBagDoubleObj/expBagDoubleBtn");
        Assert.Equal(2, Data.awardExpDouble);
        Assert.False(panel.expBagDoubleObj.activeSelf);
        Tap(Panel(EnumUIType.AwardPagePanel), "backBtn");
        Tap(shop, "vipOffer/expVipBtn");
        Assert.Equal(0, Data.diamondNum);
        Assert.False(panel.expVipObj.activeSelf);
        Assert.True(GMGSDK.isVIP);
        Tap(Panel(EnumUIType.AwardPagePanel), "backBtn");
        // With 150 diamonds again, tapping both one-time offers takes nothing.
        Data.diamondNum = 150;
        Tap(shop, "vipOffer/expVipBtn");
        Tap(shop, "expBagDoubleObj/expBagDoubleBtn");
        Assert.Equal(150, Data.diamondNum);

        // timeScale is set to 0 so the test can show that the shop's back button sets it back to
        // 1.
        Time.timeScale = 0;
        Tap(shop, "backBtn");
        Assert.False(shop.activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain }, Data.uiPanels);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ShopOffersShortOfDiamondsShowTheTipAndTakeNothing()
    {
        GameObject shop = Open(EnumUIType.GoldAndDiamondShopPanel);
        Data.diamondNum = 10;
        // The tip is hidden before each tap, so every offer must show it again by itself. With 10
        // diamonds every offer is short, including the 15-diamond experience bag.
        foreach (string offer in new[] { "expBagBtn", "expBagDoubleObj/expBagDoubleBtn", "vipOffer/expVipBtn" })
        {
            Find(shop, "tip").SetActive(false);
            Tap(shop, offer);
            Assert.True(Find(shop, "tip").activeSelf);
        }
        Assert.Equal(10, Data.diamondNum);
        Assert.Equal(0, Data._savePlayers.curEp);
        Assert.False(Data.isBuyExpDoubleBag || Data.isBuyVip);
        Assert.False(IsOpen(EnumUIType.AwardPagePanel));
    }

    [Fact]
    public void GunStoreBuysWithGoldOrDiamondsAndUseEquips()
    {
        GameObject store = Open(EnumUIType.GunStorePagePanel);
        // Gun1 costs 1000 gold (5000 to 4000), and Gun8 costs 150 diamonds (200 to 50). Once a gun
        // is owned, its use button is shown.
        Tap(store, "Gun1/gunGoldBuy");
        Assert.Equal(4000, Data.goldNum);
        Assert.True(Data._savePlayers.haveGuns[1].isHave);
        Assert.True(IsOpen(EnumUIType.AwardPagePanel));
        Tap(Panel(EnumUIType.AwardPagePanel), "backBtn");
        Tap(store, "Gun8/gunDiamondBuy");
        Assert.Equal(50, Data.diamondNum);
        Assert.True(Data._savePlayers.haveGuns[8].isHave);
        Assert.True(Find(store, "Gun8/gunUse").activeSelf);

        // Use moves the equipped mark from the default Gun0 to Gun8 and sets selectGunIs to 8.
        Tap(store, "Gun8/gunUse");
        Assert.True(Find(store, "Gun8/equipped").activeSelf);
        Assert.False(Find(store, "Gun0/equipped").activeSelf);
        Assert.Equal(8, Data._savePlayers.selectGunIs);
    }

    [Fact]
    public void GunsAndSkinsShortOfMoneyAreNotBought()
    {
        GameObject store = Open(EnumUIType.GunStorePagePanel);
        // Gun2 is unaffordable with either currency. goldAndDiamond is expected to be 1 after the
        // gold button and 2 after the diamond button, and nothing is granted.
        Tap(store, "Gun2/gunGoldBuy");
        Assert.Equal(1, Data.goldAndDiamond);
        Tap(store, "Gun2/gunDiamondBuy");
        Assert.Equal(2, Data.goldAndDiamond);
        Assert.False(Data._savePlayers.haveGuns[2].isHave);
        Assert.False(IsOpen(EnumUIType.AwardPagePanel));

        // These balances are one short of the 500 gold and 50 diamond skin prices. The half-second
        // wait lets the slide finish before the next turn.
        Data.goldNum = 499;
        Data.diamondNum = 49;
        GameObject skins = Find(Open(EnumUIType.GunUpgradePanel), "GunSkinPanel");
        Tap(skins, "leftBtn");
        Tap(skins, "buyBtn");
        Assert.True(IsOpen(EnumUIType.GoldAndDiamondShopPanel));
        Tap(Panel(EnumUIType.GoldAndDiamondShopPanel), "backBtn");
        Engine.Wait(0.5f);
        Tap(skins, "leftBtn");
        Tap(skins, "buyBtn");
        Assert.True(IsOpen(EnumUIType.GoldAndDiamondShopPanel));
        Assert.False(Find(skins, "useBtn").activeSelf);
        Assert.Equal(499, Data.goldNum);
        Assert.Equal(49, Data.diamondNum);
    }

    [Fact]
    public void SkinsTurnSlotBySlotAndABoughtSkinIsStored()
    {
        GameObject skins = Find(Open(EnumUIType.GunUpgradePanel), "GunSkinPanel");
        GunSkinPanel panel = skins.GetComponent<GunSkinPanel>();
        // Turning right shows a slot priced at 50 with paySp[1]. After half a second its Skin2
        // sits at the local origin.
        Tap(skins, "rightBtn");
        Assert.Equal("50", TextOf(skins, "payNum"));
        Assert.Same(panel.paySp[1], panel.payImg.sprite);
        Engine.Wait(0.5f);
        Assert.Equal(Vector3.zero, Find(skins, "Gun0/Skin2").transform.localPosition);
        // Turning back left reaches the owned starting skin, which offers use rather than buy.
        // Turning left once more shows a 500 price.
        Tap(skins, "leftBtn");
        Assert.True(Find(skins, "useBtn").activeSelf);
        Assert.False(Find(skins, "buyBtn").activeSelf);
        Engine.Wait(0.5f);
        Tap(skins, "leftBtn");
        Assert.Equal("500", TextOf(skins, "payNum"));

        // Buying takes gold from 5000 to 4500. Use then closes the upgrade panel, and after
        // Restart the skin is still shown as owned.
        Tap(skins, "buyBtn");
        Assert.Equal(4500, Data.goldNum);
        Assert.True(Find(skins, "useBtn").activeSelf);
        Tap(skins, "useBtn");
        Assert.False(IsOpen(EnumUIType.GunUpgradePanel));
        Assert.Equal(new[] { EnumUIType.PanelMain }, Data.uiPanels);

        Restart();
        skins = Find(Open(EnumUIType.GunUpgradePanel), "GunSkinPanel");
        Tap(skins, "leftBtn");
        Assert.True(Find(skins, "useBtn").activeSelf);
        Assert.False(Find(skins, "buyBtn").activeSelf);
    }

    [Fact]
    public void DiscountOfferOpensFromItsButtonWaitsForItsAnimationThenBuysWithGoldOrDiamonds()
    {
        GameObject choice = Open(EnumUIType.ChoiceLevelPanel);
        GameObject offer = Find(choice, "RecommendPanel");
        // The offer shows the Storm Rifle for 3000 gold, with a countdown in hh:mm:ss form.
        Tap(choice, "recommendBtn");
        Assert.Equal("Storm Rifle", TextOf(offer, "gunNameText"));
        Assert.Equal("3000", TextOf(offer, "gunPriceText"));
        Assert.True(Find(offer, "goldImg").activeSelf);
        Assert.False(Find(offer, "star3").activeSelf);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", TextOf(offer, "discountTime"));
        // A tap at 0.1 seconds, while the opening animation runs, takes nothing. After 0.5 seconds
        // in total the buy goes through: 5000 - 3000 = 2000, and gun 6 is granted.
        Engine.Wait(0.1f);
        Tap(offer, "buyBtn");
        Assert.Equal(5000, Data.goldNum);
        Engine.Wait(0.4f);
        Tap(offer, "buyBtn");
        Assert.Equal(2000, Data.goldNum);
        Assert.True(Data._savePlayers.haveGuns[6].isHave);
        // Tapping buy again once the gun is owned must not open the shop, and the offer closes
        // after 0.6 seconds.
        Tap(offer, "buyBtn");
        Assert.False(IsOpen(EnumUIType.GoldAndDiamondShopPanel));
        Engine.Wait(0.6f);
        Assert.False(offer.activeSelf);

        // Ownership is cleared and the price changed to 150 diamonds only, so the diamond icon
        // shows. Buying takes 200 to 50, and the award page shows the gun6 sprite without its
        // text.
        Data._savePlayers.haveGuns[6].isHave = false;
        Data.reconmendGun[0].goldPrice = 0;
        Data.reconmendGun[0].daimendPrice = 150;
        Tap(choice, "recommendBtn");
        Assert.True(Find(offer, "diamondImg").activeSelf);
        Engine.Wait(0.5f);
        Tap(offer, "buyBtn");
        Assert.Equal(50, Data.diamondNum);
        Assert.True(Data._savePlayers.haveGuns[6].isHave);
        Assert.Equal("gun6", Find(Panel(EnumUIType.AwardPagePanel), "gunImg").GetComponent<Image>().sprite.name);
        Assert.False(Find(Panel(EnumUIType.AwardPagePanel), "awardText").activeSelf);
        Engine.Wait(0.6f);

        Tap(choice, "recommendBtn");
        Engine.Wait(0.5f);
        // Back closes the offer without charging.
        Tap(offer, "backBtn");
        Engine.Wait(0.6f);
        Assert.False(offer.activeSelf);
        Assert.Equal(50, Data.diamondNum);
    }

    [Fact]
    public void DiscountOfferShortOfGoldOrDiamondsOpensTheShop()
    {
        GameObject choice = Open(EnumUIType.ChoiceLevelPanel);
        GameObject offer = Find(choice, "RecommendPanel");
        // 2999 gold is one short of the 3000 price, so buy opens the shop.
        Data.goldNum = 2999;
        Tap(choice, "recommendBtn");
        Engine.Wait(0.5f);
        Tap(offer, "buyBtn");
        Assert.True(IsOpen(EnumUIType.GoldAndDiamondShopPanel));
        Tap(Panel(EnumUIType.GoldAndDiamondShopPanel), "backBtn");
        Engine.Wait(0.6f);

        // 149 diamonds is one short of the 150 price. Neither balance changes and the gun stays
        // unowned.
        Data.diamondNum = 149;
        Data.reconmendGun[0].goldPrice = 0;
        Data.reconmendGun[0].daimendPrice = 150;
        Tap(choice, "recommendBtn");
        Engine.Wait(0.5f);
        Tap(offer, "buyBtn");
        Assert.True(IsOpen(EnumUIType.GoldAndDiamondShopPanel));
        Assert.False(Data._savePlayers.haveGuns[6].isHave);
        Assert.Equal(149, Data.diamondNum);
        Assert.Equal(2999, Data.goldNum);
        Assert.False(IsOpen(EnumUIType.AwardPagePanel));
    }

    [Fact]
    public void PurchasesSurviveARestart()
    {
        GameObject shop = Open(EnumUIType.GoldAndDiamondShopPanel);
        // The double bag and VIP cost 150 diamonds together (200 to 50), and Gun1 costs 1000 gold
        // (5000 to 4000).
        Tap(shop, "expBagDoubleObj/expBagDoubleBtn");
        Tap(shop, "vipOffer/expVipBtn");
        Tap(Open(EnumUIType.GunStorePagePanel), "Gun1/gunGoldBuy");

        Restart();
        Assert.Equal(4000, Data.goldNum);
        Assert.Equal(50, Data.diamondNum);
        Assert.True(Data._savePlayers.haveGuns[1].isHave);
        // After Restart the double-experience flag is restored as 2, and both bought offers stay
        // hidden.
        Assert.Equal(2, Data.awardExpDouble);
        GoldAndDiamondShopPanel panel = Open(EnumUIType.GoldAndDiamondShopPanel).GetComponent<GoldAndDiamondShopPanel>();
        Assert.False(panel.expBagDoubleObj.activeSelf);
        Assert.False(panel.expVipObj.activeSelf);

        // Equipping Gun1 must also survive a restart, both as selectGunIs and as its isUse flag.
        Tap(Open(EnumUIType.GunStorePagePanel), "Gun1/gunUse");
        Restart();
        Assert.Equal(1, Data._savePlayers.selectGunIs);
        Assert.True(Data._savePlayers.haveGuns[1].isUse);
    }
}
