/*
 * Tests the home, sign-in, level-choice and weapon-hub menus. Each test opens panels with Open,
 * drives them with Tap, key presses or Engine time, and then checks the active flags along with
 * Data.uiPanels. The expected arrays show that list with PanelMain first and the most recently
 * opened panel last. Some tests close a panel before the action under test, so that a back action
 * has a known panel beneath it to reopen. Restart and PlayerPrefs are used where behaviour depends
 * on saved data, such as the sign-in time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void HomeMenuOpenersPushTheirPanels()
    {
        GameObject home = Open(EnumUIType.FirstPagePanel);
        // The four openers are tapped in turn without closing anything, and the home panel is
        // still expected to be tappable. Only playBtn is expected to hide it.
        Tap(home, "sevensDayBtn");
        Tap(home, "turntableBtn");
        Tap(home, "taskBtn");
        Tap(home, "gunsBtn");
        Assert.True(IsOpen(EnumUIType.SevenDaySignInPagePanel));
        Assert.True(IsOpen(EnumUIType.TurntablePanel));
        Assert.True(IsOpen(EnumUIType.TaskPanel));
        Assert.True(IsOpen(EnumUIType.GunStorePagePanel));
        Tap(home, "playBtn");
        Assert.False(home.activeSelf);
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));
        // Each opener pushes one entry in tap order on top of PanelMain and FirstPagePanel, and
        // playBtn pushes ChoiceLevelPanel last.
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.FirstPagePanel, EnumUIType.SevenDaySignInPagePanel,
            EnumUIType.TurntablePanel, EnumUIType.TaskPanel, EnumUIType.GunStorePagePanel, EnumUIType.ChoiceLevelPanel }, Data.uiPanels);
    }

    [Fact]
    public void OnlineRewardStartsTheCountdownAndWaitsForZero()
    {
        GameObject home = Open(EnumUIType.FirstPagePanel);
        Tap(home, "onLineReward");
        // After one second of Engine time the timer text is expected to read 02:58. The first tap
        // already counts as one claimed award.
        Engine.Wait(1);
        Assert.Equal("02:58", TextOf(home, "onLineTimeText"));
        Assert.Equal(1, TaskManager.instence.curGetOnlineAwardNum);
        // A tap while the countdown is still running must not count another award.
        Tap(home, "onLineReward");
        Assert.Equal(1, TaskManager.instence.curGetOnlineAwardNum);
        // Waiting 180 more seconds runs past the remaining time, and the text is expected to stop
        // at 00:00. Only then does a tap raise the count to 2.
        Engine.Wait(180);
        Assert.Equal("00:00", TextOf(home, "onLineTimeText"));
        Tap(home, "onLineReward");
        Assert.Equal(2, TaskManager.instence.curGetOnlineAwardNum);
    }

    [Fact]
    public void HomeBackPopsAndShowsTheTitle()
    {
        // PanelMain is closed first so the test can show that the home back button reopens it,
        // rather than finding it already open.
        UIManager.mInstance.CloseUI(EnumUIType.PanelMain);
        Tap(Open(EnumUIType.FirstPagePanel), "backBtn");
        Assert.False(IsOpen(EnumUIType.FirstPagePanel));
        Assert.True(IsOpen(EnumUIType.PanelMain));
        Assert.Equal(new[] { EnumUIType.PanelMain }, Data.uiPanels);
    }

    [Fact]
    public void HomeBackKeyGoesBackAndDoesNotQuit()
    {
        UIManager.mInstance.CloseUI(EnumUIType.PanelMain);
        Open(EnumUIType.FirstPagePanel);
        // Escape is only handled on the next frame. On the home panel it acts like the back
        // button, so Application.isQuitting must stay false, unlike on the title panel.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(IsOpen(EnumUIType.FirstPagePanel));
        Assert.True(IsOpen(EnumUIType.PanelMain));
        Assert.False(Application.isQuitting);
    }

    [Fact]
    public void SignInBackReopensThePanelBeneath()
    {
        // CloseUI hides ChoiceLevelPanel, yet the expected list after the back tap still holds it.
        // Sign-in back is expected to reactivate that entry.
        Open(EnumUIType.ChoiceLevelPanel);
        UIManager.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        Tap(Open(EnumUIType.SevenDaySignInPagePanel), "backBtn");
        Assert.False(IsOpen(EnumUIType.SevenDaySignInPagePanel));
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.ChoiceLevelPanel }, Data.uiPanels);
    }

    [Fact]
    public void ModePanelBackPopsTheStack()
    {
        GameObject choice = Open(EnumUIType.ChoiceLevelPanel);
        // The mode sub-panel is switched on by hand and given a frame to start. Its back button
        // then closes the whole level-choice panel, leaving only PanelMain.
        Find(choice, "LevelModelPanel").SetActive(true);
        Engine.Frame();
        Tap(choice, "LevelModelPanel/backBtn");
        Assert.False(choice.activeSelf);
        Assert.True(IsOpen(EnumUIType.PanelMain));
        Assert.Equal(new[] { EnumUIType.PanelMain }, Data.uiPanels);
    }

    [Fact]
    public void WeaponHubShowsTheGunAndOpensEachPanel()
    {
        // Setting selectGunIs to 5 before opening lets the test match the hub's gun image and name
        // sprite against guns[5].
        Data._savePlayers.selectGunIs = 5;
        GameObject hub = Open(EnumUIType.SelectGunPanel);
        Engine.Frame();
        SelecetGunPanel panel = hub.GetComponentInChildren<SelecetGunPanel>();
        Assert.Same(panel.guns[5].gunSprite, panel.gunImg1.sprite);
        Assert.Same(panel.guns[5].gunName, panel.gunName1.sprite);
        // On a fresh save, opening the hub also opens the daily sign-in panel and sets the game
        // state to ChooseGun.
        Assert.True(IsOpen(EnumUIType.SevenDaySignInPagePanel));
        Assert.Equal(GameState.ChooseGun, GameManager.instance.gamestate);

        // These are parallel arrays, and both curGun and GunsBtn lead to the gun store. The hub is
        // reopened on each pass because every tap hides it, and the target must become the last
        // list entry.
        string[] buttons = { "turntableBtn", "taskBtn", "roleUpgrade", "curGun", "GunsBtn" };
        EnumUIType[] panels = { EnumUIType.TurntablePanel, EnumUIType.TaskPanel, EnumUIType.RoleupgradePanel,
            EnumUIType.GunStorePagePanel, EnumUIType.GunStorePagePanel };
        for (int i = 0; i < buttons.Length; i++)
        {
            Open(EnumUIType.SelectGunPanel);
            Tap(hub, "SelecetGunPanel/" + buttons[i]);
            Assert.False(hub.activeSelf);
            Assert.True(IsOpen(panels[i]));
            Assert.Equal(panels[i], Data.uiPanels[Data.uiPanels.Count - 1]);
        }
        Open(EnumUIType.SelectGunPanel);
        Tap(hub, "SelecetGunPanel/backBtn");
        Assert.False(hub.activeSelf);
        Assert.True(IsOpen(EnumUIType.PanelMain));
    }

    [Fact]
    public void SignInOpensByItselfOnceADay()
    {
        // First open on a fresh save shows sign-in, and after Restart on the same day it does not.
        // Moving FirstSignTime, stored as a tick count, two days back makes it show again.
        Open(EnumUIType.SelectGunPanel);
        Engine.Frame();
        Assert.True(IsOpen(EnumUIType.SevenDaySignInPagePanel));

        Restart();
        Open(EnumUIType.SelectGunPanel);
        Engine.Frame();
        Assert.False(IsOpen(EnumUIType.SevenDaySignInPagePanel));

        PlayerPrefs.SetString("FirstSignTime", DateTime.Now.AddDays(-2).Ticks.ToString());
        Restart();
        Open(EnumUIType.SelectGunPanel);
        Engine.Frame();
        Assert.True(IsOpen(EnumUIType.SevenDaySignInPagePanel));
    }

    [Fact]
    public void OnlyAnUnlockedTabIsSelectedAndJumpsToItsLevel()
    {
        // Page2 is forced active, yet its locked tab is expected to ignore the tap and leave its
        // check mark hidden. The unlocked Page1 tab is selected, sets curLevelID to 1, shows Page1
        // and hides Page2 again.
        GameObject choice = Open(EnumUIType.ChoiceLevelPanel);
        Find(choice, "Pages/Page2").SetActive(true);
        Tap(choice, "Tabs/Page2/nomoreLevelBtn");
        Assert.False(Find(choice, "Tabs/Page2/trueImage").activeSelf);
        Tap(choice, "Tabs/Page1/nomoreLevelBtn");
        Assert.True(Find(choice, "Tabs/Page1/trueImage").activeSelf);
        Assert.Equal(1, ChoiceLevelPanel.instance.curLevelID);
        Assert.True(Find(choice, "Pages/Page1").activeSelf);
        Assert.False(Find(choice, "Pages/Page2").activeSelf);
        Assert.Equal("1", TextOf(choice, "nomoreLevelTitle"));
        Assert.Equal("Hold the line 1", TextOf(choice, "levelMessage"));
    }

    [Fact]
    public void LevelMarksFollowTheUnlockedChapter()
    {
        GameObject choice = Open(EnumUIType.ChoiceLevelPanel);
        // On a fresh save Link2 shows levelSprites[1] and Level2 is locked.
        LevelInfo link = Find(choice, "Pages/Page1/Link2").GetComponent<LevelInfo>();
        Assert.Same(link.levelSprites[1], link.GetComponent<Image>().sprite);
        Assert.False(Find(choice, "Pages/Page1/Level2").GetComponent<LevelMove>().isUnClock);

        UIManager.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        // Raising saveUnclockChapterI to 3 and reopening is expected to unlock levels up to 3, but
        // not 4. It also switches Link2 to levelSprites[2] and gives Link3 levelSprites[0].
        Data.saveUnclockChapterI = 3;
        UIManager.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
        Engine.Frame();
        Assert.True(Find(choice, "Pages/Page1/Level3").GetComponent<LevelMove>().isUnClock);
        Assert.False(Find(choice, "Pages/Page1/Level4").GetComponent<LevelMove>().isUnClock);
        Assert.Same(link.levelSprites[2], link.GetComponent<Image>().sprite);
        LevelInfo next = Find(choice, "Pages/Page1/Link3").GetComponent<LevelInfo>();
        Assert.Same(next.levelSprites[0], next.GetComponent<Image>().sprite);
    }

    [Fact]
    public void RatingPromptSendsToTheStoreOrTheComplaintDialogAndHides()
    {
        // The prompt's two buttons are checked only through the GMGSDK lines written to Output.
        // Its back button hides the prompt but keeps the level-choice panel active.
        GameObject choice = Open(EnumUIType.ChoiceLevelPanel);
        Find(choice, "PraisePage").SetActive(true);
        Engine.Frame();
        Tap(choice, "PraisePage/praiseBtn");
        Tap(choice, "PraisePage/opinionBtn");
        Assert.Contains("GMGSDK jumpToGP", Output.ToString());
        Assert.Contains("GMGSDK showComplaintDialog", Output.ToString());
        Tap(choice, "PraisePage/backBtn");
        Assert.False(Find(choice, "PraisePage").activeSelf);
        Assert.True(choice.activeSelf);
    }
}
