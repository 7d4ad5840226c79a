/*
 * Pulls one target UI object at a time into this tutorial panel, then puts it back. SetStartTeach
 * (or ShowTip, which also hides the bird) picks the TeachStage whose teachEnum matches the step
 * and stores the step in it. SetShowCurTeach then reparents and raises the target, places the hand
 * and the explanation, and may pause the game. SetEndTeach reverses this through SetHideTeach and
 * closes the panel. curTeachStage is the state the two sides share, so an end only does anything
 * after a start that found its stage.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelTutorial :MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other code can reach the panel only after it has awoken once.
    /// </summary>
    public static PanelTutorial self;
    public RectTransform bgRTF;
    public RectTransform handParentRTF;
    public Text explainText;
    public Transform explainTF;
    public GameObject birdObj;
    private Transform thisTF;
    public Transform upfinger;
    public Transform downfinger;
    [NonSerialized]
    public bool isTeaching;
    public Vector3[] explainPos = new Vector3[3];
    private TeachStage curTeachStage;
    public TeachStage[] teachStages;
    /// <summary>
    /// This is the panel Canvas order, read once in Awake. Target renderers are raised to this
    /// value + 1 so they draw above the panel.
    /// </summary>
    private int sortingOrder;

    void Awake()
    {
        self = this;
        thisTF = transform;
        sortingOrder = GetComponent<Canvas>().sortingOrder;
    }

    void OnEnable()
    {
        // Keeps the hand hidden each time the panel opens, until SetShowCurTeach places it and
        // turns it on.
        handParentRTF.gameObject.SetActive(false);
    }
    
    void Ondisable()
    {
    }
  public  void FigerMove()
    {
        // Loops forever, swinging 100 units right of the hand's current local position and back.
        // SetUpdate(true) keeps the loop moving while Time.timeScale is zero.
        handParentRTF.transform.DOLocalMove(new Vector3(handParentRTF.localPosition.x+100, handParentRTF.localPosition.y, handParentRTF.localPosition.z), 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
    }
    public void FigerClick()
    {
        handParentRTF.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
    }
    /// <summary>
    /// 开始教程
    /// </summary>
    public void SetStartTeach(TeachStep teachMove)
    {
        // Clears first, so if the lookup fails, curTeachStage stays null and a later SetEndTeach
        // returns at once.
        curTeachStage = null;
        for (int i = 0; i < teachStages.Length; i++)
        {
            if (teachStages[i].teachEnum == teachMove.teachEnum)
            {
                curTeachStage= teachStages[i];
                break;
            }
        }
        if (curTeachStage == null)
        {
            Debug.Log("not found teachStage,teachEnum is " + teachMove.teachEnum);
            return;
        }
        isTeaching = true;

        // _teachStep is NonSerialized, so the step passed in lives only at runtime and is what
        // SetHideTeach later reads to restore the target.
        curTeachStage._teachStep = teachMove;
        if (curTeachStage.isRoteFiger)
        {
            // Resets the hand's rotation only for stages flagged isRoteFiger.
            handParentRTF.transform.localRotation =Quaternion.identity;
        }
        SetShowCurTeach(teachMove);
    }
    public void  ShowTip(TeachStep teachMove)
    {
        birdObj.SetActive(false);
    SetStartTeach(teachMove);
    }
    /// <summary>
    /// 教程结束
    /// </summary>
    public void SetEndTeach()
    {
        // Guards against ending when no stage started or the lookup failed.
        if (curTeachStage == null)
        {
            return;
        }
            SetHideTeach();
        birdObj.SetActive(true);
        isTeaching = false;
        curTeachStage = null;
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelTutorial);
    }
    private void SetHideTeach()
    {
        // Reverses SetShowCurTeach: reparents the target, puts back the sorting order recorded
        // there, and sets scale to one whatever it was before.
        curTeachStage._teachStep.TeachTF.SetParent(curTeachStage._teachStep.OriginalParentTF);
        if (curTeachStage._teachStep.setSortingOrder)
        {
            SetSortingOrder(curTeachStage._teachStep.TeachTF, curTeachStage._teachStep.oriSortingOrder);
        }
        curTeachStage._teachStep.TeachTF.localScale = Vector3.one;
        // Puts the target just after OriginalTopTF, or first among its siblings when there is
        // none.
        if (curTeachStage._teachStep.OriginalTopTF == null)
        {
            curTeachStage._teachStep.TeachTF.SetSiblingIndex(0);
        }
        else
        {
            curTeachStage._teachStep.TeachTF.SetSiblingIndex(curTeachStage._teachStep.OriginalTopTF.GetSiblingIndex() + 1);
        }
        // Unpauses only stages that paused on show, so the pause and unpause stay paired.
        if (curTeachStage.isPause)
        {
            TimeScale.SetPause(false);
        }
    }

    private void SetShowCurTeach(TeachStep teachMove)
    {
        curTeachStage._teachStep.TeachTF.SetParent(thisTF);
        if (curTeachStage._teachStep.setSortingOrder)
        {
            // Saves the first renderer's order before overwriting it, so SetHideTeach can write it
            // back.
            curTeachStage._teachStep.oriSortingOrder = GetSortingOrder(curTeachStage._teachStep.TeachTF);//记录新手引导物体层级用于还原
            SetSortingOrder(curTeachStage._teachStep.TeachTF, sortingOrder + 1);
        }
        Vector3 pos = Vector3.zero;
        // The hand goes either to the stage's fixed pos or to the target's world position. That
        // value becomes the hand's local position, and its z is replaced by the hand's current
        // world z.
        if (curTeachStage.isNeedSetPos)
        {
            pos = curTeachStage.pos;
        }
        else
        {
            pos = curTeachStage._teachStep.TeachTF.position;
        }
        pos.z = handParentRTF.position.z;
        handParentRTF.localPosition = pos;
        handParentRTF.gameObject.SetActive(true);
        // Index bg+1 puts the target right above the dim background, so it shows through while the
        // rest of the panel stays on top.
        curTeachStage._teachStep.TeachTF.SetSiblingIndex(bgRTF.GetSiblingIndex() + 1);
        if (!curTeachStage.isHideexplainTF)
        {
            explainTF.gameObject.SetActive(true);
            explainText.text = curTeachStage.explainString;
            // The enum index selects the slot: Top 0, Middle 1, Bottom 2, matching the three
            // explainPos entries.
            explainTF.localPosition = explainPos[(int)curTeachStage._explainEnum];
        }
        else
        {
            explainTF.gameObject.SetActive(false);
        }
        if (curTeachStage.isPause)
        {
            TimeScale.SetPause(true);
        }
        if (curTeachStage.isBgTransparent)
        {
            // Keeps the background colour but sets alpha to zero.
            Color cor = bgRTF.GetComponent<Image>().color;
            cor.a = 0;
            bgRTF.GetComponent<Image>().color = cor;
        }
    }
    private void SetSortingOrder(Transform targetTF, int sortingOrder)
    {
        // Includes inactive children, so renderers that become active later still get the order.
        Renderer[] rds = targetTF.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < rds.Length; i++)
        {
            rds[i].sortingOrder = sortingOrder;
        }
    }
    private int GetSortingOrder(Transform targetTF)
    {
        Renderer[] rds = targetTF.GetComponentsInChildren<Renderer>(true);
        // With no renderers it logs and returns -1. Writing -1 back later is harmless, because
        // SetSortingOrder then finds nothing to set.
        if (rds.Length <= 0)
        {
            Debug.LogError("引导教程不需要设置sortingorder,你设置了也没用");
            return -1;
        }
        return rds[0].sortingOrder;
    }
    /// <summary>
    /// Inspector settings for one tutorial stage, matched by teachEnum. Only _teachStep is filled
    /// in at runtime.
    /// </summary>
    [Serializable]
    public class TeachStage
    {
        public TeachEnum teachEnum;
        [NonSerialized]
        public TeachStep _teachStep;
        public string explainString;
        public ExplainEnum _explainEnum;
        public bool isPause;
        public bool isHideexplainTF;
        public bool isNeedSetPos;
        [VisibilityWithBool("isNeedSetPos", true)]
        public Vector3 pos;
        public AudioClip audioClip;
        public bool isBgTransparent;
        public bool isRoteFiger;
    }
    public enum ExplainEnum
    {
        Top,
        Middle,
        Bottom,
    }
    public enum HandEnum
    {
        Click, Drag
    }
}
