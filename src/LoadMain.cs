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
    void StartLoading()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        // The loading panel must be open before its component is fetched. The coroutine runs on
        // this object.
        StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene("UI"));
    }
}
