/*
 * Tests startup. LoadingTests builds GameTest with false, and one frame later finds PanelLoading
 * showing. TitleTests starts on PanelMain and covers the once-a-day story, with its timing and
 * next and skip controls. It also covers the title back actions, which quit through GMGSDK, and
 * Escape, which runs the top panel's back instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : GameTest
{
    public LoadingTests() : base(false)
    {
    }

    [Fact]
    public void LoadingBarClimbsThenClosesOverPanelMainWithTheUid()
    {
        // The first frame lets the loading panel show one of its talks lines.
        Engine.Frame();
        GameObject loading = Panel(EnumUIType.PanelLoading);
        Image bar = loading.GetComponent<PanelLoading>().progressImg;
        Assert.Contains(TextOf(loading, "talk"), loading.GetComponent<PanelLoading>().talks);
        Engine.Wait(0.5f);
        // Half a second in, the fill is between 0.1 and 0.9. By 0.8 seconds the percentage text
        // starts with 9.
        Assert.InRange(bar.fillAmount, 0.1f, 0.9f);
        Engine.Wait(0.3f);
        Assert.StartsWith("9", TextOf(loading, "progressNum"));
        // By 1.5 seconds the UI scene is active and the fill is back between 0.2 and 0.5 while the
        // panel stays up. Two more seconds close it over PanelMain, which shows the SDK user's
        // uid.
        Engine.Wait(0.7f);
        Assert.Equal("UI", SceneManager.GetActiveScene().name);
        Assert.InRange(bar.fillAmount, 0.2f, 0.5f);
        Assert.True(loading.activeSelf);
        Engine.Wait(2);
        Assert.False(loading.activeSelf);
        Assert.True(IsOpen(EnumUIType.PanelMain));
        Assert.Equal(GMGSDK.user.getUid(), TextOf(Panel(EnumUIType.PanelMain), "Uid"));
        Assert.Equal(new[] { EnumUIType.PanelMain }, Data.uiPanels);
    }
}

public class TitleTests : GameTest
{
    [Fact]
    public void FirstStartPlaysTheStoryOnceThenGoesStraightToLevelChoice()
    {
        GameObject main = Panel(EnumUIType.PanelMain);
        // On first start the story appears within a second, and after nine seconds it hands over
        // to level choice. It records lastShowStorytime, which must then be less than a day old.
        Tap(main, "startBtn");
        Engine.Wait(1);
        Assert.True(Find(main, "story1").activeSelf);
        Assert.StartsWith("The city", TextOf(main, "storyText"));
        Engine.Wait(8);
        Assert.False(main.activeSelf);
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));
        Assert.False(Data.JudgeTimeIsMoreOneDay(PlayerPrefs.GetString("lastShowStorytime")));

        UIManager.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        UIManager.mInstance.OpenUI(EnumUIType.PanelMain);
        // A second start in the same session skips the story, and after Restart it is skipped too.
        Tap(main, "startBtn");
        Assert.False(main.activeSelf);
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));

        Restart();
        main = Panel(EnumUIType.PanelMain);
        Tap(main, "startBtn");
        Assert.False(main.activeSelf);
        Assert.False(Find(main, "story1").activeSelf);
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));
    }

    [Fact]
    public void NextAndSkipMoveThroughTheStory()
    {
        GameObject main = Panel(EnumUIType.PanelMain);
        Tap(main, "startBtn");
        Engine.Wait(2);
        // Next moves from story1 to story2. The text is expected to reach full alpha within 0.6
        // seconds.
        Tap(main, "nextBtn");
        Assert.False(Find(main, "story1").activeSelf);
        Assert.True(Find(main, "story2").activeSelf);
        Engine.Wait(0.6f);
        Assert.Equal(1, Find(main, "storyText").GetComponent<Text>().color.a);
        Tap(main, "breakBtn");
        Assert.False(main.activeSelf);
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));
        // Waiting ten seconds after the skip checks that no later story timer pushes another
        // panel.
        Engine.Wait(10);
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.ChoiceLevelPanel }, Data.uiPanels);
    }

    [Fact]
    public void StoryPlaysAgainAfterADay()
    {
        // Moving lastShowStorytime, stored as ticks, a day back makes the story play again on the
        // next start.
        PlayerPrefs.SetString("lastShowStorytime", DateTime.Now.AddDays(-1).Ticks.ToString());
        Restart();
        Tap(Panel(EnumUIType.PanelMain), "startBtn");
        Engine.Wait(1);
        Assert.True(Find(Panel(EnumUIType.PanelMain), "story1").activeSelf);
    }

    [Fact]
    public void BackButtonAndBackKeyQuitThroughTheSdk()
    {
        Tap(Panel(EnumUIType.PanelMain), "BackBtn");
        Assert.True(Application.isQuitting);
        Assert.Contains("GMGSDK ExitGame", Output.ToString());

        // isQuitting is reset so that Escape can be shown to quit on its own.
        Application.isQuitting = false;
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void BackKeyRunsTheTopPanelsBack()
    {
        // Closing PanelMain and ChoiceLevelPanel leaves level choice recorded beneath the shop.
        // Escape must therefore run the shop's back and reopen it instead of quitting.
        UIManager.mInstance.CloseUI(EnumUIType.PanelMain);
        Open(EnumUIType.ChoiceLevelPanel);
        UIManager.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        GameObject shop = Open(EnumUIType.GoldAndDiamondShopPanel);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(shop.activeSelf);
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.ChoiceLevelPanel }, Data.uiPanels);
        Assert.False(Application.isQuitting);
    }
}
