/*
 * Runs the menu shown in the ChooseGun game state. Its buttons lead to seven-day sign-in, the
 * turntable, tasks, role upgrade and the gun store; each route except sign-in closes this panel,
 * and each pushes the new one onto DataManager.uiPanels. Every frame it draws the selected gun's
 * icon and name from the guns table, and opens sign-in once while isShowSevenSign is 0. Start
 * clears that flag when more than one whole day has passed since the stored "FirstSignTime" ticks.
 * Enabling sets ADPos and the game state and registers SetBack with PanelAction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SelecetGunPanel : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this panel's first Start has
    /// run.
    /// </summary>
    public static SelecetGunPanel instance;
    public Button backBtn;
    public Button sevensDayBtn;
    public Button turntableBtn;
    public Button GunsBtn;
    public Button taskBtn;
    public Button roleUpgrade;
    public Button curGun;
    /// <summary>
    /// Copy of the selected gun id, refreshed every frame; a negative value means no gun is
    /// selected.
    /// </summary>
    private int gunID1;


    private int gunID2;
    public Image gunImg1;
    public Image gunName1;
    /// <summary>
    /// Inspector table that matches gun ids to icon and name sprites; SetShowGun scans it in order.
    /// </summary>
    public ShowGun[] guns = new ShowGun[12];


    public SlideEventTrigger slideEventTrigger;
    public Transform role;

    public TeachStep teachStep;
    public TeachStep teachSte2;


    string nowSignTime;
    long nowSignTimeNum;
    string lastSignTime;
    long lastSignTimeNum;
    /// <summary>
    /// Whole days between now and the stored sign time, from the tick difference.
    /// </summary>
    long mistiming;

    void Start()
    {
        System.DateTime time = System.DateTime.Now;
        nowSignTimeNum = time.Ticks;
        nowSignTime = time.Ticks.ToString();
        // With no stored key the default "0" parses as tick 0, so the day count is huge and the
        // sign-in flag is cleared on first run.
        lastSignTime = PlayerPrefs.GetString("FirstSignTime", "0");
        lastSignTimeNum = long.Parse(lastSignTime);
        // Integer division drops partial days, so 36 hours gives 1 and does not reset.
        mistiming = (nowSignTimeNum - lastSignTimeNum) / System.TimeSpan.TicksPerDay;
        // The flag is cleared only after two or more whole days; 50 hours gives 2 and clears it.
        if (mistiming > 1)
        {
            DataManager.Instance.isShowSevenSign = 0;
        }
        StartCoroutine(WaitTime());
        slideEventTrigger.setMoveAction(OnClickMoveX, OnClickMoveY);
        instance = this;
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(sevensDayBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(turntableBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(taskBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(roleUpgrade.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(curGun.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(GunsBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        DataManager.Instance.OpenScreenAdvertisement(35);

    }
    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(0.5f);
    }

    void Update()
    {
        SetShowGun();

        // isShowSevenSign acts as a one-shot flag: it is set to 1 before the sign-in panel opens,
        // so later frames do not open it again.
        if (DataManager.Instance.isShowSevenSign == 0)
        {
            DataManager.Instance.isShowSevenSign = 1;
            DataManager.Instance.SetSevenSign();
            SetSevenDaySign();
        }
    }

    private void OnEnable()
    {
        DataManager.Instance.ADPos = -1;//确定广告位置
        // Sets the game state to ChooseGun whenever this panel is enabled.
        GameManager.instance.gamestate = GameState.ChooseGun;
        UIManager.mInstance.PanelAction.Add(SetBack);
    }
    /// <summary>
    /// Looks up the entry whose gunId equals selectGunIs and shows its sprites scaled to a fixed
    /// height. If the id is negative, both images are hidden. If the id is non-negative but no
    /// entry matches, the images keep whatever they showed before.
    /// </summary>
    public void SetShowGun()
    {
        gunID1 = DataManager.Instance._savePlayers.selectGunIs;

        for (int i = 0; i < guns.Length; i++)
        {
            if (gunID1 >= 0)
            {
                if (guns[i].gunId == gunID1)
                {
                    gunImg1.gameObject.SetActive(true);
                    gunName1.gameObject.SetActive(true);
                    gunImg1.sprite = guns[i].gunSprite;
                    gunImg1.SetNativeSize();
                    // Keeps the sprite's aspect ratio at a height of 55: a native 200 by 50 sprite
                    // becomes 220 by 55. The name below uses a height of 24 the same way.
                    gunImg1.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gunImg1.gameObject.GetComponent<RectTransform>().sizeDelta.x / gunImg1.gameObject.GetComponent<RectTransform>().sizeDelta.y * 55, 55);
                    gunName1.sprite = guns[i].gunName;
                    gunName1.SetNativeSize();
                    gunName1.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gunName1.gameObject.GetComponent<RectTransform>().sizeDelta.x / gunName1.gameObject.GetComponent<RectTransform>().sizeDelta.y * 24, 24);
                }
            }
            else
            {
                gunImg1.gameObject.SetActive(false);
                gunName1.gameObject.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        if (UIManager.mInstance.PanelAction.Count > 0)
        {
            UIManager.mInstance.PanelAction.Remove(SetBack);
        }
    }
    /// <summary>
    /// Each check runs on its own; the two store buttons lead to the same place and play no button
    /// sound.
    /// </summary>
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
        if (go == sevensDayBtn.gameObject)
        {
            SetSevenDaySign();
        }
        if (go == turntableBtn.gameObject)
        {
            SetTurntable();
        }
        if (go == taskBtn.gameObject)
        {
            SetTask();
        }
        if (go == roleUpgrade.gameObject)
        {
            SetRoleUpgrade();
        }
        if (go == curGun.gameObject)
        {
            UIManager.mInstance.CloseUI(EnumUIType.SelectGunPanel);
            UIManager.mInstance.OpenUI(EnumUIType.GunStorePagePanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.GunStorePagePanel);
        }/**当前的枪支图片**/
        if (go == GunsBtn.gameObject)
        {
            UIManager.mInstance.CloseUI(EnumUIType.SelectGunPanel);
            UIManager.mInstance.OpenUI(EnumUIType.GunStorePagePanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.GunStorePagePanel);
        }
    }

    public void OnClickMoveX(float coefficient)
    {
        role.Rotate(new Vector3(0, -coefficient, 0) * 0.5f);
    }

    public void OnClickMoveY(float coefficient)
    {
        role.Rotate(new Vector3(0, 0, 0) * 0.5f);
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        // Pops the top of uiPanels but always opens PanelMain, whatever entry lies beneath.
        UIManager.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.RemoveAt(DataManager.Instance.uiPanels.Count - 1);
        UIManager.mInstance.OpenUI(EnumUIType.PanelMain);
    }
    /// <summary>
    /// 七日签到
    /// </summary>
    public void SetSevenDaySign()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        // Sign-in opens on top without closing this panel; its own SetBack then reopens the entry
        // beneath it in uiPanels.
        UIManager.mInstance.OpenUI(EnumUIType.SevenDaySignInPagePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.SevenDaySignInPagePanel);
    }
    /// <summary>
    /// 转盘界面
    /// </summary>
    public void SetTurntable()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        UIManager.mInstance.CloseUI(EnumUIType.SelectGunPanel);
        UIManager.mInstance.OpenUI(EnumUIType.TurntablePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.TurntablePanel);


    }
    /// <summary>
    /// 金币钻石不足时打开商店
    /// </summary>
    public void SetGoldAndDiamendShop()
    {
        UIManager.mInstance.CloseUI(EnumUIType.SelectGunPanel);
        UIManager.mInstance.OpenUI(EnumUIType.GoldAndDiamondShopPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.GoldAndDiamondShopPanel);


    }
    /// <summary>
    /// 角色升级界面
    /// </summary>
    public void SetRoleUpgrade()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        UIManager.mInstance.CloseUI(EnumUIType.SelectGunPanel);
        UIManager.mInstance.OpenUI(EnumUIType.RoleupgradePanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.RoleupgradePanel);

    }
    /// <summary>
    /// 选择枪支界面
    /// </summary>
    public void SetSelecetGun()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        // With a gun selected this goes to the upgrade panel; with no selection (negative id) it
        // goes to the store.
        if (DataManager.Instance._savePlayers.selectGunIs >= 0)
        {
            UIManager.mInstance.CloseUI(EnumUIType.SelectGunPanel);
            UIManager.mInstance.OpenUI(EnumUIType.GunUpgradePanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.GunUpgradePanel);
        }
        else
        {
            UIManager.mInstance.CloseUI(EnumUIType.SelectGunPanel);
            UIManager.mInstance.OpenUI(EnumUIType.GunStorePagePanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.GunStorePagePanel);
        }

    }

    public void SetTask()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        UIManager.mInstance.CloseUI(EnumUIType.SelectGunPanel);
        UIManager.mInstance.OpenUI(EnumUIType.TaskPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.TaskPanel);

    }

    /// <summary>
    /// Serializable so Unity's inspector can fill the guns array.
    /// </summary>
    [System.Serializable]
    public class ShowGun
    {
        public int gunId;
        public Sprite gunSprite;
        public Sprite gunName;
    }


}
