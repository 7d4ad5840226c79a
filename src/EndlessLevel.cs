/*
 * Shows the end-of-wave panel in endless mode and pays out its experience reward. While the panel
 * is enabled the game is paused. OnEnable stores the current wave in count, and SetEndlessPanel
 * looks that wave up in awards to fill the texts. Continue hides the panel, advances the wave and
 * adds the experience. Quit starts the return to level selection through the loading panel, then
 * adds the same experience. Both paths read count as set by the last OnEnable that took the else
 * branch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndlessLevel : MonoBehaviour
{
    /// <summary>
    /// One reward row per wave; an array index is the wave number minus one.
    /// </summary>
    [Serializable]
    public class EndLessAward
    {
        public int gold;
        public int diamond;
        public int exp;
    }

    public Button continueGame;
    public Button quitGame;

    public Text boci;
    public Text getGold;
    public Text getDiamond;
    public Text getExp;
    public int count;

    public int gold;
    public int diamond;
    public int exp;
    public EndLessAward[] awards;

    // Use this for initialization
    void Start()
    {
        // Both buttons share one handler, which tells them apart by the clicked GameObject.
        EventTriggerListener.Get(continueGame.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(quitGame.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        // Clears the new-endless-level flag and saves it straight away.
        DataManager.Instance.isShowNewEndlessLevelImg = false;
        DataManager.Instance.SetSaveData();
    }

    /// <summary>
    /// Any deactivation unpauses, including the SetActive(false) in SetContinueGame.
    /// </summary>
    void OnDisable()
    {
        TimeScale.SetPause(false);
    }

    void OnEnable()
    {
        TimeScale.SetPause(true);
        // When every enemy is dead, the game is not won and the last enemy has been created, only
        // quit is offered and it is moved to the centre. count and the texts are left as they
        // were.
        if (LevelManager.instance.isAllEnemyDead() && GameManager.instance.gamestate != GameState.Win && LevelManager.instance.isLastEnemyCreatOver)
        {
            continueGame.gameObject.SetActive(false);
            quitGame.gameObject.transform.localPosition = new Vector3(0, -93.6f, 0);
        }
        else
        {
            count = GamePanel.instance.bociNum;
            SetEndlessPanel(count);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == continueGame.gameObject)
        {
            SetContinueGame();
        }

        if (go == quitGame.gameObject)
        {
            SetQuitGame();
        }
    }

    public void SetEndlessPanel(int num)
    {
        boci.text = num + string.Empty;
        // Waves below awards.Length use their own row; later waves reuse the last row. With 5
        // rows, wave 3 reads index 2, while waves 5 and 7 both read index 4.
        if (num < awards.Length)
        {
            gold = awards[num - 1].gold;
            diamond = awards[num - 1].diamond;
            exp = awards[num - 1].exp;
        }
        else
        {
            gold = awards[awards.Length - 1].gold;
            diamond = awards[awards.Length - 1].diamond;
            exp = awards[awards.Length - 1].exp;
        }

        getGold.text = gold.ToString();
        getDiamond.text = diamond.ToString();
        getExp.text = exp.ToString();
        GC.Collect();
    }


    public void SetContinueGame()
    {
        // Unpause and hide before advancing the wave so the next batch starts in running time.
        // count still holds the wave shown on opening, so exp comes from the entry shown.
        TimeScale.SetPause(false);
        gameObject.SetActive(false);
        PlayerManager.Instance.CreatWaveAwardBox();
        GamePanel.instance.bociNum++;
        GamePanel.instance.SetBatch();
        SetAddAward();
    }

    public void SetQuitGame()
    {
        // The exit coroutine is started first, so the experience is added while the scene load is
        // still pending.
        OnClickExitSure();
        SetAddAward();
    }

    /// <summary>
    /// Uses the same wave-to-row rule as SetEndlessPanel, but only adds exp to the saved player
    /// data.
    /// </summary>
    public void SetAddAward()
    {
        if (count < awards.Length)
        {
            DataManager.Instance._savePlayers.curEp += awards[count - 1].exp;
        }
        else
        {
            DataManager.Instance._savePlayers.curEp += awards[awards.Length - 1].exp;
        }
    }

    //退出游戏确定，返回主城(关卡界面)，战役界面已隐藏
    public void OnClickExitSure()
    {
        TimeScale.SetPause(false);
        // Marks the run as over and failed before the loading panel opens, then switches the
        // background music to the UI clip.
        LevelManager.instance.isGameOver = true;
        GameManager.instance.gamestate = GameState.Failed;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
        StartCoroutine(StartGoBackCapter());
    }

    IEnumerator StartGoBackCapter()
    {
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();
        // Waits for the loading panel's load of the "Clear" scene before touching the UI.
        Coroutine LoadCoroutine =
            StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>()
                .StartLoadScene("Clear"));
        yield return LoadCoroutine;
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        // Rebuilds the navigation list as PanelMain followed by ChoiceLevelPanel, so back
        // navigation from level selection reaches the main panel.
        DataManager.Instance.uiPanels.Clear();
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.PanelMain);
        DataManager.Instance.uiPanels.Add(EnumUIType.ChoiceLevelPanel);
        GMGSDK.SendPageLog(false, "EndlessLevelPanel", "ChoiceLevelPanel", "next");
    }
}
