/*
 * The game-over screen for a failed level. Start loads promotion data, wires three buttons,
 * computes the score, and shows the recommended discount gun's image and combined price. OnEnable
 * pushes LostPanel onto uiPanels, opens a full-screen ad chosen by the passed-level count, logs
 * the game over, animates the banner, and enables the buttons after 2 seconds. Every exit goes
 * through OnClickExitSure, which unpauses and marks the game failed. It then loads the "Clear"
 * scene through the loading panel and opens either the gun store or level selection, depending on
 * isJumpRoleUpadte.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LostPanel : MonoBehaviour
{
    public UnityEngine.UI.Button returnBtn;
    public UnityEngine.UI.Button upgradeBtn;
    public UnityEngine.UI.Button gunsBtn;
    public UnityEngine.UI.Button gdBtn;

    public UnityEngine.UI.Text headKillnum;
    public UnityEngine.UI.Text nomoreKillnum;
    public UnityEngine.UI.Text totalScore;

    public int score;
    public Transform lost;
    public Vector3 posLost;
    public bool isclick;

    public UnityEngine.UI.Image gun;
    public UnityEngine.UI.Text price;

    bool isJumpRoleUpadte;
    bool isJumpGunShop;
    void Start()
    {
        //推广武器功能
        PromotionManager.instance.LoadData();
        isJumpGunShop = false;
        isJumpRoleUpadte = false;
        EventTriggerListener.Get(returnBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(upgradeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(gunsBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

        // Score is headshot kills times headKillScor plus score times nomoreKillNumber. For
        // example, 5 × 100 + 20 × 3 = 560.
        score = DataManager.Instance.headKillNumber * DataManager.Instance.headKillScor + DataManager.Instance.score * DataManager.Instance.nomoreKillNumber;
        nomoreKillnum.text = DataManager.Instance.nomoreKillNumber + "";
        headKillnum.text = DataManager.Instance.headKillNumber + "";
        totalScore.text = score + "";
        gun.sprite = DataManager.Instance.reconmendGun[DataManager.Instance.disCountGunIndex].gunImg;
        // The displayed price is the gold price and the diamond price added together.
        price.text = (DataManager.Instance.reconmendGun[DataManager.Instance.disCountGunIndex].goldPrice + DataManager.Instance.reconmendGun[DataManager.Instance.disCountGunIndex].daimendPrice) + "";
        gun.SetNativeSize();
    }
    private void Update()
    {
        if (PromotionManager.instance.isLoadDate)
        {
            // The flag is cleared after use, so gdBtn is revealed once per load.
            PromotionManager.instance.isLoadDate = false;
            gdBtn.gameObject.SetActive(true);
        }
        //满级下降低优先级
        if (DataManager.Instance._savePlayers.level >= 12)
        {
            // At level 12 or higher, the upgrade button is hidden and the return button moves to y
            // -193.
            upgradeBtn.gameObject.SetActive(false);
            returnBtn.gameObject.transform.localPosition = new Vector3(0, -193, 0);
        }
    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        // isclick stays false for the first 2 seconds after showing, so every button ignores taps
        // until WaitForClick sets it.
        if (go == returnBtn.gameObject&&isclick)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
            SetReturnBtn();
           
        }
        if (go == upgradeBtn.gameObject && isclick)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
            SetUpgrade();

        }
        if (go == gunsBtn.gameObject&& isclick)
        {
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
            SetShop();
        }
        if (go == gdBtn.gameObject && isclick)
        {
            // This branch only plays the click sound.
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        }
    }
    //升级
    public void SetUpgrade()
    {
        // Both SetUpgrade and SetShop set this flag, so both end at the gun store. SetShop also
        // sets UpgradeToGunStore and preselects the recommended gun.
        isJumpRoleUpadte = true;
        SetReturnBtn();
        
    }
    //跳转武器商店
    public void SetShop()
    {        
        isJumpRoleUpadte = true;
        DataManager.Instance.UpgradeToGunStore = true;
        DataManager.Instance.selectGunid = DataManager.Instance.reconmendGun[DataManager.Instance.disCountGunIndex].gunId;
        SetReturnBtn();
    }

    //返回关卡
    public void SetReturnBtn()
    {
        OnClickExitSure();
    }
    //点击退出后的委托回调
    public void OnClickExitSure()
    {
        // The pause is cleared and the level and game are flagged as failed before the scene
        // changes.
        TimeScale.SetPause(false);
        LevelManager.instance.isGameOver = true;
        GameManager.instance.gamestate = GameState.Failed;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        SoundManager.self.SetPlayBgAC(SoundManager.self.ef_UI);
        StartCoroutine(StartGoBackCapter());
    }
    IEnumerator StartGoBackCapter()
    {
        // Pooled objects are hidden before the "Clear" scene loads.
        ResourcePool.Instance.SetHideAll();
        GameManager.instance.UIPool.SetHideAll();
        Coroutine LoadCoroutine = StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("Clear"));
        // Yielding the nested coroutine waits until the scene load finishes, and only then closes
        // the game panels and opens the next one.
        yield return LoadCoroutine;
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GamePanel);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.LostPanel);
        if(isJumpRoleUpadte)
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GunStorePagePanel);
            // Only the gun store path pushes its panel onto uiPanels; ChoiceLevelPanel is opened
            // without an entry.
            DataManager.Instance.uiPanels.Add(EnumUIType.GunStorePagePanel);
            GMGSDK.SendPageLog(false, "LostPanel", "GunStorePagePanel", "next");
        }
        else
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
            GMGSDK.SendPageLog(false, "LostPanel", "ChoiceLevelPanel", "next");
        }
      
    }

    private void OnDisable()
    {
        // Together with OnEnable, this keeps the LostPanel entry in uiPanels in step with whether
        // the panel is shown.
        DataManager.Instance.uiPanels.Remove(EnumUIType.LostPanel);
    }

    private void OnEnable()
    {
        DataManager.Instance.uiPanels.Add(EnumUIType.LostPanel);
        SetADPos();
        // Reset on every showing, so a previously shown panel does not accept taps early.
        isclick = false;
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[6]);
        GMGSDK.SendGameOverLog(false, 1, 1000, 2999, 20, 100);
        // The banner starts at scale 2 near the top; WaitShowLost drops it to posLost at scale 1
        // and pulses it once.
        lost.localScale = new Vector3(2, 2, 2);
        lost.localPosition = new Vector3(-11, 451, 0);
        StartCoroutine(WaitShowLost());
        StartCoroutine(WaitForClick());
    }

    public void SetADPos()
    {
        // The ad id is 11 plus the passed-level count for counts 0 to 9; any higher count uses 21.
        // For example, 3 passed levels opens 14.
        switch (DataManager.Instance.GetPassLevelNum())
        {
            case 0:
                DataManager.Instance.OpenScreenAdvertisement(11);
                break;
            case 1:
                DataManager.Instance.OpenScreenAdvertisement(12);
                break;
            case 2:
                DataManager.Instance.OpenScreenAdvertisement(13);
                break;
            case 3:
                DataManager.Instance.OpenScreenAdvertisement(14);
                break;
            case 4:
                DataManager.Instance.OpenScreenAdvertisement(15);
                break;
            case 5:
                DataManager.Instance.OpenScreenAdvertisement(16);
                break;
            case 6:

                DataManager.Instance.OpenScreenAdvertisement(17);
                break;
            case 7:
                DataManager.Instance.OpenScreenAdvertisement(18);
                break;
            case 8:
                DataManager.Instance.OpenScreenAdvertisement(19);
                break;
            case 9:
                DataManager.Instance.OpenScreenAdvertisement(20);
                break;
            default:
                DataManager.Instance.OpenScreenAdvertisement(21);
                break;
        }
    }
    IEnumerator WaitForClick()
    {
        // Taps are enabled 2 seconds after the panel appears.
        yield return new WaitForSeconds(2f);
        isclick = true;
    }
    IEnumerator WaitShowLost()
    {
        yield return new WaitForSeconds(0.5f);
        // After 0.5 s, the banner moves to posLost and shrinks to scale 1 over 0.05 s. A 0.06 s
        // wait lets both finish before it pulses to 1.2 and back as two 0.03 s yoyo loops.
        lost.DOLocalMove(posLost, 0.05f);
        lost.DOScale(Vector3.one, 0.05f);
        yield return new WaitForSeconds(0.06f);
        lost.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.03f).SetLoops(2, LoopType.Yoyo);
    }
}
