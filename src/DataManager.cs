/*
 * Publishes itself in Awake, reads the saved values from PlayerPrefs over the Inspector defaults,
 * and writes them straight back. That write also stores the exp total of the current level. Panels
 * and scripts change the public fields and call SetSaveData to persist them. Update counts down
 * the online-award timer while isStartCut is set and keeps a mm:ss string of it. The helpers parse
 * shop amounts, compare saved tick times against one day, and stamp times for sign-in, video and
 * story.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player data and the shared state of the panels. Lasting values are kept in PlayerPrefs; the
/// Inspector values are the first run's defaults.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager Instance;

    public int goldNum;
    public int diamondNum;
    public int saveUnclockChapterI = 1;
    public int curSelectChapterI = 1;
    public int curPlayerI;
    public int maxLevel = 15;
    public SavePlayers _savePlayers;
    public int[] gunsBagId;
    public ReconmendGun[] reconmendGun;
    public int disCountGunIndex;
    public int selectGunid;
    public bool UpgradeToGunStore;
    /// <summary>
    /// Stack of open panels; the last entry is the topmost, which is the one AwardPagePanel.SetBack
    /// closes.
    /// </summary>
    public List<EnumUIType> uiPanels = new List<EnumUIType>();

    public int ADPos;
    public AwardType awardtype;
    public int awardNum;
    public int gunsp;
    public ItemIdEnum myItem;
    public int goldAndDiamond;
    public int awardExpDouble = 1;
    public bool isPaying;
    public bool isShopClick;
    public bool isShowExpup;
    public bool isLevelUp;
    public bool isNext;
    public bool islive;
    public bool isBuyExpDoubleBag;
    public bool isBuyGunsBag;
    public bool isBuyVip;
    public bool isShowNewAwardLevelImg;
    public bool isShowNewEndlessLevelImg;
    public int isShowSevenSign;
    public string lastShowStorytime;
    public string lastWatchVideoTime;
    public int lastWatchVideocount;

    public int score;
    public int headKillNumber;
    public int headKillScor;
    public int nomoreKillNumber;

    //在线奖励倒计时
    public float onLineTime;
    public string onLineTimeStr;
    public bool isStartCut;

    void Awake()
    {
        Instance = this;
        SetLoadData();
        // Saving here needs the role table to hold a row for curPlayerI at the saved level,
        // because SetSaveData reads its ep. ConfigData is loaded on that first use.
        SetSaveData();
    }

    void Update()
    {
        if (isStartCut)
        {
            // Time.deltaTime follows Time.timeScale, so pausing through TimeScale freezes the
            // countdown.
            onLineTime -= Time.deltaTime;
            if (onLineTime <= 0)
            {
                onLineTime = 0;
                isStartCut = false;
            }
        }
        // Formatted every frame, even when stopped. E.g. 125.7 seconds truncates to 125 and gives
        // "02:05"; above 5999 seconds the minutes take three digits.
        onLineTimeStr = string.Format("{0:00}:{1:00}", (int)onLineTime / 60, (int)onLineTime % 60);
    }

    public void SetSaveData()
    {
        PlayerPrefs.SetString("SavePlayers", JsonUtility.ToJson(_savePlayers));
        PlayerPrefs.SetInt("goldNum", goldNum);
        PlayerPrefs.SetInt("diamondNum", diamondNum);
        PlayerPrefs.SetInt("saveUnclockChapterI", saveUnclockChapterI);
        PlayerPrefs.SetInt("isBuyExpDoubleBag", isBuyExpDoubleBag ? 1 : 0);
        PlayerPrefs.SetInt("isBuyGunsBag", isBuyGunsBag ? 1 : 0);
        PlayerPrefs.SetInt("isBuyVip", isBuyVip ? 1 : 0);
        PlayerPrefs.SetInt("awardExpDouble", awardExpDouble);
        PlayerPrefs.SetInt("isShowSevenSign", isShowSevenSign);
        PlayerPrefs.SetInt("lastWatchVideocount", lastWatchVideocount);
        PlayerPrefs.SetString("lastWatchVideoTime", lastWatchVideoTime);
        PlayerPrefs.SetInt("isShowNewAwardLevelImg", isShowNewAwardLevelImg ? 1 : 0);
        PlayerPrefs.SetInt("isShowNewEndlessLevelImg", isShowNewEndlessLevelImg ? 1 : 0);
        // curEp is a float and is truncated toward zero here, e.g. 12.9 is saved as 12.
        PlayerPrefs.SetInt("NowExp", (int)_savePlayers.curEp);
        // TotalExp is the ep of the current role at its saved level, read from the role table.
        PlayerPrefs.SetInt("TotalExp", ConfigData.Instance().roleConfigData[curPlayerI][_savePlayers.level].ep);
        PlayerPrefs.Save();
    }

    public void SetLoadData()
    {
        if (PlayerPrefs.HasKey("SavePlayers"))
        {
            // FromJsonOverwrite fills the existing object, so fields absent from the saved JSON
            // keep their current values.
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("SavePlayers"), _savePlayers);
        }
        // Each Get falls back to the current field value, which is the Inspector default on a
        // first run, when the key is absent.
        goldNum = PlayerPrefs.GetInt("goldNum", goldNum);
        diamondNum = PlayerPrefs.GetInt("diamondNum", diamondNum);
        saveUnclockChapterI = PlayerPrefs.GetInt("saveUnclockChapterI", saveUnclockChapterI);
        isBuyExpDoubleBag = PlayerPrefs.GetInt("isBuyExpDoubleBag", isBuyExpDoubleBag ? 1 : 0) == 1;
        isBuyGunsBag = PlayerPrefs.GetInt("isBuyGunsBag", isBuyGunsBag ? 1 : 0) == 1;
        isBuyVip = PlayerPrefs.GetInt("isBuyVip", isBuyVip ? 1 : 0) == 1;
        awardExpDouble = PlayerPrefs.GetInt("awardExpDouble", awardExpDouble);
        isShowSevenSign = PlayerPrefs.GetInt("isShowSevenSign", isShowSevenSign);
        lastWatchVideocount = PlayerPrefs.GetInt("lastWatchVideocount", lastWatchVideocount);
        lastWatchVideoTime = PlayerPrefs.GetString("lastWatchVideoTime", lastWatchVideoTime);
        // SetSaveData never writes this key; only SetLastShowStorytime stores it.
        lastShowStorytime = PlayerPrefs.GetString("lastShowStorytime", lastShowStorytime);
        isShowNewAwardLevelImg = PlayerPrefs.GetInt("isShowNewAwardLevelImg", isShowNewAwardLevelImg ? 1 : 0) == 1;
        isShowNewEndlessLevelImg = PlayerPrefs.GetInt("isShowNewEndlessLevelImg", isShowNewEndlessLevelImg ? 1 : 0) == 1;
    }

    /// <summary>
    /// 开屏广告
    /// </summary>
    public void OpenScreenAdvertisement(int adPos)
    {
        // The SDK's reply goes to an empty callback, so nothing here reacts to it.
        GMGSDK.ShowAdAndVideo(adPos, (result, adType, code, cdTime) => { });
    }

    /// <summary>
    /// The amount in the item's name: JinBi20000 gives 20000, Zuanshi1500 gives 1500.
    /// </summary>
    public int ReturnGetShopNum(ItemIdEnum item)
    {
        string itemName = item.ToString();
        // Everything from the first digit on is parsed: Zuanshi1500 gives 1500, and a name with no
        // digit, such as Vip, gives 0.
        int numStart = itemName.IndexOfAny("0123456789".ToCharArray());
        return numStart < 0 ? 0 : int.Parse(itemName.Substring(numStart));
    }

    /// <summary>
    /// True when a day or more has passed since the DateTime ticks in lastTime; an empty time
    /// counts as never.
    /// </summary>
    public bool JudgeTimeIsMoreOneDay(string lastTime)
    {
        if (string.IsNullOrEmpty(lastTime))
        {
            return true;
        }
        // lastTime must be a tick count in the form SetLastWatchVideoTime writes; a string that is
        // not a number makes long.Parse throw. A stamp taken exactly 24 hours ago returns true.
        return DateTime.Now.Ticks - long.Parse(lastTime) >= TimeSpan.TicksPerDay;
    }

    public int GetPassLevelNum()
    {
        // With the default saveUnclockChapterI of 1, this returns 0 passed levels.
        return saveUnclockChapterI - 1;
    }

    public void ClossGuide()
    {
        if (PanelTutorial.self != null)
        {
            PanelTutorial.self.SetEndTeach();
        }
    }

    public void SetSevenSign()
    {
        // FirstSignTime is written directly and is not read back by SetLoadData. The SetSaveData
        // call that follows flushes it with PlayerPrefs.Save.
        PlayerPrefs.SetString("FirstSignTime", DateTime.Now.Ticks.ToString());
        SetSaveData();
    }

    public void SetLastWatchVideoTime()
    {
        lastWatchVideoTime = DateTime.Now.Ticks.ToString();
        SetSaveData();
    }

    public void SetLastShowStorytime()
    {
        // Stores the field as it is without stamping a new time, so the caller sets
        // lastShowStorytime first.
        PlayerPrefs.SetString("lastShowStorytime", lastShowStorytime);
        PlayerPrefs.Save();
    }
}
