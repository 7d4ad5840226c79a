/*
 * Runs the seven-day sign-in panel: the back button and every gift button share one click handler,
 * and each gift button passes its array index as an extra parameter, which is forwarded to
 * SetGetGift. While enabled, SetBack is registered in UIManager's PanelAction list. Back pops
 * DataManager's uiPanels stack, reopens the entry beneath, and then sets isNext.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SevensDaySignInPagePanel : MonoBehaviour
{

    public Button backBtn;
    public Button[] getGiftBtns;
    void Start()
    {
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        for (int i = 0; i < getGiftBtns.Length; i++)
        {
            // The loop index i is passed along so the handler can tell which gift button was
            // pressed.
            EventTriggerListener.Get(getGiftBtns[i].gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick, i);
        }
    }

    private void OnEnable()
    {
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
        // Clicks registered without a parameter, such as the back button, default to index 0; back
        // is checked first, so that value is not used for it.
        int eventType = _params.Length == 0 ? 0 : (int)_params[0];

        if (go == backBtn.gameObject)
        {
            SetBack();
        }
        else if (go == getGiftBtns[eventType].gameObject)
        {
            SetGetGift(eventType);
        }
    }


    public void SetGetGift(int index)
    {

    }



    /// <summary>
    /// Closes the top entry of uiPanels, removes it and reopens the new top. When opened from
    /// SelecetGunPanel, the list ends with SelectGunPanel and then SevenDaySignInPagePanel, so
    /// SelectGunPanel comes back. isNext is set only after the reopen.
    /// </summary>
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        UIManager.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.RemoveAt(DataManager.Instance.uiPanels.Count - 1);
        UIManager.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.isNext = true;
    }
}
