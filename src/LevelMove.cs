/*
 * Data for one level button. On Start, isUnClock is set by comparing levelID with the saved unlock
 * progress.
 */
using UnityEngine;

public class LevelMove : MonoBehaviour
{
    public int levelID;
    public int pageID;//Page数
    public int levelIndex;
    public string levelMessage;
    public string levelDifficute;
    //奖励钱的数量
    public int goldCount;
    //钻石的数量
    public int diamondCount;
    //经验的数量
    public int expCount;
    //是否解锁
    public bool isUnClock;
    //是否通关
    public bool isPass;  
    //对应提示购买武器
    public Sprite recomendGun;
    //对应武器的提示
    public int gunNeedLv;

  
    // Use this for initialization
    void Start()
    {
        SetLevelShow();
    }

    //设置关卡显示
    public void SetLevelShow()
    {
        //按关卡解锁
        if (levelID <= DataManager.Instance.saveUnclockChapterI)
        {
            // For example, with saveUnclockChapterI 4, levels with levelID 4 or lower are unlocked
            // and level 5 is locked.
            isUnClock = true;
        }
        else
        {
            isUnClock = false;
        }
    }
    
}
