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

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        isClick = true;
    }

    public void SetNomoreLevelTitle()
    {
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
