/*
 * Shows guide text with a typewriter effect and resets the guide panel. SetTalk stores the text,
 * Showtalk starts typing it, and Start publishes the static Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GuidePanel : MonoBehaviour {
    
    public static GuidePanel Instance = null;

    public Transform figer;

    public Text talkMes;

    private string curtalks;

    public GameObject DragObj;//新手引导滑动

    string texts;

    // Use this for initialization
    void Start () {
        Instance = this;
    }
    //设置GuidePanelInit.
    public void SetTalk(string curtalks)
    {
        this.curtalks = curtalks;
    }
    //当前UI显示 Action.
    public void Showtalk()
    {
        if (curtalks == null)
        {
            return;
        }
        StartCoroutine(WaitForTime(curtalks));
    }

    /// <summary>
    /// Adds one character per 0.05 s of real time, so typing continues while timeScale pauses the
    /// game; a 20-character line takes about one second.
    /// </summary>
    IEnumerator WaitForTime(string str)
    {
        texts = "";
        foreach (char letter in str.ToCharArray())
        {
            texts += letter;
            talkMes.text = texts;
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + 0.05f)
            {
                yield return null;
            }
        }
    }
    //设置GuidePanelInit.
    public void SetGuidePanelInit()
    {
        // Unpauses the game, re-parents the finger to this panel at (-60, 0, 0) and hides the
        // panel.
        TimeScale.SetPause(false);
        figer.SetParent(this.transform);
        figer.localPosition = new Vector3(-60, 0, 0);
        this.gameObject.SetActive(false);
    }
    //设置滑动ui显示.
    public void SetDrag()
    {
        DragObj.SetActive(false);
        // Instance is set in Start, so before Start runs this only hides the drag hint.
        if (Instance != null)
        {
            SetGuidePanelInit();
        }
    }
}
