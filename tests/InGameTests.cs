using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class InGameTests : GameTest
{
    private readonly GameObject game;

    public InGameTests()
    {
        game = Open(EnumUIType.GamePanel);
    }

    private static GameObject Show(EnumUIType type)
    {
        UIManager.mInstance.OpenUI(type);
        Engine.Frame();
        return Panel(type);
    }

    [Fact]
    public void DefeatScreenShowsTheScoreAndAfterTwoSecondsReturnsOrGoesToTheGunStore()
    {
        Data.saveUnclockChapterI = 4;
        Data.headKillNumber = 3;
        Data.score = 20;
        Data.nomoreKillNumber = 5;
        Data.disCountGunIndex = 1;
        GameObject lost = Show(EnumUIType.LostPanel);
        Assert.Contains("GMGSDK ShowAdAndVideo slot 14", Output.ToString());
        Assert.Equal("400", TextOf(lost, "totalScore"));
        Assert.Equal("150", TextOf(lost, "price"));
        Assert.Equal("gun7", Find(lost, "gun").GetComponent<Image>().sprite.name);
        Engine.Wait(1.9f);
        Tap(lost, "returnBtn");
        Assert.False(IsOpen(EnumUIType.PanelLoading));
        Engine.Wait(0.1f);
        Tap(lost, "returnBtn");
        Engine.Wait(3);
        Assert.Equal("Clear", SceneManager.GetActiveScene().name);
        Assert.False(lost.activeSelf);
        Assert.False(game.activeSelf);
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));

        Show(EnumUIType.LostPanel);
        Engine.Wait(2);
        Tap(lost, "gunsBtn");
        Engine.Wait(3);
        Assert.True(IsOpen(EnumUIType.GunStorePagePanel));
        Assert.Equal(7, Data.selectGunid);
        Assert.Equal(EnumUIType.GunStorePagePanel, Data.uiPanels[Data.uiPanels.Count - 1]);
    }

    [Fact]
    public void PayingDiamondsRevivesAndClosesTheOffer()
    {
        Data.diamondNum = 10;
        Player.instance.life = 0;
        GameManager.instance.gamestate = GameState.Failed;
        GameObject relive = Show(EnumUIType.RelivePanel);
        Tap(relive, "payDiamond");
        Assert.False(relive.activeSelf);
        Assert.Equal(0, Data.diamondNum);
        Assert.Equal(0, PlayerPrefs.GetInt("diamondNum"));
        Assert.Equal(3, Player.instance.life);
        Assert.Equal("3", TextOf(game, "lifeText"));
        Assert.Equal(GameState.Playing, GameManager.instance.gamestate);
        Assert.DoesNotContain(EnumUIType.RelivePanel, Data.uiPanels);
    }

    [Fact]
    public void TooFewDiamondsOpenTheShopAndPause()
    {
        Data.diamondNum = 9;
        GameObject relive = Show(EnumUIType.RelivePanel);
        Tap(relive, "payDiamond");
        Assert.Equal(9, Data.diamondNum);
        Assert.True(relive.activeSelf);
        Assert.True(IsOpen(EnumUIType.GoldAndDiamondShopPanel));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Data.goldAndDiamond);
        Assert.Equal(EnumUIType.GoldAndDiamondShopPanel, Data.uiPanels[Data.uiPanels.Count - 1]);
    }

    [Fact]
    public void VideosReviveThreeTimesADay()
    {
        GameObject relive = null;
        for (int i = 0; i < 4; i++)
        {
            Player.instance.life = 0;
            relive = Show(EnumUIType.RelivePanel);
            Tap(relive, "watchVideo");
        }
        Assert.True(relive.activeSelf);
        Assert.Equal(0, Player.instance.life);
        Assert.Equal(3, Data.lastWatchVideocount);

        Data.lastWatchVideoTime = DateTime.Now.AddHours(-25).Ticks.ToString();
        Tap(relive, "watchVideo");
        Assert.False(relive.activeSelf);
        Assert.Equal(3, Player.instance.life);
        Assert.Equal(1, Data.lastWatchVideocount);
    }

    [Fact]
    public void BackOrTheCountdownsEndOpensTheDefeatScreen()
    {
        GameObject relive = Show(EnumUIType.RelivePanel);
        Tap(relive, "back");
        Assert.False(relive.activeSelf);
        Assert.True(IsOpen(EnumUIType.LostPanel));
        UIManager.mInstance.CloseUI(EnumUIType.LostPanel);

        Show(EnumUIType.RelivePanel);
        Image digit = Find(relive, "cuntDown").GetComponent<Image>();
        Assert.Equal("cuntDownNums9", digit.sprite.name);
        Engine.Wait(9.5f);
        Assert.Equal("cuntDownNums0", digit.sprite.name);
        Assert.False(IsOpen(EnumUIType.LostPanel));
        Engine.Wait(0.5f);
        Assert.False(relive.activeSelf);
        Assert.True(IsOpen(EnumUIType.LostPanel));
        Assert.DoesNotContain(EnumUIType.RelivePanel, Data.uiPanels);
    }

    [Fact]
    public void PauseSlidersAreAppliedAndStoredThenRestartAndHomeLeave()
    {
        GameObject pause = Find(game, "PausePanel");
        pause.SetActive(true);
        TimeScale.SetPause(true);
        Engine.Frame();
        Find(pause, "curSlider").GetComponent<Slider>().value = 0.8f;
        Find(pause, "voiceCurSlider").GetComponent<Slider>().value = 0.2f;
        Engine.Frame();
        Assert.Equal(8, GamePanel.instance.crossStarMoveSpeed, 3);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("crossStarMoveSpeed"));
        Assert.Equal(0.2f, SoundManager.self.bgAudioSource.volume);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("voiceCurSlider"));

        Tap(pause, "reStart");
        Engine.Wait(0.2f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.activeSelf);
        Assert.True(game.activeSelf);

        pause.SetActive(true);
        Tap(pause, "homePage");
        Engine.Wait(3);
        Assert.Equal("Clear", SceneManager.GetActiveScene().name);
        Assert.False(game.activeSelf);
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.ChoiceLevelPanel }, Data.uiPanels);
    }

    [Fact]
    public void WaveRewardPausesThenContinueOrQuitGrantsItsExp()
    {
        GameObject endless = Find(game, "EndlessLevel");
        GamePanel.instance.bociNum = 3;
        endless.SetActive(true);
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("3", TextOf(endless, "boci"));
        Assert.Equal("300", TextOf(endless, "getGold"));
        Assert.Equal("3", TextOf(endless, "getDiamond"));
        Assert.Equal("120", TextOf(endless, "getExp"));
        Tap(endless, "continueGame");
        Assert.False(endless.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("4", TextOf(game, "bociText"));
        Assert.Equal(120, Data._savePlayers.curEp);
        Assert.True(Array.Find(SceneManager.GetActiveScene().GetRootGameObjects(), go => go.name == "awardBox").activeSelf);

        endless.SetActive(true);
        Tap(endless, "quitGame");
        Assert.Equal(280, Data._savePlayers.curEp);
        Engine.Wait(3);
        Assert.Equal("Clear", SceneManager.GetActiveScene().name);
        Assert.True(IsOpen(EnumUIType.ChoiceLevelPanel));
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.ChoiceLevelPanel }, Data.uiPanels);
    }

    [Fact]
    public void WavesPastTheTableUseTheLastAward()
    {
        GameObject endless = Find(game, "EndlessLevel");
        GamePanel.instance.bociNum = 20;
        endless.SetActive(true);
        Engine.Frame();
        Assert.Equal("1500", TextOf(endless, "getGold"));
        Assert.Equal("600", TextOf(endless, "getExp"));
        Tap(endless, "continueGame");
        Assert.Equal(600, Data._savePlayers.curEp);
    }

    [Fact]
    public void WithAllEnemiesDeadOnlyQuitIsOffered()
    {
        LevelManager.instance.isLastEnemyCreatOver = true;
        GameObject endless = Find(game, "EndlessLevel");
        endless.SetActive(true);
        Engine.Frame();
        Assert.False(Find(endless, "continueGame").activeSelf);
        Assert.Equal(new Vector3(0, -93.6f, 0), Find(endless, "quitGame").transform.localPosition);
    }

    [Fact]
    public void TutorialLiftsTheStepAndPausesUntilTheGuideCloses()
    {
        Transform fire = Find(game, "FireBtn").transform;
        GameObject player = new GameObject("Player");
        player.layer = ConstData.PlayerLayer;
        Find(game, "GuideIten").SendMessage("OnTriggerEnter", player.AddComponent<Collider>());
        Engine.Frame();
        GameObject tutorial = Panel(EnumUIType.PanelTutorial);
        Assert.Same(tutorial.transform, fire.parent);
        Assert.Equal(11, fire.GetComponent<MeshRenderer>().sortingOrder);
        Assert.True(Find(tutorial, "handParentRTF").activeSelf);
        Assert.Equal(new Vector3(-300, -250, 5), Find(tutorial, "handParentRTF").transform.localPosition);
        Assert.Equal("Tap here to fire", TextOf(tutorial, "explainText"));
        Assert.Equal(new Vector3(0, -200, 0), Find(tutorial, "explainTF").transform.localPosition);
        Assert.Equal(0, Time.timeScale);
        Assert.Null(game.transform.Find("GuideIten"));

        Data.ClossGuide();
        Assert.Same(game.transform, fire.parent);
        Assert.Equal(Find(game, "bociText").transform.GetSiblingIndex() + 1, fire.GetSiblingIndex());
        Assert.Equal(2, fire.GetComponent<MeshRenderer>().sortingOrder);
        Assert.Equal(1, Time.timeScale);
        Assert.False(tutorial.activeSelf);
    }

    [Fact]
    public void GuideTalkTypesInRealTimeAndDragHintResumesTheGame()
    {
        GuidePanel guide = Find(game, "GuidePanel").GetComponent<GuidePanel>();
        TimeScale.SetPause(true);
        guide.SetTalk("Drag to aim");
        guide.Showtalk();
        Engine.Wait(0.25f);
        Assert.InRange(TextOf(game, "GuidePanel/talkMes").Length, 4, 6);
        Engine.Wait(0.5f);
        Assert.Equal("Drag to aim", TextOf(game, "GuidePanel/talkMes"));
        guide.SetDrag();
        Assert.False(guide.DragObj.activeSelf);
        Assert.False(guide.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }
}
