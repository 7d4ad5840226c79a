/*
 * On Start, opens the main panel, pushes it onto uiPanels, and shows the loading panel, whose
 * StartLoadScene("UI") coroutine runs on this object. Each frame, the escape key invokes the last
 * delegate in PanelAction, so the most recently enabled panel handles back.
 */
using UnityEngine;


/// <summary>
/// sence加载，单例管理UI,加到预制体上
/// </summary>
public class LoadMain : MonoBehaviour
{

    void Start()
    {
        StartLoading();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Singleton<UIManager>.mInstance.PanelAction.Count > 0)
        {
            Singleton<UIManager>.mInstance.PanelAction[Singleton<UIManager>.mInstance.PanelAction.Count - 1]();
        }
    }
    void StartLoading()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelMain);
        DataManager.Instance.uiPanels.Add(EnumUIType.PanelMain);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        // The coroutine is started on this component, so it depends on this object staying active
        // until loading finishes.
        StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("UI"));
    }
}
