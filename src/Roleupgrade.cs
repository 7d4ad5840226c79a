/*
 * Drives the character upgrade screen, showing life, M134 damage and recovery for the current
 * level and the next level, along with the price of the next upgrade, all read from row 0 of
 * roleConfigData at curRoleLV. An upgrade spends gold and diamonds, raises curRoleLV, redraws
 * through SetRoleInit and shows an effect for one second. A one-second cooldown, counted down in
 * Update, blocks repeated clicks. Dragging horizontally spins the role model. While the panel is
 * enabled its SetBack is kept in UIManager's PanelAction list, and it pops DataManager's uiPanels
 * stack.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class Roleupgrade : MonoBehaviour
{
    public Button upgradeBtn;
    public Button backBtn;
    public GameObject[] bloods;
    public int curRoleLV;
    public int life;
    /// <summary>
    /// Skill0UnLock and Skill1UnLock of the current level; a value of 0 makes SetRoleInit show the
    /// skill object and the "UnClock" text.
    /// </summary>
    public int isUnclock1;
    public int isUnclock2;
    public int curGunLV;
    public GameObject bloodBG;
    public GameObject skill1;
    public GameObject skill2;
    public GameObject upInfo;
    public SlideEventTrigger slideEventTrigger;
    public Text beforLife;
    public Text beforM134;
    public Text beforRecover;
    public Text upLife;
    public Text upM134;
    public Text upRecover;
    public GameObject efectGameobj;
    public Transform role;
    public Text PayNum;
    public Image PayImg;
    public Sprite[] PaySp;
    /// <summary>
    /// isClick and disappearTime form the click cooldown: SetRoleUpgrade sets disappearTime to 1,
    /// Update subtracts deltaTime each frame, and isClick turns true only once it reaches zero or
    /// below.
    /// </summary>
    public bool isClick;
    public float disappearTime;
    void Start()
    {
        SetRoleInit();
        slideEventTrigger.setMoveAction(OnClickMoveX, OnClickMoveY);
        EventTriggerListener.Get(upgradeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    void Update()
    {
        WaitForTimeDOClick();
        // The price label is refreshed every frame. A positive coin cost takes priority, then a
        // positive diamond cost, and both at zero show "Free". "Full" can only show when neither
        // cost is positive and at least one is negative.
        if (ConfigData.Instance().roleConfigData[0][curRoleLV].costCoin>0)
        {
            PayNum.text = "" + ConfigData.Instance().roleConfigData[0][curRoleLV].costCoin;
            PayImg.sprite = PaySp[0];
        }
        else if (ConfigData.Instance().roleConfigData[0][curRoleLV].costDaimond > 0)
        {

            PayNum.text = "" + ConfigData.Instance().roleConfigData[0][curRoleLV].costDaimond;
            PayImg.sprite = PaySp[1];
        }
        else if (ConfigData.Instance().roleConfigData[0][curRoleLV].costCoin ==0 && ConfigData.Instance().roleConfigData[0][curRoleLV].costDaimond == 0)
        {

            PayNum.text = "Free";
            PayImg.sprite = PaySp[0];
        }
        else
        {
            PayNum.text = "Full";
            PayImg.sprite = PaySp[0];
        }
    }

    public void OnClickMoveX(float coefficient)
    {
        // The role spins about Y by half the horizontal drag amount, in the opposite direction.
        // The vertical handler rotates by a zero vector, so it leaves the model unchanged.
        role.Rotate(new Vector3(0, -coefficient, 0) * 0.5f);
    }

    public void OnClickMoveY(float coefficient)
    {
        role.Rotate(new Vector3(0, 0, 0) * 0.5f);
    }

    /// <summary>
    /// Fills the "befor" texts from config at curRoleLV and the "up" texts from curRoleLV + 1. Most
    /// next-level texts update only while curRoleLV is 11 or below, so at 12 they keep their
    /// previous values.
    /// </summary>
    public void SetRoleInit()
    {
        // The upgrade info is hidden once the level equals the levelLimit stored in row 1 of the
        // role config.
        if (curRoleLV == ConfigData.Instance().roleConfigData[0][1].levelLimit)
        {
            upInfo.SetActive(false);
        }

        life = ConfigData.Instance().roleConfigData[0][curRoleLV].life;

        isUnclock1 = ConfigData.Instance().roleConfigData[0][curRoleLV].Skill0UnLock;
        isUnclock2 = ConfigData.Instance().roleConfigData[0][curRoleLV].Skill1UnLock;
        if (isUnclock1 == 0)
        {
            skill1.SetActive(true);
            beforM134.text = "UnClock";
            if (curRoleLV <= 11)
            {
                if (ConfigData.Instance().roleConfigData[0][curRoleLV + 1].Skill0UnLock == 1)
                {
                    // Damage is read from gunConfigData at the index of the last haveGuns slot, at
                    // the role's next level.
                    upM134.text = "" + ConfigData.Instance().gunConfigData[DataManager.Instance._savePlayers.haveGuns.Length - 1][curRoleLV + 1].damage;
                }
                else
                {
                    upM134.text = "UnClock";
                }
            }

        }
        else
        {
            skill1.SetActive(false);
            beforM134.text = "" + ConfigData.Instance().gunConfigData[DataManager.Instance._savePlayers.haveGuns.Length - 1][curRoleLV].damage;
            // While the skill is unlocked, each SetRoleInit call sets the last gun slot's level to
            // the role level and saves it.
            DataManager.Instance._savePlayers.haveGuns[DataManager.Instance._savePlayers.haveGuns.Length - 1].gunLevel = curRoleLV;
            DataManager.Instance.SetSaveData();
            if (curRoleLV <= 11)
            {
                upM134.text = "" + ConfigData.Instance().gunConfigData[DataManager.Instance._savePlayers.haveGuns.Length - 1][curRoleLV + 1].damage;
            }
        }

        if (isUnclock2 == 0)
        {
            skill2.SetActive(true);
            beforRecover.text = "UnClock";
            // This branch is bounded by levelLimit from row 1 instead of the literal 11, so it
            // reads the row at curRoleLV + 1 up to and including that limit.
            if (curRoleLV <= ConfigData.Instance().roleConfigData[0][1].levelLimit)
            {
                if (ConfigData.Instance().roleConfigData[0][curRoleLV + 1].Skill1UnLock == 1)
                {
                    upRecover.text = "" + ConfigData.Instance().roleConfigData[0][curRoleLV + 1].HpAdd;
                }
                else
                {
                    upRecover.text = "UnClock";
                }
            }
        }
        else
        {
            skill2.SetActive(false);
            beforRecover.text = "" + ConfigData.Instance().roleConfigData[0][curRoleLV].HpAdd;
            if (curRoleLV <= 11)
            {
                upRecover.text = "" + ConfigData.Instance().roleConfigData[0][curRoleLV + 1].HpAdd;
            }
        }

        for (int i = 0; i < life; i++)
        {
        }
        // The blood background is shown for more than 3 life and is not hidden again here.
        if (life > 3)
        {
            bloodBG.SetActive(true);
        }
        beforLife.text = life + "";
        if (curRoleLV <= 11)
        {
            upLife.text = "" + ConfigData.Instance().roleConfigData[0][curRoleLV + 1].life;
        }

    }

    private void OnEnable()
    {
        efectGameobj.SetActive(false);
        // Added on enable and removed on disable, so PanelAction holds this panel's SetBack only
        // while the panel is enabled.
        UIManager.mInstance.PanelAction.Add(SetBack);
    }

    private void OnDisable()
    {
        if (UIManager.mInstance.PanelAction.Count > 0)
        {
            UIManager.mInstance.PanelAction.Remove(SetBack);
        }
    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == upgradeBtn.gameObject)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
            SetRoleUpgrade();
        }
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
    }


    /// <summary>
    /// Treats uiPanels as a stack: it closes the top entry, removes it, and reopens the new top.
    /// With [PanelMain, SelectGunPanel, RoleupgradePanel] it closes the upgrade panel and reopens
    /// SelectGunPanel. The list needs at least two entries.
    /// </summary>
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        UIManager.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.RemoveAt(DataManager.Instance.uiPanels.Count - 1);
        UIManager.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
    }/**防止这个方法过快点击**/

    public void WaitForTimeDOClick()
    {
        if (disappearTime > 0)
        {
            disappearTime -= Time.deltaTime;
            isClick = false;
        }
        else
        {
            disappearTime = 0;
            isClick = true;
        }
    }
    /// <summary>
    /// Ignored while the cooldown runs, and each accepted click restarts it for one second even if
    /// the player then lacks the funds. Upgrades stop at level 12. Both prices must be affordable
    /// together: with 500 gold and a price of 300 coins and 0 diamonds, gold drops to 200 and the
    /// level rises.
    /// </summary>
    public void SetRoleUpgrade()
    {
        if (isClick)
        {
            disappearTime = 1;
            if (curRoleLV < 12)
            {
                int costCoin = ConfigData.Instance().roleConfigData[0][curRoleLV].costCoin;
                int costDaimond = ConfigData.Instance().roleConfigData[0][curRoleLV].costDaimond;
                if (DataManager.Instance.goldNum - costCoin >= 0 && DataManager.Instance.diamondNum - costDaimond >= 0)
                {
                    SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[4]);
                    DataManager.Instance.goldNum -= costCoin;
                    DataManager.Instance.diamondNum -= costDaimond;
                    // The level is raised before SetRoleInit so the redraw shows the new level.
                    curRoleLV++;
                    efectGameobj.SetActive(true);
                    SetRoleInit();
                    StartCoroutine(WaitForTime());
                }
                else
                {
                    // When funds are short, the shop opens over this panel without closing it and
                    // is pushed onto uiPanels.
                    UIManager.mInstance.OpenUI(EnumUIType.GoldAndDiamondShopPanel);
                    DataManager.Instance.uiPanels.Add(EnumUIType.GoldAndDiamondShopPanel);
                }
            }
        }
    }
    IEnumerator WaitForTime()
    {
        yield return new WaitForSeconds(1f);
        // Hides the upgrade effect one second after it was turned on.
        efectGameobj.SetActive(false);
    }

}
