/*
 * One chapter-page tab in ChoiceLevelPanel. Start shows or hides the lock image from isUnclock and
 * wires the button, and each frame trueImage mirrors isTrue. Clicking an unlocked page clears
 * isTrue on every page, endless and award button, and selects this page. If the panel's isClick
 * flag is set, the flag is consumed and the panel jumps to this page's first level, or to the
 * furthest unlocked level if that comes earlier.
 */
using UnityEngine;

public class PageInfo : MonoBehaviour
{
    //页数
    public int pageID;
    //标记相对应的开始话关卡
    public int starId;

    public UnityEngine.UI.Button nomoreLevelBtn;
    //是否解锁
    public bool isUnclock;

    //是否被点击
    public bool isTrue;

    //解锁关卡
    public int maskLevelNum;
    //每个页数预先解锁关卡
    public LevelMove[] levelBtns;

    public GameObject lockImage;

    public GameObject trueImage;
    // Use this for initialization
    void Start()
    {
        SetShowPage();
        EventTriggerListener.Get(nomoreLevelBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void Update()
    {
        // Polled every frame, so selections changed by other tabs show without any explicit
        // refresh.
        SetTrueImg();
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == nomoreLevelBtn.gameObject)
        {
            SetClickPageBtn();
        }
    }
    //点击page按钮
    public void SetClickPageBtn()
    {
        //所有的true为false,只让当前的为true
        if (isUnclock)
        {
            for (int i = 0; i < ChoiceLevelPanel.instance.PageBtns.Length; i++)
            {
                ChoiceLevelPanel.instance.PageBtns[i].isTrue = false;
            }
            for (int i = 0; i < ChoiceLevelPanel.instance.endlessBtns.Length; i++)
            {
                ChoiceLevelPanel.instance.endlessBtns[i].isTrue = false;
            }
            for (int i = 0; i < ChoiceLevelPanel.instance.awardBtns.Length; i++)
            {
                ChoiceLevelPanel.instance.awardBtns[i].isTrue = false;
            }
            isTrue = true;
            ChoiceLevelPanel.instance.SetNomoreLevelTitle();

            if (ChoiceLevelPanel.instance.isClick)
            {
                // Cleared here, so the jump happens at most once until ChoiceLevelPanel sets
                // isClick again.
                ChoiceLevelPanel.instance.isClick = false;
                // For example, with starId 11 and saved progress 8, the panel opens level 8; with
                // progress 15 it opens level 11.
                if (DataManager.Instance.saveUnclockChapterI < starId)
                {
                    ChoiceLevelPanel.instance.curLevelID = DataManager.Instance.saveUnclockChapterI;
                    // curLevelID is set before SetBaseInfo and SetPanelInit run.
                    ChoiceLevelPanel.instance.SetBaseInfo();
                    ChoiceLevelPanel.instance.SetPanelInit(DataManager.Instance.saveUnclockChapterI);
                }
                else
                {
                    ChoiceLevelPanel.instance.curLevelID = starId;
                    ChoiceLevelPanel.instance.SetBaseInfo();
                    ChoiceLevelPanel.instance.SetPanelInit(starId);
                }
            }
        }
    }

    //设置显示章接面
    public void SetShowPage()
    {
        if (isUnclock)
        {
            // This runs only from Start, so a later change to isUnclock does not update lockImage,
            // although clicks read isUnclock live.
            lockImage.SetActive(false);
        }
        else
        {
            lockImage.SetActive(true);
        }
    }

    //被点击的效果
    public void SetTrueImg()
    {
        if(isTrue )
        {
            trueImage.SetActive(true);
        }
        else
        {
            trueImage.SetActive(false);
        }
    }

}
