/*
 * Each frame, sets the sibling Image's sprite from levelSprites by state: 0 for unlocked and not
 * passed, 2 for unlocked and passed, 1 for locked. The array needs at least three sprites. The
 * remaining fields are only stored here.
 */
using UnityEngine;

/// <summary>
/// 每个关卡之间的衔接信息
/// </summary>
public class LevelInfo : MonoBehaviour
{
    public bool isUnclock; //是否已经解锁
    public bool isPassLevel; //是否通关
    public int part;//第几层了
    public Sprite[] levelSprites;//衔接图片
    public string levelInfo;//通关关键文字
    public Sprite gunSprite; //应用到的武器图片
    public Sprite gunNameSprite; //武器名字消息
    public GameObject line;
    public int gunLv2;
    public int gunLv1;
    void Update()
    {
        // isPassLevel only matters when the level is unlocked, so a locked level shows sprite 1
        // even if it is marked passed.
        if (isUnclock == true)
        {
            if (isPassLevel == true)
            {
                GetComponent<UnityEngine.UI.Image>().sprite = levelSprites[2];
            }
            else
            {
                GetComponent<UnityEngine.UI.Image>().sprite = levelSprites[0];
            }

        }
        else
        {
            GetComponent<UnityEngine.UI.Image>().sprite = levelSprites[1];
        }
    }

}
