/*
 * Shows a carousel of skins for the selected gun and lets the player buy or apply one. Each skin's
 * starting local position is cached in gunPoss. The left and right buttons rotate that array one
 * step and tween every skin to its new slot, enlarging the skin moving out of a fixed corner slot
 * and shrinking the rest. Update runs a 0.5 s cooldown that gates the arrow clicks. Ownership
 * flags load from and save to PlayerPrefs keys built from the material and skin indices, and
 * purchases spend gold or diamonds held in DataManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GunSkinPanel : MonoBehaviour {

    public Button backBtn;
    public Button useBtn;
    public Button buyBtn;
    public Button leftBtn;
    public Button rightBtn;

    /// <summary>
    /// One gun's skin set: gun is the root object shown for it and guns lists the skins in carousel
    /// order. gunID is compared with the gunid field.
    /// </summary>
    [System.Serializable]
    public class GunMaterial
    {
        public int gunID;
        public GameObject gun;
        public GameObject[] gunmates;
        public Guns[] guns;
    }

    /// <summary>
    /// A single skin. Because Guns is a class, a local variable taken from the array refers to the
    /// same element, so changes to isHave persist.
    /// </summary>
    [System.Serializable]
    public class Guns
    {
        public GameObject guns;
        public int gunMate;
        public bool isHave;
        public int goldBuy;
        public int DiamondBuy;
    }

    public GunMaterial[] gunmaterials;
    public Vector3[] gunPoss;

    public Text payNum;
    public Image payImg;
    public Sprite[] paySp;

    /// <summary>
    /// gunid selects the gun entry and starts at 0. gunIndex is the skin in focus, and SetUse and
    /// SetBuySkin act on it.
    /// </summary>
    int gunid = 0;
    int gunmateIndex = 0;
    int gunIndex = 0;

    void Start()
    {
        // isClick starts true so the first arrow click is accepted even before Update has run.
        isClick = true;
        LoadSkinData();
        SetSkinIsUse();
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(useBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(leftBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(rightBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(buyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
    }

    void Update()
    {
        WaitForTimeDOClick();
    }

    void OnEnable()
    {
        ShowGun();
        UIManager.mInstance.PanelAction.Add(SetBack);
        DataManager.Instance.ADPos = -20;
    }

    void OnDisable()
    {
        if (UIManager.mInstance.PanelAction.Count > 0)
        {
            UIManager.mInstance.PanelAction.Remove(SetBack);
        }
    }

    /// <summary>
    /// 显示界面else.
    /// </summary>
    public void ShowGun()
    {
        gunmateIndex = 0;

        // gunPoss is resized to this gun's skin count and filled from the skins' current positions
        // by InitGunPoss.
        gunPoss = new Vector3[gunmaterials[gunid].guns.Length];

        // Starts an endless yoyo tween on the first skin, rotating it to y = 30° over 3 s and
        // back.
        gunmaterials[gunid].guns[0].guns.transform.DOLocalRotate(new Vector3(0, 30, 0), 3f).SetLoops(-1, LoopType.Yoyo);

        for (int i = 0; i < gunmaterials.Length; i++)
        {
            // Activates each entry whose gunID equals gunid; other entries keep their current
            // active state.
            if(gunmaterials[i].gunID==gunid)
            {
                gunmaterials[i].gun.SetActive(true);
            }
        }
        InitGunPoss();
    }

    public void InitGunPoss()
    {
        for (int i = 0; i < gunmaterials.Length; i++)
        {
            if (gunmaterials[i].gunID == gunid)
            {
                for (int j = 0; j < gunmaterials[gunid].guns.Length; j++)
                {
                    gunPoss[j] = gunmaterials[gunid].guns[j].guns.transform.localPosition;
                }
            }
        }
    }

    public void SetGunPos()
    {
        Vector3 firstPos = gunPoss[0];
        // Shifts slots left by one: slots A, B, C become B, C, A, so skin i moves to where skin
        // i+1 stood.
        for (int j = 0; j < gunPoss.Length - 1; j++)
        {
            gunPoss[j] = gunPoss[j + 1];
        }
        gunPoss[gunPoss.Length - 1] = firstPos;
    }

    public void SetRight()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        if (gunPoss.Length > 1)
        {
            SetGunPos();
            for (int i = 0; i < gunPoss.Length; i++)
            {
                // The test reads each skin's position before this call's move tween, so it picks
                // the skin now in the slot with negative x, y and z. That skin becomes gunIndex
                // and sets the use and buy buttons. The 0.5 s click cooldown outlasts the 0.25 s
                // move, so positions have settled before the next test.
                if (gunmaterials[gunid].guns[i].guns.transform.localPosition.z < 0
                    && gunmaterials[gunid].guns[i].guns.transform.localPosition.x < 0
                    && gunmaterials[gunid].guns[i].guns.transform.localPosition.y < 0)
                {
                    gunmaterials[gunid].guns[i].guns.transform.DOScale(Vector3.one, 0.25f);
                    gunmaterials[gunid].guns[i].guns.transform.DOLocalRotate(new Vector3(0, 30, 0), 3f).SetLoops(-1, LoopType.Yoyo);

                    gunmateIndex = gunmaterials[gunid].guns[i].gunMate;
                    gunIndex = i;
                    if (gunmaterials[gunid].guns[i].isHave)
                    {
                        useBtn.gameObject.SetActive(true);
                        buyBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        useBtn.gameObject.SetActive(false);
                        buyBtn.gameObject.SetActive(true);
                        PaySkin(i);
                    }
                }
                else
                {
                    // DOKill stops this skin's rotation and any other running tweens without
                    // completing them, then the skin shrinks to half scale.
                    gunmaterials[gunid].guns[i].guns.transform.DOKill(false);
                    gunmaterials[gunid].guns[i].guns.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.25f);
                }
                gunmaterials[gunid].guns[i].guns.transform.DOLocalMove(gunPoss[i], 0.25f);
            }
        }
    }

    public void PaySkin(int index)
    {
        // The gold price takes precedence. A skin with both prices at zero shows "Free" with the
        // gold icon. If neither price is positive but they are not both zero, the label is left
        // unchanged.
        if(gunmaterials[gunid].guns[index].goldBuy>0)
        {
            payNum.text = "" + gunmaterials[gunid].guns[index].goldBuy;
            payImg.sprite = paySp[0];
        }
        else if (gunmaterials[gunid].guns[index].DiamondBuy > 0)
        {
            payNum.text = "" + gunmaterials[gunid].guns[index].DiamondBuy;
            payImg.sprite = paySp[1];
        }
        else if (gunmaterials[gunid].guns[index].goldBuy == 0 && gunmaterials[gunid].guns[index].DiamondBuy == 0)
        {
            payNum.text = "Free";
            payImg.sprite = paySp[0];
        }
        
    }

    public void SetLeft()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        if (gunPoss.Length > 1)
        {
            // Mirror of SetRight: shifts slots right so A, B, C becomes C, A, B, and focuses the
            // skin currently at positive x with negative y and z.
            Vector3 firstPos = gunPoss[gunPoss.Length - 1];
            for (int j = gunPoss.Length - 1; j > 0; j--)
            {
                gunPoss[j] = gunPoss[j-1];
            }
            gunPoss[0] = firstPos;

            for (int k = 0; k < gunPoss.Length; k++)
            {
                if (gunmaterials[gunid].guns[k].guns.transform.localPosition.z < 0
                    && gunmaterials[gunid].guns[k].guns.transform.localPosition.x > 0
                    && gunmaterials[gunid].guns[k].guns.transform.localPosition.y < 0)
                {
                    gunmaterials[gunid].guns[k].guns.transform.DOScale(Vector3.one, 0.25f);

                    gunmaterials[gunid].guns[k].guns.transform.DOLocalRotate(new Vector3(0, 30, 0), 3f).SetLoops(-1, LoopType.Yoyo);

                    gunmateIndex = gunmaterials[gunid].guns[k].gunMate;
                    gunIndex = k;
                    if (gunmaterials[gunid].guns[k].isHave)
                    {
                        useBtn.gameObject.SetActive(true);
                        buyBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        useBtn.gameObject.SetActive(false);
                        buyBtn.gameObject.SetActive(true);
                        PaySkin(k);
                    }
                }
                else
                {
                    gunmaterials[gunid].guns[k].guns.transform.DOKill(false);
                    gunmaterials[gunid].guns[k].guns.transform.DOScale(new Vector3(0.5f,0.5f,0.5f), 0.25f);
                }
                gunmaterials[gunid].guns[k].guns.transform.DOLocalMove(gunPoss[k], 0.25f);
            }
        }
    }
    [HideInInspector]
    public bool isClick = false;//true可以点击 false不可以点击.
    [HideInInspector]
    public float disappearTime = 0;
    /// <summary>
    /// Counts disappearTime down by frame time. While it is positive, isClick is false, so arrow
    /// clicks within 0.5 s of the last accepted one are ignored.
    /// </summary>
    public void WaitForTimeDOClick()
    {
        if (disappearTime > 0f)
        {
            disappearTime -= Time.deltaTime;
            isClick = false;
        }
        else
        {
            disappearTime = 0f;
            isClick = true;
        }
    }

    void OnButtonClick(GameObject go, object _args, object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            SetBack();
        }
        else if (go == useBtn.gameObject)
        {
            SetUse();
        }
        else if (go == leftBtn.gameObject)
        {
            if (isClick)
            {
                disappearTime = 0.5f;
                SetLeft();
            }
        }
        else if (go == rightBtn.gameObject)
        {
            if (isClick)
            {
                disappearTime = 0.5f;
                SetRight();
            }

        }
        else if (go == buyBtn.gameObject)
        {
            SetBuySkin();
        }
    }
    public void SetBack()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
        UIManager.mInstance.CloseUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        DataManager.Instance.uiPanels.RemoveAt(DataManager.Instance.uiPanels.Count - 1);
        UIManager.mInstance.OpenUI(DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
    }
    public void SetUse()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        // An owned skin in focus saves and leaves the panel; an unowned one only logs a message.
        if (gunmaterials[gunid].guns[gunIndex].isHave)
        {
            DataManager.Instance.SetSaveData();
            SetBack();
        }
        else
        {
            Debug.Log("还没有该皮肤");
        }
    }

    public void SetBuySkin()
    {
        SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[1]);
        Guns skin = gunmaterials[gunid].guns[gunIndex];
        // A skin priced in gold can only be paid in gold, and a skin with goldBuy of 0 or less is
        // paid in diamonds, so a skin free in both costs 0 diamonds. For example, goldBuy 300 with
        // 200 gold fails and opens the shop without trying diamonds.
        if (skin.goldBuy > 0 && DataManager.Instance.goldNum - skin.goldBuy >= 0)
        {
            DataManager.Instance.goldNum -= skin.goldBuy;
        }
        else if (skin.goldBuy <= 0 && DataManager.Instance.diamondNum - skin.DiamondBuy >= 0)
        {
            DataManager.Instance.diamondNum -= skin.DiamondBuy;
        }
        else
        {
            // On a shortfall, the shop opens and is pushed onto uiPanels so its back button
            // returns here; nothing is marked as owned.
            UIManager.mInstance.OpenUI(EnumUIType.GoldAndDiamondShopPanel);
            DataManager.Instance.uiPanels.Add(EnumUIType.GoldAndDiamondShopPanel);
            return;
        }
        // skin refers to the array element, so this updates the carousel data. SetSkinIsUse then
        // writes every flag to PlayerPrefs.
        skin.isHave = true;
        SetSkinIsUse();
        DataManager.Instance.SetSaveData();
        useBtn.gameObject.SetActive(true);
        buyBtn.gameObject.SetActive(false);
    }

    public void LoadSkinData()
    {
        for (int i = 0; i < gunmaterials.Length; i++)
        {
            // The first skin of each set defaults to owned (1) when no key exists, and the other
            // skins default to unowned (0). For material 1, skin 2, the key read is
            // "gunmaterials1guns2ishave".
            gunmaterials[i].guns[0].isHave = PlayerPrefs.GetInt("gunmaterials" + i + "guns" + 0 + "ishave", 1) == 1;
            for (int j = 1; j < gunmaterials[i].guns.Length; j++)
            {
                gunmaterials[i].guns[j].isHave = PlayerPrefs.GetInt("gunmaterials" + i + "guns" + j + "ishave") == 1;
            }
        }
    }

    public void SetSkinIsUse()
    {
        for (int i = 0; i < gunmaterials.Length; i++)
        {
            // Writes every skin's flag back as 1 or 0 under the same keys that LoadSkinData reads.
            PlayerPrefs.SetInt("gunmaterials" + i + "guns" + 0 + "ishave", gunmaterials[i].guns[0].isHave ? 1 : 0);
            for (int j = 1; j < gunmaterials[i].guns.Length; j++)
            {
                PlayerPrefs.SetInt("gunmaterials" + i + "guns" + j + "ishave", gunmaterials[i].guns[j].isHave ? 1 : 0);
            }
        }
    }
}
