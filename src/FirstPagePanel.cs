/*
 * Acts as a hub panel whose buttons open sub-panels. Most sub-panels are pushed onto
 * DataManager.uiPanels, which serves as a navigation stack. SetBack closes the last entry in that
 * list, pops it and reopens PanelMain. SetBack is also registered in UIManager.PanelAction while
 * the panel is enabled, so it can be called from outside the panel. Update copies the online-time
 * string into its text every frame. The online reward button works only after that timer has
 * reached zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FirstPagePanel : MonoBehaviour
{
    public static FirstPagePanel instance;
    public Button backBtn;
    public Button onLineReward;
    public Button sevensDayBtn;
    public Button turntableBtn;
    public Button taskBtn;
    public Button gunsBtn;
    public Button playBtn;
    public Text onLineTimeText;

    // Use this for initialization
    void Start()
    {
        #region 按钮点击事件

        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(onLineReward.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(sevensDayBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(turntableBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(taskBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gunsBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(playBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        #endregion
    }

    // Update is called once per frame
    void Update()
    {
        onLineTimeText.text = DataManager.Instance.onLineTimeStr;
    }

    void OnEnable()
    {
        // Registered on each enable and removed on disable, so the list holds SetBack only while
        // the panel is visible.
        Singleton<UIManager>.mInstance.PanelAction.Add(SetBack);
        // ADPos is set to -5 every time the panel becomes enabled.
        DataManager.Instance.ADPos = -5;
    }

    void OnDisable()
    {
        // Removal is attempted only when the action list is non-empty.
        if (Singleton<UIManager>.mInstance.PanelAction.Count > 0)
            Singleton<UIManager>.mInstance.PanelAction.Remove(SetBack);
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            SetBack();
        }

        if (go == sevensDayBtn.gameObject)
        {
            SetSevenDaySign();
        }

        if (go == turntableBtn.gameObject)
        {
            SetTurntable();
        }

        if (go == taskBtn.gameObject)
        {
            SetTask();
        }

        if (go == gunsBtn.gameObject)
        {
            ChoiceGun();
        }

        // Clicks on the online reward button are ignored while onLineTime is above zero.
        if (go == onLineReward.gameObject)
        {
            if (DataManager.Instance.onLineTime <= 0)
            {
                OnlineRewardEvent();
            }
        }

        if (go == playBtn.gameObject)
        {
            SetPlay();
        }
    }

    public void SetPlay()
    {
        // Sound clip index 0 is used for play, 1 for opening sub-panels and 2 for back.
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[0]);
        // Play closes this panel itself, while the turntable, task and gun buttons close
        // ChoiceLevelPanel instead.
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.FirstPagePanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.ChoiceLevelPanel);
    }

    //返回到主界面
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        // Closes whatever panel is last in uiPanels, not necessarily this one, so the list must be
        // non-empty. If it ends with TaskPanel, TaskPanel is closed and removed, then PanelMain
        // opens.
        Singleton<UIManager>.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.RemoveAt(DataManager.Instance.uiPanels.Count - 1);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelMain);
    }

    //七天签到
    public void SetSevenDaySign()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        // Seven-day sign-in opens on top without closing any panel.
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.SevenDaySignInPagePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.SevenDaySignInPagePanel);
    }

    //转盘
    public void SetTurntable()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.TurntablePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.TurntablePanel);
    }

    //枪枝
    public void ChoiceGun()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GunStorePagePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.GunStorePagePanel);
    }

    //任务
    public void SetTask()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.ChoiceLevelPanel);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.TaskPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.TaskPanel);
    }

    //在线奖励
    public void OnlineRewardEvent()
    {
        // Sets onLineTime back to 180, so the reward button stays inactive until the value is
        // again at or below zero. Each claim also adds one to the task counter.
        DataManager.Instance.isStartCut = true;
        DataManager.Instance.onLineTime = 180;
        TaskManager.instence.curGetOnlineAwardNum++;
    }
}
