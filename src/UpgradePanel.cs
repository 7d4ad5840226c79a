/*
 * Shows the saved role level on a level-up notice. The notice pushes its type onto
 * DataManager.uiPanels when enabled and removes it when disabled, so the stack lists it only while
 * it is visible. Its back button closes it through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Role level-up notice.
/// </summary>
public class UpgradePanel : MonoBehaviour
{
    public static UpgradePanel instace;

    public Button backBtn;
    public Text levelText;

    void Awake()
    {
        instace = this;
    }

    void Start()
    {
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    void OnEnable()
    {
        // Each enable pushes one entry, so while shown the notice is on top of the stack.
        DataManager.Instance.uiPanels.Add(EnumUIType.UpdratePanel);
        ShowRoleLevelUnlockAwrd();
    }

    void OnDisable()
    {
        // List.Remove drops the first matching entry, which is the top one only if the type
        // appears once.
        DataManager.Instance.uiPanels.Remove(EnumUIType.UpdratePanel);
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            // CloseUI only deactivates the panel, which runs OnDisable and pops its stack entry.
            Singleton<UIManager>.mInstance.CloseUI(EnumUIType.UpdratePanel);
        }
    }

    public void ShowRoleLevelUnlockAwrd()
    {
        // E.g. level 4 reads "Lv.4".
        levelText.text = "Lv." + DataManager.Instance._savePlayers.level;
    }
}
