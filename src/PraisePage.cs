/*
 * Rating prompt that hides itself on Back, sends the player to the store page through GMGSDK on
 * Praise, or opens the SDK's complaint dialog on Opinion. While the page is enabled, SetBack sits
 * in UIManager.PanelAction, so it can also be closed from there.
 */
using UnityEngine;
using UnityEngine.UI;

public class PraisePage : MonoBehaviour {

    public Button praiseBtn;

    public Button opinionBtn;

    public Button backBtn;

	// Use this for initialization
	void Start () {
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(praiseBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(opinionBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    // Update is called once per frame
    void Update () {
	
	}

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if(go == backBtn.gameObject)
        {
            SetBack();
        }

        if(go == opinionBtn.gameObject)
        {
            SetOpinion();
        }

        if(go == praiseBtn.gameObject)
        {
            SetPraise();
        }
    }

    void OnEnable()
    {
        Singleton<UIManager>.mInstance.PanelAction.Add(SetBack);
    }

    void OnDisable()
    {
        // Pairs with OnEnable, so SetBack leaves PanelAction whenever the page is hidden,
        // including when SetBack itself hides it.
        if (Singleton<UIManager>.mInstance.PanelAction.Count > 0)
        {
            Singleton<UIManager>.mInstance.PanelAction.Remove(SetBack);
        }
    }

    public void SetBack()
    {
        gameObject.SetActive(false);
        GMGSDK.SendPageLog(false, "Praise", "ChoiceLevelPanel", "next");
    }

    public void SetPraise()
    {
        GMGSDK.jumpToGP();
    }

    public void SetOpinion()
    {
        GMGSDK.showComplaintDialog();
    }
}
