/*
 * Pause overlay that keeps aim speed and volume in step with two sliders and offers a restart or a
 * return to level selection. The slider values persist in PlayerPrefs and are polled every frame,
 * so any change is applied and saved at once. Restart calls LevelManager.loadGameLevel with the
 * selected chapter. Leaving resumes time, saves, shows the loading panel and waits on its
 * coroutine before reopening level selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
    /// <summary>
    /// Holds the pause panel that most recently ran Start.
    /// </summary>
    public static PausePanel instance;
    public Slider curSlider;        //移动速度控制条

    public Slider voiceCurSlider;

    private float tempSliderValue;
    private float voiceSliderValue;

    public Button reStart;

    public Button homePage;
    // Use this for initialization
    void Start()
    {
        instance = this;
        // The defaults 0.3 and 0.5 apply when nothing is stored yet.
        curSlider.value = PlayerPrefs.GetFloat("crossStarMoveSpeed", 0.3f);
        voiceCurSlider.value = PlayerPrefs.GetFloat("voiceCurSlider", 0.5f);

        EventTriggerListener.Get(reStart.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(homePage.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        DataManager.Instance.OpenScreenAdvertisement(36);
    }

    // Update is called once per frame
    void Update()
    {
        // The cached values start at 0, so the first frame applies the stored settings unless a
        // stored value is 0.
        if (tempSliderValue != curSlider.value)
        {
            tempSliderValue = curSlider.value;
            // Aim speed is the slider fraction times the game's base speed; for example, 0.3 with
            // a base of 10 gives 3.
            GamePanel.instance.crossStarMoveSpeed = tempSliderValue * GameManager.instance.mouseMoveSpeed;
            PlayerPrefs.SetFloat("crossStarMoveSpeed", curSlider.value);
        }

        if(voiceSliderValue != voiceCurSlider.value)
        {
            voiceSliderValue = voiceCurSlider.value;
            SoundManager.self.soundvoice = voiceSliderValue;
            SoundManager.self.SetAllSoundVoice();
            PlayerPrefs.SetFloat("voiceCurSlider", voiceCurSlider.value);
        }
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == reStart.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            ReStartGame();
        }

        if (go == homePage.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            OnClickExitSure();
        }
    }

    public void ReStartGame()
    {
        // Clears the pause through GamePanel before the chapter is reloaded.
        ContinueGame();
        GameManager.instance.gamestate = GameState.Failed;
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();
        LevelManager.instance.loadGameLevel(DataManager.Instance.curSelectChapterI);
    }

    public void ContinueGame()
    {
        GamePanel.instance.SetGameNotPause();
    }

    //点击确认退出
    public void OnClickExitSure()
    {
        TimeScale.SetPause(false);      //退出时恢复时间为正常时间

        DataManager.Instance.isNext = true;
        // 标记退出
        LevelManager.instance.isGameOver = true;

        DataManager.Instance.isShowNewAwardLevelImg = false;
        DataManager.Instance.isShowNewEndlessLevelImg = false;
        GameManager.instance.gamestate = GameState.Failed;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
        DataManager.Instance.SetSaveData();
        StartCoroutine(StartGoBackCapter());
    }

    IEnumerator StartGoBackCapter()
    {
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();
        Coroutine LoadCoroutine = StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));
        // Yielding on the Coroutine waits until the loading sequence has run to its end and closed
        // the loading panel.
        yield return LoadCoroutine;
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        // Rebuilds the open-panel list so it holds the main screen and then level selection.
        DataManager.Instance.uiPanels.Clear();
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.PanelMain);
        DataManager.Instance.uiPanels.Add(EnumUIType.ChoiceLevelPanel);
        GMGSDK.SendPageLog(false, "PausePanel", "ChoiceLevelPanel", "next");
    }
}
