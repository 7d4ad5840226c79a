/*
 * Drives one gun entry in a store list. Every frame, SetInit reads the saved owned and in-use
 * flags for gunId and shows one state: the equipped marker, the use button, the locked gold
 * button, or the gold and diamond buy buttons. OnButtonClick routes clicks. Buying deducts
 * currency, saves and opens the award page, while using marks this gun as the one in use across
 * all saved guns.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunInfo : MonoBehaviour {
    public GunType mGunState;
    public int gunId;
    public Button gunUse;
    public Button gunGoldBuy;
    public Button gunDiamondBuy;
    public Button gunGoldBuyClock;
    public int goldPrice;
    public int diamondPrice;
    public GameObject equipped;
    /// <summary>
    /// When this is false, an unowned gun shows only the locked gold button; when true, it shows
    /// both the gold and diamond buy buttons.
    /// </summary>
    public bool isUnClockGoldBuy;

    public bool isAlreadyBuy;
    public bool isUse;


    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(gunGoldBuyClock.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gunDiamondBuy.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gunGoldBuy.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gunUse.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

    }

    // Update is called once per frame
    void Update()
    {
        // Calling SetInit every frame keeps the buttons in step with saved data changed elsewhere,
        // for example when SetUse on another entry clears this gun's isUse.
        SetInit();

    }
    public void SetInit()
    {
        
        isAlreadyBuy = DataManager.Instance._savePlayers.haveGuns[gunId].isHave;
        isUse= DataManager.Instance._savePlayers.haveGuns[gunId].isUse; 
        // Order matters: the in-use state wins over owned, and owned wins over the unlock flag.
        if (isUse)
        {
            gunGoldBuyClock.gameObject.SetActive(false);
            gunDiamondBuy.gameObject.SetActive(false);
            gunUse.gameObject.SetActive(false);
            gunGoldBuy.gameObject.SetActive(false);
            equipped.SetActive(true);
        }
        else if (isAlreadyBuy)
        {
            gunGoldBuyClock.gameObject.SetActive(false);
            gunDiamondBuy.gameObject.SetActive(false);
            gunUse.gameObject.SetActive(true);
            gunGoldBuy.gameObject.SetActive(false);
            equipped.SetActive(false);
        }
        else if (isUnClockGoldBuy == false)
        {
            gunGoldBuyClock.gameObject.SetActive(true);
            gunDiamondBuy.gameObject.SetActive(false);
            gunUse.gameObject.SetActive(false);
            gunGoldBuy.gameObject.SetActive(false);
           
            equipped.SetActive(false);
        }
        else
        {
            gunGoldBuyClock.gameObject.SetActive(false);
            gunDiamondBuy.gameObject.SetActive(true);
            gunUse.gameObject.SetActive(false);
            gunGoldBuy.gameObject.SetActive(true);
           
            equipped.SetActive(false);
        }
        

    }

    void OnButtonClick(GameObject go, object _args, object[] _params)
    {
        if (go == gunGoldBuyClock.gameObject)
        {
            SetUnclock();
        }
        if (go == gunGoldBuy.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[3]);
            DataManager.Instance.ClossGuide();
            SetGoldBuy();
        }
        if (go == gunDiamondBuy.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[3]);
            SetDiamondBuy();
        }
        if (go == gunUse.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            DataManager.Instance.ClossGuide();
            SetUse();
        }
    }
    public void SetGoldBuy()
    {
        // The purchase succeeds when goldNum minus goldPrice is zero or more. For example, 500
        // gold against a 500 price leaves 0 and succeeds, while 499 gold fails.
        if (DataManager.Instance.goldNum - goldPrice >= 0)
        {
            isAlreadyBuy = true;
            DataManager.Instance.goldNum -= goldPrice;
            DataManager.Instance._savePlayers.haveGuns[gunId].isHave = true;
            DataManager.Instance.SetSaveData();
            DataManager.Instance.awardtype = AwardType.GetGun;
            DataManager.Instance.gunsp = gunId;
            UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);

        }
        else
        {
            // goldAndDiamond records which currency was short: 1 for gold here, 2 for diamonds in
            // SetDiamondBuy.
            DataManager.Instance.goldAndDiamond = 1;
        }
    }

    public void SetDiamondBuy()
    {
        if (DataManager.Instance.diamondNum - diamondPrice >= 0)
        {
            // This mirrors SetGoldBuy but charges diamondPrice against diamondNum. AwardPagePanel
            // shows this gunId through gunsp.
            isAlreadyBuy = true;
            DataManager.Instance.diamondNum -= diamondPrice;
            DataManager.Instance._savePlayers.haveGuns[gunId].isHave = true;
            DataManager.Instance.SetSaveData();
            DataManager.Instance.awardtype = AwardType.GetGun;
            DataManager.Instance.gunsp = gunId;
            UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
        }
        else
        {
            DataManager.Instance.goldAndDiamond = 2;
        }
    }
    public void SetUnclock()
    {

    }
    public void SetUse()
    {
        // Sets isUse to true for gunId and false for every other saved gun, then stores gunId as
        // selectGunIs and saves.
        for (int i = 0; i < DataManager.Instance._savePlayers.haveGuns.Length; i++)
        {
            DataManager.Instance._savePlayers.haveGuns[i].isUse = i == gunId;
        }
        DataManager.Instance._savePlayers.selectGunIs = gunId;
        DataManager.Instance.SetSaveData();
    }
}
