/*
 * A paid bundle panel. Start routes both buttons to one click handler, and OnEnable and OnDisable
 * add and remove SetBack in the UI manager's PanelAction list so the escape key can close the
 * panel. When a purchase succeeds, three guns listed in gunsBagId are marked owned and 3000
 * diamonds are added. The flag and diamonds are saved, and then this panel is replaced by the
 * award page in both the UI manager and the uiPanels list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GunsBagPanel : MonoBehaviour
{

    public UnityEngine.UI.Button ExitBtn;
    public UnityEngine.UI.Button buyBtn;
    private static System.Action<bool> fd;
    void Start()
    {
        EventTriggerListener.Get(ExitBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(buyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);

    }
    private void OnEnable()
    {
        // While the panel is shown, SetBack is registered so the escape handler, which invokes the
        // last PanelAction entry, can close it.
        Singleton<UIManager>.mInstance.PanelAction.Add(SetBack);
    }
    private void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count > 0)
        {
            // Unhooks SetBack so a hidden panel no longer answers the escape key.
            Singleton<UIManager>.mInstance.PanelAction.Remove(SetBack);
        }
    }
    private void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == ExitBtn.gameObject)
        {
            SetBack();
        }
        if (go == buyBtn.gameObject)
        {
            // The payment callback gets the result. isPaying is cleared whether the payment
            // succeeded or failed, but rewards are granted only when payResult is true.
            Payment.Instance.StartBuyItem(ItemIdEnum.GunsBag, ItemIdEnum.GunsBag, 17, delegate (bool payResult)
            {
                DataManager.Instance.isPaying = false;
                if (payResult)
                {
                    // Uses fixed indexes 0 to 2, so gunsBagId must hold at least three gun ids.
                    // Ownership, diamonds and the bought flag are all set before the single
                    // SetSaveData call.
                    DataManager.Instance._savePlayers.haveGuns[DataManager.Instance.gunsBagId[0]].isHave = true;
                    DataManager.Instance._savePlayers.haveGuns[DataManager.Instance.gunsBagId[1]].isHave = true;
                    DataManager.Instance._savePlayers.haveGuns[DataManager.Instance.gunsBagId[2]].isHave = true;
                    DataManager.Instance.diamondNum += 3000;
                    DataManager.Instance.isBuyGunsBag = true;
                    DataManager.Instance.SetSaveData();
                    DataManager.Instance.awardtype = AwardType.GunsBag;
                    // Closing the panel and removing GunsBag from uiPanels before adding
                    // AwardPagePanel keeps the list in step with what is on screen.
                    Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GunsBag);
                    DataManager.Instance.uiPanels.Remove(EnumUIType.GunsBag);
                    Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                    DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
                }
            });
        }
    }

    //返回键
    public void SetBack()
    {
        // Plays button clip 2, then closes the panel and drops it from uiPanels, leaving whatever
        // was opened before it.
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GunsBag);
        DataManager.Instance.uiPanels.Remove(EnumUIType.GunsBag);

    }

}
