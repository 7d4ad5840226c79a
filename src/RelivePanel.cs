/*
 * Offers a revive after the player loses: watching an ad video or paying diamonds brings the
 * player back into play, and the back button or an expired countdown sends the game to the lost
 * panel instead. Enabling the panel adds it to DataManager's uiPanels list and starts a
 * one-second-per-step countdown. Each way out closes the panel and removes it from that list. Both
 * revive paths call Player.instance.SetPlayerRevive and GamePanel.instance.ShowRoleInit and set
 * isCanStop. Video revives are limited to three until the last watch time is more than a day old.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RelivePanel : MonoBehaviour
{
    public Button watchVideo;
    public Button payDiamond;
    public Button back;
    /// <summary>
    /// Image whose sprite the countdown coroutine swaps every second; cuntDownNums is indexed by
    /// the seconds left, so it needs one more entry than the start value (10 for ShowCountDown(9)).
    /// </summary>
    public Transform cuntDown;
    public Sprite[] cuntDownNums;
    System.DateTime time;

    /// <summary>
    /// Diamond price of one revive, set in the inspector; SetPayDiamond both checks and deducts
    /// this amount.
    /// </summary>
    public int payDaimondNum;

    void Start()
    {
        // All three buttons share one handler, which tells them apart by comparing the clicked
        // GameObject.
        EventTriggerListener.Get(watchVideo.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(payDiamond.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(back.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == watchVideo.gameObject)
        {
            SetWatchVideo();
        }
        if (go == payDiamond.gameObject)
        {
            SetPayDiamond();
        }
        if (go == back.gameObject)
        {
            SetBack();
        }
    }

    private void OnEnable()

    {
        // Every exit path below removes this entry again; panels that go back by reading the last
        // entry of uiPanels rely on that pairing.
        DataManager.Instance.uiPanels.Add(EnumUIType.RelivePanel);
        DataManager.Instance.ADPos = -3;
        // Starting at 9 shows sprites 9 down to 0, one per second, so the player has about ten
        // seconds to choose before the panel closes itself.
        ShowCountDown(9);

    }
    void Update()
    {

        // Checked every frame: while the player holds at least 5 diamonds, islive is set back to
        // false. The 5 here is a literal and does not follow payDaimondNum.
        if (DataManager.Instance.diamondNum - 5 >= 0 && DataManager.Instance.islive)
        {
            DataManager.Instance.islive = false;
        }
    }
    /// <summary>
    /// Declines the revive: closes this panel, drops it from uiPanels, opens the lost panel and
    /// logs the page change through GMGSDK.
    /// </summary>
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        UIManager.mInstance.CloseUI(EnumUIType.RelivePanel);
        DataManager.Instance.uiPanels.Remove(EnumUIType.RelivePanel);
        UIManager.mInstance.OpenUI(EnumUIType.LostPanel);
        GMGSDK.SendPageLog(false, "RelivePanel", "LostPanel", "next");


    }


    /// <summary>
    /// Picks an ad slot id from the number of passed levels: 0 to 9 map to consecutive ids, so 3
    /// passed levels gives 25, and every other value, negative or above 9, takes the default
    /// branch.
    /// </summary>
    public void SetADPos()
    {
        switch (DataManager.Instance.GetPassLevelNum())
        {
            case 0:
                DataManager.Instance.OpenScreenAdvertisement(22);
                break;
            case 1:
                DataManager.Instance.OpenScreenAdvertisement(23);
                break;
            case 2:
                DataManager.Instance.OpenScreenAdvertisement(24);
                break;
            case 3:
                DataManager.Instance.OpenScreenAdvertisement(25);
                break;
            case 4:
                DataManager.Instance.OpenScreenAdvertisement(26);
                break;
            case 5:
                DataManager.Instance.OpenScreenAdvertisement(27);
                break;
            case 6:
                DataManager.Instance.OpenScreenAdvertisement(28);
                break;
            case 7:
                DataManager.Instance.OpenScreenAdvertisement(29);
                break;
            case 8:
                DataManager.Instance.OpenScreenAdvertisement(30);
                break;
            case 9:
                DataManager.Instance.OpenScreenAdvertisement(31);
                break;
            default:
                DataManager.Instance.OpenScreenAdvertisement(32);
                break;
        }
    }
    private void OnDisable()
    {
        Debug.Log(1111);
    }

    public void SetWatchVideo()
    {

        // The daily counter is cleared before the limit check once the last watch is more than a
        // day old, so a new day allows three more videos.
        if (DataManager.Instance.JudgeTimeIsMoreOneDay(DataManager.Instance.lastWatchVideoTime))
        {
            DataManager.Instance.lastWatchVideocount = 0;
        }
        // At the cap the click does nothing, not even the button sound.
        if (DataManager.Instance.lastWatchVideocount >= 3)
        {
           
            return;
        }

        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);

        // The callback does revive work only when result is true; on failure the panel stays open
        // and the countdown keeps running.
        GMGSDK.ShowAdAndVideo(DataManager.Instance.ADPos, (result, adType, code, cdTime) => {

            if (result == true)
            {
                Debug.Log("广告cg");
                Player.instance.SetPlayerRevive();
                UIManager.mInstance.CloseUI(EnumUIType.RelivePanel);
                DataManager.Instance.uiPanels.Remove(EnumUIType.RelivePanel);
                 time = System.DateTime.Now;
                GamePanel.instance.ShowRoleInit();
                GamePanel.instance.isCanStop = true;
                // The count and the timestamp change only after a successful video, so a failed or
                // skipped ad does not use up a daily try.
                DataManager.Instance.lastWatchVideocount += 1;
                DataManager.Instance.SetLastWatchVideoTime();
            }
        });
    }


    public void SetPayDiamond()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        // With 12 diamonds and a price of 10 the balance becomes 2 and is saved; with 8 the shop
        // opens instead and the player is not revived.
        if (DataManager.Instance.diamondNum - payDaimondNum >= 0)
        {
            DataManager.Instance.diamondNum = DataManager.Instance.diamondNum - payDaimondNum;
            DataManager.Instance.SetSaveData();
            DataManager.Instance.SetLoadData();
            Player.instance.SetPlayerRevive();
            DataManager.Instance.myItem = ItemIdEnum.Relive;
            GMGSDK.SendConsumeLog(true, 100, 1, (int)DataManager.Instance.myItem, 2);
            UIManager.mInstance.CloseUI(EnumUIType.RelivePanel);
            DataManager.Instance.uiPanels.Remove(EnumUIType.RelivePanel);
            GamePanel.instance.isCanStop = true;
            GamePanel.instance.ShowRoleInit();
        }
        else
        {
            // goldAndDiamond and ADPos are set, and the game is paused, before the shop opens;
            // this panel stays in uiPanels beneath the shop.
            DataManager.Instance.goldAndDiamond = 1;
            TimeScale.SetPause(true);
            DataManager.Instance.ADPos = -3;
            UIManager.mInstance.OpenUI(EnumUIType.GoldAndDiamondShopPanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.GoldAndDiamondShopPanel);
        }
    }
    public void ShowCountDown(int mtime)
    {
        StartCoroutine(WaitShowCountDown(mtime));
    }
    /// <summary>
    /// Shows cuntDownNums[mtime], waits a second, then decrements; after 0 has been shown for a
    /// second, mtime is -1 and the loop ends. Unity stops a coroutine when its GameObject is
    /// deactivated, which ends the timer if the panel is hidden first.
    /// </summary>
    IEnumerator WaitShowCountDown(int mtime)
    {
        while (mtime >= 0)
        {
            cuntDown.GetComponent<Image>().sprite = cuntDownNums[mtime];
            yield return new WaitForSeconds(1);
            mtime--;
        }
        // This check always holds after the loop, so reaching here means time ran out; it leads to
        // the lost panel like SetBack but plays no sound and logs nothing.
        if (mtime < 0)
        {

            UIManager.mInstance.CloseUI(EnumUIType.RelivePanel);
            DataManager.Instance.uiPanels.Remove(EnumUIType.RelivePanel);
            UIManager.mInstance.OpenUI(EnumUIType.LostPanel);
        }
    }
}
