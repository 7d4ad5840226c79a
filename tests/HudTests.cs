using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : GameTest
{
    private readonly GameObject game;

    public HudTests()
    {
        game = Open(EnumUIType.GamePanel);
    }

    [Fact]
    public void KillScorePopupSlidesIn()
    {
        GetScorePanel.instance.CreatKillScore();
        Transform popup = GameObject.Find("getScorePanelPer").transform;
        Assert.Null(popup.parent);
        Assert.Equal(-700, popup.localPosition.x);
        Engine.Frame();
        Assert.InRange(popup.localPosition.x, -699, -311);
        Engine.Wait(0.1f);
        Assert.Equal(-310, popup.localPosition.x);
    }

    [Fact]
    public void HeadshotPopupSlidesInAndHidesAfterItsTimeUnlessReset()
    {
        GameObject head = Find(game, "HeadKillEvent");
        head.SetActive(true);
        Engine.Wait(0.3f);
        Assert.Equal(new Vector3(-310, 150, 0), head.transform.localPosition);
        Engine.Wait(0.5f);
        GamePanel.instance.resetTime = true;
        Engine.Wait(0.9f);
        Assert.True(head.activeSelf);
        Assert.False(GamePanel.instance.resetTime);
        Engine.Wait(0.2f);
        Assert.False(head.activeSelf);
        Assert.Equal(new Vector3(-705, 150, 0), head.transform.localPosition);
    }

    [Fact]
    public void KillStreakCountsThenSlidesOutAndHides()
    {
        GameObject streak = Find(game, "LastKillPanel");
        streak.SetActive(true);
        LastKillPanel panel = streak.GetComponent<LastKillPanel>();
        Engine.Wait(0.5f);
        Assert.Equal(150, streak.transform.localPosition.x);
        for (int i = 0; i < 42; i++)
        {
            panel.SetShowSkillNum();
        }
        Assert.Equal(42, panel.skillNum);
        Assert.False(panel.skillNumImgs[0].gameObject.activeSelf);
        Assert.True(panel.skillNumImgs[1].gameObject.activeSelf);
        Assert.True(panel.skillNumImgs[2].gameObject.activeSelf);
        Engine.Wait(9.9f);
        Assert.Equal(150, streak.transform.localPosition.x);
        Engine.Wait(0.7f);
        Assert.False(streak.activeSelf);
        Engine.Wait(0.5f);
        Assert.Equal(400, streak.transform.localPosition.x);
    }

    [Fact]
    public void DamageLabelFollowsItsPointThenFades()
    {
        GameObject label = Find(game, "EnemyHurtMess");
        GameObject enemy = new GameObject("enemy");
        enemy.transform.localPosition = new Vector3(3, 4, 0);
        label.GetComponent<EnemyHurtMess>().SetPostion(enemy.transform);
        label.SetActive(true);
        Engine.Frame();
        Assert.Equal(new Vector3(3, 4.2f, 1), label.transform.position);
        enemy.transform.localPosition = new Vector3(5, 6, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(5, 4.2f, 1), label.transform.position);
        Assert.Equal(1, label.GetComponent<Image>().color.a);
        Engine.Wait(1.6f);
        Assert.Equal(0, label.GetComponent<Image>().color.a);
        Assert.Equal(0, Find(label, "textObj").GetComponent<Text>().color.a);
    }

    [Fact]
    public void RisingDamageLabelRisesOnceAndStaysShown()
    {
        GameObject label = Find(game, "EnemyHurtMess");
        label.GetComponent<EnemyHurtMess>().isMove = true;
        label.GetComponent<EnemyHurtMess>().SetPostion(new GameObject("enemy").transform);
        label.SetActive(true);
        Engine.Frame();
        float y = label.transform.position.y;
        Engine.Wait(3);
        Assert.Equal(y + 50, label.transform.position.y, 3);
        Assert.Equal(1, label.GetComponent<Image>().color.a);
    }

    [Fact]
    public void SlideInMovesInPausedTimeShakesAndGoesBackOnDisable()
    {
        GameObject slide = Find(game, "IsOnEnableState");
        TimeScale.SetPause(true);
        slide.SetActive(true);
        Engine.Wait(0.3f);
        Assert.Equal(Vector3.zero, slide.transform.localPosition);
        TimeScale.SetPause(false);
        float least = 0;
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame();
            least = Math.Min(least, slide.transform.localPosition.x);
        }
        Assert.Equal(-10, least, 3);
        Assert.Equal(Vector3.zero, slide.transform.localPosition);
        slide.SetActive(false);
        Assert.Equal(new Vector3(-600, 0, 0), slide.transform.localPosition);

        slide.SetActive(true);
        Engine.Wait(0.5f);
        Assert.Equal(Vector3.zero, slide.transform.localPosition);
    }

    [Fact]
    public void IceTintFadesAfterItsLifeAndIsRestoredOnDisable()
    {
        GameObject ice = Find(game, "SetIceEffectActive");
        ice.SetActive(true);
        Material tint = ice.GetComponent<SetIceEffectActive>().meshRenderer_Materials[1].materials[0];
        Engine.Wait(0.9f);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), tint.GetColor("_TintColor"));
        Engine.Wait(1.2f);
        Assert.Equal(new Color(0, 0, 0, 0), tint.GetColor("_TintColor"));
        ice.SetActive(false);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), tint.GetColor("_TintColor"));
    }
}
