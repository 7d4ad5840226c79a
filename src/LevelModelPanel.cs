/*
 * A mode picker panel whose back, mkv and special buttons share one click handler. While enabled,
 * it registers SetBack in PanelAction so the escape key returns to the previous panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelModelPanel : MonoBehaviour
{

    public UnityEngine.UI.Button backBtn;
    public UnityEngine.UI.Button mkvBtn;
    public UnityEngine.UI.Button specialBtn;
    void Start()
    {
        // Each button reports itself as go, which OnButtonClick compares to choose the action.
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(mkvBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(specialBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

    }
    private void OnEnable()
    {

        // Added on enable and removed on disable, so escape reaches this panel only while it is
        // shown.
        Singleton<UIManager>.mInstance.PanelAction.Add(SetBack);
    }
    private void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count>0)
        {
            Singleton<UIManager>.mInstance.PanelAction.Remove(SetBack);
        }
    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {

        if (go == backBtn.gameObject)
        {
            SetBack();
        }
        else if(go == mkvBtn.gameObject)
        {
            SetMKV();
        }
        else if(go == specialBtn.gameObject)
        {
            SetSpecial();
        }

    }

    //返回键
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        // uiPanels is used as a stack: close the top entry, pop it, then reopen the new top. For
        // example, [A, B, C] closes C, leaves [A, B] and opens B. The list needs at least two
        // entries.
        Singleton<UIManager>.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.RemoveAt(DataManager.Instance.uiPanels.Count - 1);
        Singleton<UIManager>.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);

    }
    //mkv模式
    public void SetMKV()
    {

    }
    //specail模式
    public void SetSpecial()
    {

    }

}
