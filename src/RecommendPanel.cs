/*
 * Discount offer for one gun; the caller fills in the gun's sprite, name, price, star count and
 * currency before enabling it. Enabling plays an opening animation (grow, slide, then wings), and
 * only its end allows Buy or Back; Back plays the reverse and deactivates the panel. Buying takes
 * gold or diamonds from DataManager, marks the gun owned, then saves and reloads, or opens the
 * shop when funds fall short. The countdown text is copied every frame from ChoiceLevelPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class RecommendPanel : MonoBehaviour
{
    public Button backBtn;
    public Button buyBtn;
    public GameObject recommendBg;
    public Transform WingLetf;
    public Transform WingRight;
    /// <summary>
    /// Stays false until the opening wing tween completes, and is cleared again on each enable and
    /// when Back starts closing. Buy and Back are ignored while it is false.
    /// </summary>
    private bool isClick;
    [System.NonSerialized]
    public int starNum;
    [System.NonSerialized]
    public Sprite gunSp;
    [System.NonSerialized]
    public string gunName;
    [System.NonSerialized]
    public int gunPrice;
    public int gunID;
    public Image gunImage;
    public Image diamondImg;
    public Image goldImg;

    public Image olddiamondImg;
    public Image oldgoldImg;

    public Text gunNameText;
    public Text gunPriceText;
    public Text gunOldPriceText;
    public Text discountTime;
    public Image[] star;
    public Sprite[] starSp;

    System.Random rand = new System.Random();
    // Use this for initialization
    public bool isGold;
    /// <summary>
    /// Set to true by a completed purchase; only Start sets it back to false.
    /// </summary>
    public bool isSuccesdBuy;
    void Start()
    {
            
        isSuccesdBuy = false;
        EventTriggerListener.Get(backBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);
        EventTriggerListener.Get(buyBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, OnButtonClick);   
    }

    void Update()
    {
        // Needs ChoiceLevelPanel.instance to exist while this panel is active.
        discountTime.text =  ChoiceLevelPanel.instance.discountTimeStr.text;
    }

    void OnButtonClick(GameObject go, object _args, params object[] _params)
    {
        if (go == backBtn.gameObject)
        {
            SetBack();
        }

        if (go == buyBtn.gameObject)
        {
            SetBuyGun();
        }
    }

    private void SetBuyGun()
    {
        if (isClick == true)
        {
            SetBuy();
            // Closes the offer after any purchase attempt, including one that opened the shop.
            SetBack();
        }
    }

    public void SetBuy()        //购买枪械
    {
        if (isGold == false)
        {
            // Buys only if the balance stays at or above zero; for example, 120 diamonds against a
            // price of 100 leaves 20.
            if (DataManager.Instance.diamondNum - gunPrice >= 0)
            {
                DataManager.Instance.diamondNum -= gunPrice;
                for (int i = 0; i < DataManager.Instance._savePlayers.haveGuns.Length; i++)
                {
                    // Marks every owned-guns entry with a matching gunId as owned, not just the
                    // first one.
                    if (DataManager.Instance._savePlayers.haveGuns[i].gunId == gunID)
                    {
                        DataManager.Instance._savePlayers.haveGuns[i].isHave = true;
                    }
                }
                isSuccesdBuy = true;
                DataManager.Instance.awardtype = AwardType.GetGun;
                // Diamond purchases also open the award page showing the discounted gun's texture;
                // gold purchases do not.
                DataManager.Instance.gunsp = DataManager.Instance.reconmendGun[DataManager.Instance.disCountGunIndex].gunTextureId;
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.AwardPagePanel);
                DataManager.Instance.uiPanels.Add(EnumUIType.AwardPagePanel);
            }
            else
            {
                Debug.Log("钻石不足");
                ShowMoneyLack();
            }
        }

        if (isGold == true)
        {
            if (DataManager.Instance.goldNum - gunPrice >= 0)
            {
                DataManager.Instance.goldNum -= gunPrice;
                for (int i = 0; i < DataManager.Instance._savePlayers.haveGuns.Length; i++)
                {
                    if (DataManager.Instance._savePlayers.haveGuns[i].gunId == gunID)
                    {
                        DataManager.Instance._savePlayers.haveGuns[i].isHave = true;
                    }
                }
                isSuccesdBuy = true;
            }
            else
            {
                Debug.Log("金币不足");
                ShowMoneyLack();
            }
        }
        // Saves and reloads after every attempt, whether or not anything was bought.
        DataManager.Instance.SetSaveData();
        DataManager.Instance.SetLoadData();
    }

    public void ShowMoneyLack()
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GoldAndDiamondShopPanel);
        DataManager.Instance.uiPanels.Add(EnumUIType.GoldAndDiamondShopPanel);
        GMGSDK.SendPageLog(false, "RecommendPanel", "GoldAndDiamondShopPanel", "next");
    }

    public void SetUse()        //使用
    {
        // Makes gunID the selected gun in the saved player data and saves it.
        DataManager.Instance._savePlayers.selectGunIs = gunID;
        DataManager.Instance.SetSaveData();
    }

    void OnEnable()
    {
        isClick = false;
        ShowReconmend();
        // Registers SetBack in UIManager.PanelAction for as long as the panel is enabled;
        // OnDisable removes it.
        Singleton<UIManager>.mInstance.PanelAction.Add(SetBack);
    }

    void ShowReconmend()
    {
        gunImage.sprite = gunSp;
        gunNameText.text = gunName;
        if (isGold == true)
        {
            diamondImg.gameObject.SetActive(false);
            olddiamondImg.gameObject.SetActive(false);
            goldImg.gameObject.SetActive(true);
            oldgoldImg.gameObject.SetActive(true);
        }
        else
        {
            diamondImg.gameObject.SetActive(true);
            olddiamondImg.gameObject.SetActive(true);
            goldImg.gameObject.SetActive(false);
            oldgoldImg.gameObject.SetActive(false);
        }
        gunPriceText.text = gunPrice.ToString();
        // The old price is shown as twice the current one; for example, a price of 150 shows 300.
        gunOldPriceText.text = (gunPrice * 2) + "";
        for (int i = 0; i < star.Length; i++)
        {
            // The first starNum slots are shown, and four or more stars use the second sprite. For
            // example, starNum 4 with 5 slots shows four second-sprite stars and hides the last
            // slot.
            if (i < starNum)
            {
                if (starNum < 4)
                {
                    star[i].sprite = starSp[0];
                    star[i].gameObject.SetActive(true);
                }
                else
                {
                    star[i].sprite = starSp[1];
                    star[i].gameObject.SetActive(true);
                }
            }
            else
            {
                star[i].gameObject.SetActive(false);
            }
        }

        recommendBg.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
        // Scale and slide run together for 0.3 s, and the wings open only after the slide
        // completes.
        recommendBg.transform.DOLocalMove(new Vector3(0, -50, 0), 0.3f).OnComplete(() => {
            ShowWing();
        });
    }

    void ShowWing()
    {
        WingLetf.transform.DOLocalRotate(new Vector3(0, 0, 0),0.08f);
        WingRight.transform.DOLocalRotate(new Vector3(0, 180, 0),0.08f).OnComplete(() => {
            isClick = true; });
    }

    void OnDisable()
    {
        if (Singleton<UIManager>.mInstance.PanelAction.Count > 0)
        {
            Singleton<UIManager>.mInstance.PanelAction.Remove(SetBack);
        }
    }

    public void SetBack()
    {
        // Does nothing until the opening animation finishes. The close reverses it: the wings fold
        // over 0.2 s, then the card shrinks toward (340, -115) over 0.3 s before the object is
        // deactivated.
        if (isClick == true)
        {
            isClick = false;
            SoundManager.self.SetPlayUIBtnSound(SoundManager.self.uiBtnAudioClip[2]);
            WingLetf.transform.DOLocalRotate(new Vector3(0, 0, -98f), 0.2f);
            WingRight.transform.DOLocalRotate(new Vector3(0, 180, -98f), 0.2f).OnComplete(() =>
            {
                recommendBg.transform.DOScale(new Vector3(0, 0, 0), 0.3f);
                recommendBg.transform.DOLocalMove(new Vector3(340, -115, 0), 0.3f).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                });
            });
        }
    }
}
