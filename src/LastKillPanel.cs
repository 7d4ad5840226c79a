/*
 * A kill counter. When enabled it resets and slides left by leftMoveValue. Each SetShowSkillNum
 * call counts a kill and pops and fades the digit images. After lastTime seconds without a kill it
 * slides back and hides. resetKillPanel marks a panel that has started leaving, so the next kill
 * restarts the count and the slide-in.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LastKillPanel : MonoBehaviour
{
    public bool resetKillPanel;
    Vector3 originPos;
    public int skillNum;
    public Image[] skillNumImgs;
    float lastTimer;
    public float moveTime = 0.5f;
    public float endScaleValue = 3;
    public float doScaleTime = 0.5f;
    public float leftMoveValue = 250;
    public float endFadeValue = 0.5f;
    public float lastTime = 10;
    void Awake()
    {
        // Recorded in Awake so it is available before the first OnEnable.
        originPos = transform.localPosition;
    }
    void OnEnable()
    {
        // Each showing starts from a zero count and timer, at the original spot.
        lastTimer = 0;
        resetKillPanel = false;
        skillNum = 0;
        transform.localPosition = originPos;
        transform.DOLocalMoveX(originPos.x - leftMoveValue, moveTime, false).SetEase(Ease.OutQuad);
    }
    // Update is called once per frame
    void Update()
    {
        // Seconds since the last kill. SetShowSkillNum resets this to 0.
        lastTimer+= Time.deltaTime;
        if (lastTimer >= lastTime)
        {
            SetDisappearKillPanel();
        }
    }
    void SetInitAction()
    {
        skillNum = 0;
        transform.DOLocalMoveX(originPos.x - leftMoveValue, moveTime, false).SetEase(Ease.OutQuad);
    }
    public void SetShowSkillNum()
    {
        lastTimer = 0;
        // If the panel was leaving, its return tween is killed without completing, so the hide
        // callback never runs, and the count restarts with a fresh slide-in.
        if (resetKillPanel)
        {
            transform.DOKill();
            resetKillPanel = false;
            SetInitAction();
        }

        for (int i = 0; i < skillNumImgs.Length; i++)
        {
            // Stops the digits' running scale tweens so the new pop starts from their current
            // size.
            skillNumImgs[i].transform.DOKill();
        }
        skillNum++;

        //显示最大值
        if(skillNum>999)
        {
            skillNum = 999;
        }
        SetJudgeSkillNum();

        // Only the last digit image (index 2) pops: it scales to endScaleValue and back to 1, each
        // step taking doScaleTime.
        skillNumImgs[2].transform.DOScale(endScaleValue, doScaleTime).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            skillNumImgs[2].transform.DOScale(1, doScaleTime).SetEase(Ease.OutQuad);

        });
        for (int i = 0; i < skillNumImgs.Length; i++)
        {
            // The loop variable i is shared across iterations, so each closure needs its own copy
            // of the image to fade back.
            Image temp = skillNumImgs[i];
            if (skillNumImgs[i].gameObject.activeSelf == true)
            {
                temp.DOFade(endFadeValue, doScaleTime).OnComplete(() =>
                {
                    temp.DOFade(1, doScaleTime);

                });
            }

        }

    }
    //判断显示几个图标
    void SetJudgeSkillNum()
    {
        // Expects three images for hundreds, tens and ones. For example, 7 shows only image 2, 57
        // shows images 1 and 2, and 105 shows all three because the hundreds digit is non-zero.
        int hundreds = skillNum / 100;
        if (hundreds == 0)
        {
            skillNumImgs[0].gameObject.SetActive(false);
        }
        else
        {
            skillNumImgs[0].gameObject.SetActive(true);
        }
        int tens = (skillNum % 100) / 10;
        if (tens == 0 && hundreds == 0)
        {
            skillNumImgs[1].gameObject.SetActive(false);
        }
        else
        {
            skillNumImgs[1].gameObject.SetActive(true);
        }
        skillNumImgs[2].gameObject.SetActive(true);
    }
    public void SetDisappearKillPanel()
    {
        // Marks the panel as leaving so a kill during the slide-out restarts it instead of
        // continuing the count.
        resetKillPanel = true;
        transform.DOLocalMoveX(originPos.x, moveTime, false).OnComplete(() =>
        {
            // Hides the panel once it is back at the original spot. The next OnEnable starts it
            // over.
            gameObject.SetActive(false);
        });
    }
}
