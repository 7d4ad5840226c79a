/*
 * Refreshes every LevelMove child when the panel is enabled. It also sets each LevelInfo child's
 * unlocked and passed flags from the saved chapter count. Update rewrites a countdown to local
 * midnight each frame. The recommend button fills RecommendPanel from DataManager's discounted gun
 * and shows it. SetBaseInfo and SetPanelInit look levels up by id among the children: the first
 * copies a level's texts, and the second shows only the pages holding that level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level choice: chapter tabs, the pages of levels and the chosen level's info.
/// </summary>
public class ChoiceLevelPanel : MonoBehaviour
{
    public static ChoiceLevelPanel instance;

    public PageInfo[] PageBtns;
    public PageInfo[] endlessBtns;
    public PageInfo[] awardBtns;
    public GameObject[] pages;
    public bool isClick;
    public int curLevelID;
    public Text discountTimeStr;
    public Text nomoreLevelTitle;
    public Text levelMessage;
    public Text levelDifficute;
    public Text goldCount;
    public Text diamondCount;
    public Text expCount;
    public Button recommendBtn;
    public RecommendPanel recommendPanel;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        EventTriggerListener.Get(recommendBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    void OnEnable()
    {
        isClick = true;
        // The true argument includes inactive children, so levels on hidden pages are refreshed
        // too.
        LevelMove[] levels = GetComponentsInChildren<LevelMove>(true);
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetLevelShow();
        }
        LevelInfo[] links = GetComponentsInChildren<LevelInfo>(true);
        for (int i = 0; i < links.Length; i++)
        {
            // With saveUnclockChapterI 3, parts 1 to 3 are unlocked. GetPassLevelNum then returns
            // 2, so only parts 1 and 2 count as passed.
            links[i].isUnclock = links[i].part <= DataManager.Instance.saveUnclockChapterI;
            links[i].isPassLevel = links[i].part <= DataManager.Instance.GetPassLevelNum();
        }
    }

    void Update()
    {
        // Time left until the next local midnight, e.g. at 21:15:30 the text reads 02:44:30.
        // Exactly at midnight the span is a whole day, and since Hours leaves out days it reads
        // 00:00:00.
        TimeSpan left = DateTime.Today.AddDays(1) - DateTime.Now;
        discountTimeStr.text = string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds);
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == recommendBtn.gameObject)
        {
            SetShowRecommend();
        }
    }

    /// <summary>
    /// Fills the discount offer from the day's discounted gun and opens it. The gun costs gold
    /// when it has a gold price, else diamonds.
    /// </summary>
    public void SetShowRecommend()
    {
        ReconmendGun gun = DataManager.Instance.reconmendGun[DataManager.Instance.disCountGunIndex];
        recommendPanel.gunSp = gun.gunImg;
        recommendPanel.gunName = gun.gunName;
        recommendPanel.starNum = gun.starNum;
        recommendPanel.isGold = gun.goldPrice > 0;
        recommendPanel.gunPrice = recommendPanel.isGold ? gun.goldPrice : gun.daimendPrice;
        recommendPanel.gameObject.SetActive(true);
    }

    public void SetNomoreLevelTitle()
    {
        // There is no break, so if several page buttons are true the last one sets the title. If
        // none is true, the text is left unchanged.
        for (int i = 0; i < PageBtns.Length; i++)
        {
            if (PageBtns[i].isTrue)
            {
                nomoreLevelTitle.text = PageBtns[i].pageID + "";
            }
        }
    }

    public void SetBaseInfo()
    {
        LevelMove[] levels = GetComponentsInChildren<LevelMove>(true);
        for (int i = 0; i < levels.Length; i++)
        {
            // There is no break either, so the last level with a matching id wins. An id no level
            // has leaves all five texts as they were.
            if (levels[i].levelID == curLevelID)
            {
                levelMessage.text = levels[i].levelMessage;
                levelDifficute.text = levels[i].levelDifficute;
                goldCount.text = levels[i].goldCount + "";
                diamondCount.text = levels[i].diamondCount + "";
                expCount.text = levels[i].expCount + "";
            }
        }
    }

    public void SetPanelInit(int levelId)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            bool isHoldLevel = false;
            // Inactive children are searched too, so a page hidden by an earlier call can still be
            // found and shown again. An id on no page hides every page.
            LevelMove[] levels = pages[i].GetComponentsInChildren<LevelMove>(true);
            for (int j = 0; j < levels.Length; j++)
            {
                if (levels[j].levelID == levelId)
                {
                    isHoldLevel = true;
                }
            }
            pages[i].SetActive(isHoldLevel);
        }
    }
}
