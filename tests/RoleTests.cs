/*
 * Tests the role upgrade panel, the experience bar on level choice, and the role level readout and
 * idle animation on the weapon hub. UI events are sent directly, as with the drag through
 * ExecuteEvents. Engine time is advanced so that timed effects, animated fills and level-ups
 * finish before the Data fields for level, experience, gold and diamonds are checked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RoleTests : GameTest
{
    [Fact]
    public void DragTurnsTheRoleAndAFreeUpgradeShowsItsEffectForASecond()
    {
        GameObject role = Find(Open(EnumUIType.RoleupgradePanel), "Roleupgrade");
        PointerEventData drag = new PointerEventData(null);
        drag.delta = new Vector2(10, 0);
        // A drag with x delta 10 is expected to leave the role at 355 degrees on y. That is a
        // five-degree turn the other way, because Unity reports Euler angles in the 0 to 360
        // range.
        ExecuteEvents.Execute(Find(role, "slideEventTrigger"), drag, ExecuteEvents.dragHandler);
        Assert.Equal(355, Find(role, "role").transform.localEulerAngles.y, 3);
        // The first upgrade, from level 0, is shown as free.
        Assert.Equal("Free", TextOf(role, "PayNum"));

        // The effect object appears on upgrade and is hidden again after one second, and the next
        // price reads 1000.
        Tap(role, "upgradeBtn");
        Assert.True(Find(role, "efectGameobj").activeSelf);
        Engine.Wait(1);
        Assert.False(Find(role, "efectGameobj").activeSelf);
        Assert.Equal("1000", TextOf(role, "PayNum"));
        Engine.Wait(0.1f);
        Tap(role, "upgradeBtn");
        Engine.Wait(1);
        // The starting 5000 gold minus the 1000 paid for this upgrade gives 4000, and the
        // following price reads 2000.
        Assert.Equal(4000, Data.goldNum);
        Assert.Equal("2000", TextOf(role, "PayNum"));
        Tap(role, "backBtn");
        Assert.False(IsOpen(EnumUIType.RoleupgradePanel));
        Assert.Equal(new[] { EnumUIType.PanelMain }, Data.uiPanels);
    }

    [Fact]
    public void UpgradeShortOfCoinsOrDiamondsShowsTheCostAndOpensTheShop()
    {
        // The shop is opened before the upgrade panel. After the shop's back button the expected
        // list therefore keeps the shop below RoleupgradePanel.
        Open(EnumUIType.GoldAndDiamondShopPanel);
        GameObject role = Find(Open(EnumUIType.RoleupgradePanel), "Roleupgrade");
        Roleupgrade upgrade = role.GetComponent<Roleupgrade>();
        upgrade.curRoleLV = 1;
        // At level 1 the price is 1000 gold, so 999 is one short. The tap opens the shop instead
        // of upgrading.
        Data.goldNum = 999;
        Engine.Frame();
        Assert.Equal("1000", TextOf(role, "PayNum"));
        Engine.Wait(0.1f);
        Tap(role, "upgradeBtn");
        Assert.True(IsOpen(EnumUIType.GoldAndDiamondShopPanel));
        Tap(Panel(EnumUIType.GoldAndDiamondShopPanel), "backBtn");
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.GoldAndDiamondShopPanel, EnumUIType.RoleupgradePanel }, Data.uiPanels);
        Assert.True(IsOpen(EnumUIType.RoleupgradePanel));

        // At level 3 the price reads 60 and uses PaySp[1]. With 59 diamonds the tap opens the shop
        // and no effect plays.
        upgrade.curRoleLV = 3;
        Data.diamondNum = 59;
        Engine.Wait(1);
        Assert.Equal("60", TextOf(role, "PayNum"));
        Assert.Same(upgrade.PaySp[1], upgrade.PayImg.sprite);
        Tap(role, "upgradeBtn");
        Assert.True(IsOpen(EnumUIType.GoldAndDiamondShopPanel));
        Assert.False(Find(role, "efectGameobj").activeSelf);
    }

    [Fact]
    public void ExpBarFillsAndCarriesTheOverflowThroughTwoLevelsWithOneUpgradePanel()
    {
        GameObject bar = Find(Open(EnumUIType.ChoiceLevelPanel), "HPAndEPShow");
        Assert.Equal("Lv.0", TextOf(bar, "RoleLevel"));
        Assert.Equal("0/500", TextOf(bar, "EPText"));
        // An award of 1350 EXP is not applied while the award page is open. Level 0 needs 500,
        // shown as 0/500.
        Data.awardtype = AwardType.AwardEXP;
        Data.awardNum = 1350;
        Open(EnumUIType.AwardPagePanel);
        Engine.Wait(1);
        Assert.Equal(0, Data._savePlayers.level);

        Tap(Panel(EnumUIType.AwardPagePanel), "backBtn");
        // Closing the award page starts the fill: level 1 after 1.5 seconds and level 2 two
        // seconds later. The 100 left over means level 1 used 1350 - 500 - 100 = 750.
        Engine.Wait(1.5f);
        Assert.Equal(1, Data._savePlayers.level);
        Assert.True(IsOpen(EnumUIType.UpdratePanel));
        Engine.Wait(2);
        Assert.Equal(2, Data._savePlayers.level);
        Assert.Equal(100, Data._savePlayers.curEp);
        Assert.Equal("Lv.2", TextOf(bar, "RoleLevel"));
        Assert.Equal("100/1000", TextOf(bar, "EPText"));
        // 100 of 1000 is a tenth of the bar, and the full bar is 160 wide, so the width is about
        // 16.
        Assert.InRange(Find(bar, "EP").GetComponent<RectTransform>().sizeDelta.x, 16, 17.1f);
        Assert.Equal("Lv.2", TextOf(Panel(EnumUIType.UpdratePanel), "levelText"));
        // Two level-ups must still push only one UpdratePanel entry.
        Assert.Single(Data.uiPanels, EnumUIType.UpdratePanel);
    }

    [Fact]
    public void LevelStopsAtFifteenWithAFullBar()
    {
        Data._savePlayers.level = 14;
        Data._savePlayers.curEp = 9000;
        GameObject bar = Find(Open(EnumUIType.ChoiceLevelPanel), "HPAndEPShow");
        // Fifteen seconds lets the fill finish. The level is capped at 15, experience reads 5000,
        // the bar is drawn full at 160 wide and the EP text is hidden.
        Engine.Wait(15);
        Assert.Equal(15, Data._savePlayers.level);
        Assert.Equal(5000, Data._savePlayers.curEp);
        Assert.Equal("Lv.15", TextOf(bar, "RoleLevel"));
        Assert.Equal(160, Find(bar, "EP").GetComponent<RectTransform>().sizeDelta.x);
        Assert.False(Find(bar, "EPText").activeSelf);
    }

    [Fact]
    public void RoleLevelShowsTheSavedExpAndStripLength()
    {
        GameObject show = Find(Open(EnumUIType.SelectGunPanel), "ShowRoleLV");
        // A fresh save needs 500 for the next level, and the strip starts empty.
        Assert.Equal("500", TextOf(show, "totalExp"));
        Assert.Equal(0, Find(show, "ExpStrip").GetComponent<RectTransform>().sizeDelta.x);

        Data._savePlayers.level = 2;
        Data._savePlayers.curEp = 250;
        // SetSaveData stores level 2 with 250 experience so the values survive Restart.
        Data.SetSaveData();
        Restart();
        show = Find(Open(EnumUIType.SelectGunPanel), "ShowRoleLV");
        Assert.Equal("2", TextOf(show, "lv"));
        Assert.Equal("250", TextOf(show, "nowExp"));
        Assert.Equal("1000", TextOf(show, "totalExp"));
        // 250 of 1000 is a quarter, so the 65 expected implies a full strip of 260.
        Assert.Equal(65, Find(show, "ExpStrip").GetComponent<RectTransform>().sizeDelta.x, 3);
    }

    [Fact]
    public void RoleIdlesForThreeSecondsThenLooksOrTurnsItsGun()
    {
        Animator animator = Find(Open(EnumUIType.SelectGunPanel), "RoleUIShow/roleAnimi").GetComponent<Animator>();
        // Just before three seconds only the idle flag is set. After that, the XOR requires
        // exactly one of the look and gun-turn flags.
        Engine.Wait(2.9f);
        Assert.True(animator.GetBool("isIdel"));
        Assert.False(animator.GetBool("isLeftAndRightLook") || animator.GetBool("isRotateGun"));
        Engine.Wait(3.2f);
        Assert.True(animator.GetBool("isLeftAndRightLook") ^ animator.GetBool("isRotateGun"));
    }
}
