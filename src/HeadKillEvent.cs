/*
 * A pop-in indicator. When enabled it tweens to vet1, optionally shakes, and hides itself once
 * disappearTime runs out. GamePanel's resetTime flag restarts that countdown at one second. On
 * disable the indicator jumps back to a fixed start position, ready for the next slide-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HeadKillEvent : MonoBehaviour
{
    public Vector3 vet1;
    public float mtime;
    public float PosX;
    public bool isShack;
    public float disappearTime;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GamePanel.instance.resetTime)
        {
            GamePanel.instance.resetTime = false;
            // A new event while the indicator is shown restarts its remaining time at 1 second.
            disappearTime = 1;
        }
        CheckDisappearTime();
    }
    private void OnEnable()
    {
        transform.DOLocalMove(vet1, mtime);
        if (isShack)
        {
            StartCoroutine(WaitForShake());
        }
    }
    private void OnDisable()
    {
        // The fixed start spot from which the next OnEnable tweens to vet1.
        transform.localPosition= new Vector3(-705, 150, 0);
    }
    IEnumerator WaitForShake()
    {
        yield return new WaitForSeconds(0.1f);
        // Moves PosX to the left and back, as two yoyo loops of 0.05 s, starting from wherever the
        // slide has reached after 0.1 s.
        transform.DOLocalMove(new Vector3(transform.localPosition.x - PosX, transform.localPosition.y, transform.localPosition.z), 0.05f).SetLoops(2, LoopType.Yoyo);
    }
    public void CheckDisappearTime()
    {
        if (disappearTime > 0)
        {
            disappearTime -= Time.deltaTime;
        }
        else
        {
            disappearTime = 0;
            // Once the timer reaches 0 or below, the indicator hides.
            DoHeadDisappear();
        }

    }

    public void DoHeadDisappear()
    {
        gameObject.SetActive(false);
        // Resets the timer so the next showing lasts 1 second.
        disappearTime = 1;
        GamePanel.instance.resetTime = false;

    }
}
