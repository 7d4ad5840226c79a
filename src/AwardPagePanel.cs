/*
 * Applies the pending award each time the panel is enabled, reading awardtype and awardNum from
 * DataManager. Only shop gold, shop diamonds and exp change player data here, but the data is
 * saved in every case. It then shows either the gun sprite at index gunsp or a text of the award
 * type and amount. The back button plays a UI sound and pops the top entry of
 * DataManager.uiPanels, closing that panel and reopening the one below it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Award page. Gold, diamonds and exp bought through the shop are granted when it opens; the other
/// awards were granted by the panel that opened it. A gun award shows the gun's picture.
/// </summary>
public class AwardPagePanel : MonoBehaviour
{
    public Button backBtn;
    public Text awardText;
    public Image gunImg;
    public Sprite[] gunSprites;

    void Start()
    {
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    void OnEnable()
    {
        // Any other award type falls through with nothing added, so granting it is left to the
        // panel that opened this one.
        switch (DataManager.Instance.awardtype)
        {
            case AwardType.BuyGold:
                DataManager.Instance.goldNum += DataManager.Instance.awardNum;
                break;
            case AwardType.BuyDiamond:
                DataManager.Instance.diamondNum += DataManager.Instance.awardNum;
                break;
            case AwardType.AwardEXP:
                DataManager.Instance._savePlayers.curEp += DataManager.Instance.awardNum;
                break;
        }
        DataManager.Instance.SetSaveData();
        // The gun picture and the text are toggled against each other, so exactly one of them is
        // visible.
        bool isGun = DataManager.Instance.awardtype == AwardType.GetGun;
        gunImg.gameObject.SetActive(isGun);
        awardText.gameObject.SetActive(!isGun);
        if (isGun)
        {
            gunImg.sprite = gunSprites[DataManager.Instance.gunsp];
        }
        else
        {
            // The enum name is printed as it stands, e.g. BuyGold with awardNum 500 shows "BuyGold
            // 500".
            awardText.text = DataManager.Instance.awardtype + " " + DataManager.Instance.awardNum;
        }
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
    }

    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        // Close, remove, then reopen the new top. The stack must hold at least two entries so the
        // reopen still finds a panel after the removal.
        Singleton<UIManager>.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.RemoveAt(DataManager.Instance.uiPanels.Count - 1);
        Singleton<UIManager>.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.isShowExpup = true;
    }
}
