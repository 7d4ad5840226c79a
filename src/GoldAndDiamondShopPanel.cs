/*
 * Runs a shop screen with a gold tab, a diamond tab and three diamond purchases: an experience
 * pack, a double-experience pack and a VIP pack. Start routes every button's click through
 * OnButtonClick, which picks a handler by comparing the clicked object. While the panel is
 * enabled, SetBack sits in UIManager's PanelAction list and DataManager's isShopClick flag is
 * cleared; OnDisable reverses both. A purchase subtracts diamonds in DataManager, sets the award
 * fields, opens AwardPagePanel, pushes it onto the uiPanels stack and sends a consume log. When
 * diamonds are short, the handler only shows the tip text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldAndDiamondShopPanel : MonoBehaviour {
    public Button backBtn;
    public Button goldBtn;
    public Button diamondBtn;
    public Button expBagBtn;
    public Button expBagDoubleBtn;
    public Button expVipBtn;
    /// <summary>
    /// These are the diamond prices of the three packs. A purchase succeeds when diamondNum minus
    /// the price is zero or more, so 15 diamonds buys the 15-diamond pack and leaves 0.
    /// </summary>
    public int payExpDiamnd = 15;
    public int payDoubleExpDiamnd = 50;
    public int payVipDiamnd = 100;
    /// <summary>
    /// Index 0 is the sprite for the selected tab and index 1 is the sprite for the unselected one;
    /// SetGold and SetDiamond swap them.
    /// </summary>
    public Sprite[] trueBtnImg;
    public GameObject goldPage;
    public GameObject diamondPage;
    public GameObject expBagObj;
    public GameObject expBagDoubleObj;
    public GameObject expVipObj;
    public GameObject gunsbag;
    public GameObject moneyBag;
    public Text tip;

    

	// Use this for initialization
	void Start () {

        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(goldBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(diamondBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(expBagBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(expBagDoubleBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(expVipBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
	}
    void OnEnable()
    {
        // Opening the shop closes the gun store page, then resets the view to the gold tab and
        // hides packs already bought.
        UIManager.mInstance.CloseUI(EnumUIType.GunStorePagePanel);
        DataManager.Instance.isShopClick = false;
        SetShowInit();
        // SetBack is registered here and unregistered in OnDisable, so the shared back action
        // reaches this panel while it is shown.
        UIManager.mInstance.PanelAction.Add(SetBack);
    }
    void OnDisable()
    {
        DataManager.Instance.isShopClick = true;
        if (UIManager.mInstance.PanelAction.Count > 0)
        {
            UIManager.mInstance.PanelAction.Remove(SetBack);
        }
    }
	// Update is called once per frame
	void Update () {
        // This check runs every frame, so the guns bag entry hides as soon as isBuyGunsBag is set,
        // even while the panel stays open.
        if (DataManager.Instance.isBuyGunsBag == true)
        {
            gunsbag.SetActive(false);
        }
    }
    public void SetShowInit()
    {
        goldBtn.gameObject.GetComponent<Image>().sprite = trueBtnImg[0];
        diamondBtn.gameObject.GetComponent<Image>().sprite = trueBtnImg[1];
        goldPage.SetActive(true);
        diamondPage.SetActive(false);
        // One-time packs are hidden based on their saved flags. The plain experience pack has no
        // such flag and remains purchasable.
        if (DataManager.Instance.isBuyExpDoubleBag == true)
        {
            expBagDoubleObj.SetActive(false);
        }
        if (DataManager.Instance.isBuyVip == true)
        {
            expVipObj.SetActive(false);
        }
    }
    void OnButtonClick(GameObject go, object _args, object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
        else if (go == goldBtn.gameObject)
        {
            SetGold();
        }
        else if (go == diamondBtn.gameObject)
        {
            SetDiamond();
        }
        else if (go == expBagBtn.gameObject)
        {
            GetExpBag();
        }
        else if (go == expBagDoubleBtn.gameObject)
        {
            GetDoubleExpBag();
        }
        else if (go == expVipBtn.gameObject)
        {
            GetVipBag();
        }
    }
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        // uiPanels works as a stack of open panels: the top entry is closed and popped, then the
        // new top is reopened. The stack therefore needs at least two entries.
        UIManager.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.RemoveAt(DataManager.Instance.uiPanels.Count - 1);
        UIManager.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        // If the game is paused (timeScale 0), leaving the shop resumes it.
        if (Time.timeScale == 0)
        {
            TimeScale.SetPause(false);
        }
        // The page log names the panel now on top of the stack as the destination.
        GMGSDK.SendPageLog(false, "GoldAndDiamond", DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1] + "", "next");
    }
    public void SetGold()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        goldBtn.gameObject.GetComponent<Image>().sprite = trueBtnImg[0];
        diamondBtn.gameObject.GetComponent<Image>().sprite = trueBtnImg[1];
        goldPage.SetActive(true);
        diamondPage.SetActive(false);
    }
    public void SetDiamond()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        goldBtn.gameObject.GetComponent<Image>().sprite = trueBtnImg[1];
        diamondBtn.gameObject.GetComponent<Image>().sprite = trueBtnImg[0];
        goldPage.SetActive(false);
        diamondPage.SetActive(true);
    }
    public void GetExpBag()
    {
        // The diamonds are spent and saved before the award fields are set. gunsp is reset to 0
        // alongside the 1500 experience award shown by AwardPagePanel.
        if (DataManager.Instance.diamondNum - payExpDiamnd >= 0)
        {
            DataManager.Instance.diamondNum -= payExpDiamnd;
            DataManager.Instance.SetSaveData();
            DataManager.Instance.awardtype = AwardType.AwardEXP;
            DataManager.Instance.awardNum = 1500;
            DataManager.Instance.gunsp = 0;
            UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
            DataManager.Instance.isShowExpup = false;
            DataManager.Instance.myItem = ItemIdEnum.Exp;
            // This consume log reports the awardNum just set, 1500.
            GMGSDK.SendConsumeLog(true, 100, DataManager.Instance.awardNum, (int)DataManager.Instance.myItem, 2);
        }
        else
        {
            tip.gameObject.SetActive(true);
        }
    }
    public void GetDoubleExpBag()
    {
        if (DataManager.Instance.diamondNum - payDoubleExpDiamnd >= 0)
        {
            DataManager.Instance.diamondNum -= payDoubleExpDiamnd;
            // awardExpDouble becomes 2 and the pack hides at once. isBuyExpDoubleBag keeps the
            // pack hidden in later SetShowInit calls.
            DataManager.Instance.awardExpDouble = 2;
            expBagDoubleObj.SetActive(false);
            DataManager.Instance.isBuyExpDoubleBag = true;
            DataManager.Instance.awardtype = AwardType.DoubleExp;
            UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
            DataManager.Instance.SetSaveData();
            DataManager.Instance.myItem = ItemIdEnum.DoubleExpBag;
            // This method does not set awardNum, so the log carries whatever value earlier code
            // left there.
            GMGSDK.SendConsumeLog(true, 100, DataManager.Instance.awardNum, (int)DataManager.Instance.myItem, 2);
        }
        else
        {
            tip.gameObject.SetActive(true);
        }

    }
    public void GetVipBag()
    {

        if (DataManager.Instance.diamondNum - payVipDiamnd >= 0)
        {
            // The VIP entry hides before the balance changes. Besides saving isBuyVip, the method
            // calls GMGSDK.SetIsVIP(true).
            expVipObj.SetActive(false);
            DataManager.Instance.diamondNum -= payVipDiamnd;
            DataManager.Instance.isBuyVip = true;
            DataManager.Instance.SetSaveData();
            DataManager.Instance.awardtype = AwardType.vip;
            UIManager.mInstance.OpenUI(EnumUIType.AwardPagePanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
            DataManager.Instance.myItem = ItemIdEnum.Vip;

            GMGSDK.SetIsVIP(true);
            GMGSDK.SendConsumeLog(true, 100, DataManager.Instance.awardNum, (int)DataManager.Instance.myItem, 2);
        }
        else
        {
            tip.gameObject.SetActive(true);
        }
    }
}
