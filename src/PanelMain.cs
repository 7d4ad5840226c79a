/*
 * Title screen that shows the player's uid, opens an ad slot and, on Start, either goes straight
 * to level selection or first plays a three-scene story intro. The intro runs when
 * DataManager.JudgeTimeIsMoreOneDay reports true for the stored story time, and the new time is
 * then saved as DateTime ticks. Update fades the main canvas out, then ShowStory chains the scenes
 * through DOTween callbacks, each with a typewriter coroutine for its text. count tracks the
 * current scene so Next can jump ahead, and every path ends in SetStart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PanelMain : MonoBehaviour
{
    public Text Uid;

    public Button startBtn;

    public Button BackBtn;

    private bool isShowStoryTime;

    /// <summary>
    /// 剧情背景
    /// </summary>
    public CanvasGroup mainPanelCanvas;

    public RawImage story1;
    public RawImage story2;
    public RawImage story3;
    public Button breakBtn;
    public Button nextBtn;
    public Text storyText;
    [System.NonSerialized]
    public bool isShowStory;

    public float storytime;

    public float speed;

    [System.NonSerialized]
    public int count;

    /// <summary>
    /// Copied from DataManager once in Start. The click check reads DataManager's stored time, which
    /// the story's start updates, as the panel is reused.
    /// </summary>
    private string lastShowStorytime;

    private long nowShowStoryTimeNum;

    private string nowShowStoryTime;

    string texts;
    public string[] storytexts;     //剧情文本
    // Use this for initialization
    void Start()
    {
        count = 1;
        EventTriggerListener.Get(startBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(BackBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(breakBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(nextBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        lastShowStorytime = DataManager.Instance.lastShowStorytime;
        Uid.text = GMGSDK.user.getUid();
        DataManager.Instance.OpenScreenAdvertisement(34);

        isShowStory = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GMGSDK.ExitGame();
        }
        if (isShowStory == true)
        {
            // Alpha falls by speed per second; for example, speed 2 clears a fully opaque canvas
            // in about 0.5 s. The flag is cleared before ShowStory so the story starts only once.
            if (mainPanelCanvas.alpha <= 0)
            {
                mainPanelCanvas.alpha = 0;
                isShowStory = false;
                ShowStory();
            }
            else
            {
                mainPanelCanvas.alpha -= Time.deltaTime * speed;
            }
        }
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == startBtn.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[0]);
            if(DataManager.Instance.JudgeTimeIsMoreOneDay(DataManager.Instance.lastShowStorytime) == true)
            {
                ClickShowStory();
                // Stores the current time as a tick-count string and persists it, so the next
                // check measures from this showing.
                DateTime dt = System.DateTime.Now;
                nowShowStoryTimeNum = dt.Ticks;
                nowShowStoryTime = dt.Ticks.ToString();
                DataManager.Instance.lastShowStorytime = nowShowStoryTime;
                DataManager.Instance.SetLastShowStorytime();
                return;
            }
            else
            {
                SetStart();
            }
        }
        if (go == BackBtn.gameObject)
        {
            SetQuitGame();
        }
        if (go == breakBtn.gameObject)
        {
            isShowStory = false;
            SetStart();
        }
        // count starts at 1 and the scene callbacks keep it current, so Next moves to the
        // following scene. At 4 it leaves for level selection.
        if (go == nextBtn.gameObject)
        {
            count++;
            SetNext();
        }
    }

    public void SetQuitGame()       //退出游戏
    {
        GMGSDK.ExitGame(); 
    }

    public void SetStart()
    {
        // Stops a running typewriter so it cannot keep writing storyText after the panel closes.
        StopAllCoroutines();
        story1.DOKill();
        story2.DOKill();
        story3.DOKill();
        story3.gameObject.SetActive(false);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMain);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.ChoiceLevelPanel);

        GMGSDK.SendPageLog(false, "PanelMain", "ChoiceLevelPanel", "next");
    }


   public void SetNext()
    {
        switch (count)
        {
            case 1:
                ShowStory();
                break;
            case 2:
                ShowStory2();
                break;
            case 3:
                ShowStory3();
                break;
            case 4:
                SetStart();
                break;
            // Counts above 4 do nothing.
            default:
                break;
        }
    }

    public void ClickShowStory()
    {
        isShowStory = true;
    }

    public void ShowStory()
    {
        story1.gameObject.SetActive(true);
        breakBtn.gameObject.SetActive(true);
        storyText.gameObject.SetActive(true);
        nextBtn.gameObject.SetActive(true);
        ShowStoryText(storytexts[0]);
        // Fades the first image in over storytime, then fades the text and image out over
        // storytime, then moves on to scene 2 by itself.
        story1.DOFade(1, storytime).OnComplete(() => {
            storyText.DOFade(0, storytime);
            story1.DOFade(0, storytime).OnComplete(() =>
            {
                count = 2;
                ShowStory2();
            });
        });
    }

    public void ShowStory2()
    {
        story1.gameObject.SetActive(false);
        // Killing story1's tweens drops their pending OnComplete, so pressing Next mid-scene does
        // not start scene 2 a second time.
        story1.DOKill();
        story2.gameObject.SetActive(true);
        // Stops the previous scene's text fade and restores full text alpha at once.
        storyText.DOKill();
        storyText.DOFade(1, 0);
        // Stops the previous typewriter so two of them never write into storyText together.
        StopAllCoroutines();
        ShowStoryText(storytexts[1]);
        story2.DOFade(1, storytime).OnComplete(() => {
            storyText.DOFade(0, storytime);
            story2.DOFade(0, storytime).OnComplete(() =>
            {
                count = 3;
                ShowStory3();
            });
        });
    }

    public void ShowStory3()
    {
        story2.gameObject.SetActive(false);
        story2.DOKill();
        story3.gameObject.SetActive(true);
        storyText.DOKill();
        storyText.DOFade(1, 0);
        StopAllCoroutines();
        ShowStoryText(storytexts[2]);
        story3.DOFade(1, storytime).OnComplete(() => {
            storyText.DOFade(0, storytime);
            // The last image fades out one second longer than the others before level selection
            // opens.
            story3.DOFade(0, storytime + 1).OnComplete(() =>
            {
                count = 4;
                SetStart();
            });
        });
    }

    public void ShowStoryText(string story)
    {
        StartCoroutine(WaitForTime(story));
    }

    IEnumerator WaitForTime(string str)
    {
        texts = "";
        foreach (char letter in str.ToCharArray())
        {
            texts += letter;
            storyText.text = texts;
            float start = Time.realtimeSinceStartup;
            // Waits at least 0.02 s of real time per letter, independent of Time.timeScale, so a
            // 50-letter line takes about one second.
            while (Time.realtimeSinceStartup < start + 0.02f)
                yield return null;
        }
    }
}
