/*
 * Animates the player's level label and experience bar. Start fixes the fill speed and loads the
 * saved shown experience (lastEp), the current experience (curEp) and the current level's
 * requirement from the role config. Each frame, while isShowExpup is set and the level is below
 * maxLevel, SetExp moves lastEp toward curEp and resizes a bar that is 160 pixels wide when full.
 * When the bar fills, the requirement is subtracted, the level rises, and the upgrade panel is
 * opened or refreshed. At max level the bar is drawn full and the number text is hidden.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HPAndEPShow : MonoBehaviour
{
    public Text RoleLevel;
    public Image HP;
    public Image EP;
    public Text EPText;
    public Text HPText;

    public float hp;
    float curhp;

    public float ep;
    float curep;

    //上一次的值
    public float lastEp;

    public float addSpeed;
    bool isShowExp;
    public float targetExp; 
    public float targetHp;
    // Use this for initialization
    void Start()
    {
        // Experience shown per second. For example, a requirement of 500 fills in 1.25 s.
        addSpeed = 400;
        SetExpInit();
    }
    public void SetExpInit()
    {
      lastEp = DataManager.Instance._savePlayers.lastEp;
      curep = DataManager.Instance._savePlayers.curEp;
      // The config is indexed first by current player, then by level. The entry for the current
      // level gives the experience needed to finish it.
      ep = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].ep;
    }
    // Update is called once per frame
    void Update()
    {
        if (DataManager.Instance._savePlayers.level < DataManager.Instance.maxLevel)
        {
            if (DataManager.Instance.isShowExpup)
            {
                SetExp();
                SetHpAndEp();
            }
        }
        else
        {
            // 160 is the full bar width used throughout, and 5 is its height.
            EP.rectTransform.sizeDelta = new Vector2(160, 5);
            RoleLevel.text = "Lv." + DataManager.Instance._savePlayers.level;
            EPText.gameObject.SetActive(false);
        }
    }

    public void SetHpAndEp()
    {
        RoleLevel.text = "Lv." +DataManager.Instance._savePlayers.level;
        // Shows the saved lastEp rather than the field. SetExp copies the field into the save on
        // each fill step, so the two match while animating.
        EPText.text = (int)DataManager.Instance._savePlayers.lastEp + "/" + (int)ep;
    }
    public void SetExp()
    {
        if (lastEp < DataManager.Instance._savePlayers.curEp)
        {
            // The step is frame-based. At 60 fps and speed 400, lastEp grows by about 6.7 per
            // frame.
            lastEp += Time.deltaTime * addSpeed;
            targetExp = (lastEp / ep) * 160;
            // When the bar is full, the overflow carries over: curEp 700 with ep 500 leaves curEp
            // 200, and lastEp restarts at 0. The level is capped at maxLevel.
            if (targetExp >= 160)
            {
                lastEp = 0;
                // Computed from the old requirement before ep is reloaded at the new level, so the
                // order of these lines matters.
                curep = DataManager.Instance._savePlayers.curEp - ep;
                DataManager.Instance._savePlayers.curEp = curep;
                DataManager.Instance._savePlayers.level++;
                if (DataManager.Instance._savePlayers.level > DataManager.Instance.maxLevel)
                {
                    DataManager.Instance._savePlayers.level = DataManager.Instance.maxLevel;
                }
                // Reloaded after the level clamp, so the config lookup never uses a level above
                // maxLevel.
                ep = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].ep;
                ShowLevelUpPanel();
                DataManager.Instance.isLevelUp = true;
            }
            // Progress is saved and reloaded on every filling frame, so it survives leaving
            // mid-animation.
            DataManager.Instance._savePlayers.lastEp = lastEp;
            targetExp = (lastEp / ep) * 160;
            DataManager.Instance.SetSaveData();
            DataManager.Instance.SetLoadData();
            EP.rectTransform.sizeDelta = new Vector2(targetExp, 5);
        }
        else
        {
            // When already caught up, the bar only reflects the ratio. For example, lastEp 250
            // with ep 500 gives 80 pixels.
            EP.rectTransform.sizeDelta = new Vector2((lastEp / ep) * 160, 5);
        }

        //升级到最后一级的时候
        if (DataManager.Instance._savePlayers.level >= DataManager.Instance.maxLevel &&targetExp>=160)
        {
            EP.rectTransform.sizeDelta = new Vector2(160, 5);
        }
        //限制经验值的上限
        if (DataManager.Instance._savePlayers.lastEp >= DataManager.Instance._savePlayers.curEp)
        {
            // The last frame's step can overshoot curEp, so the saved copy is pulled back. For
            // example, curEp 300 and lastEp 305 saves 300.
            DataManager.Instance._savePlayers.lastEp = DataManager.Instance._savePlayers.curEp;
        }
     
    }
    public void ShowLevelUpPanel()
    {
        // If UpdratePanel is already listed in uiPanels, only its unlock reward display is
        // refreshed; otherwise the panel is opened.
        if (DataManager.Instance.uiPanels.Contains(EnumUIType.UpdratePanel))
        {
            UpgradePanel.instace.ShowRoleLevelUnlockAwrd();
        }
        else
        {
            Singleton<UIManager>.mInstance.OpenUI(EnumUIType.UpdratePanel);
        }
    }
}
