/*
 * Slides the object to vet1 each time it is enabled, optionally adding a short horizontal shake,
 * and snaps it back to the position recorded in Start when it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class IsOnEnableState : MonoBehaviour
{

    public float PosX;

    public bool isShack;

    public Vector3 vet1;
    Vector3 originPos;

    public float mtime = 0.2f;
    void Start()
    {
        // OnDisable restores this position, so it must be captured before the object is first
        // hidden.
        originPos = transform.localPosition;
    }

    private void OnEnable()
    {
        // SetUpdate(true) runs the slide on unscaled time, so it still plays when Time.timeScale
        // is zero.
        transform.DOLocalMove(vet1, mtime).SetUpdate(true);
        if (isShack)
        {
            StartCoroutine(WaitForShake());
        }
    }
    private void OnDisable()
    {
        transform.localPosition = originPos;
    }
    IEnumerator WaitForShake()
    {
        // WaitForSeconds uses scaled time, unlike the slide, so the shake waits while time is
        // stopped.
        yield return new WaitForSeconds(0.1f);
        transform.DOLocalMove(new Vector3(transform.localPosition.x - PosX, transform.localPosition.y, transform.localPosition.z), 0.05f).SetLoops(2, LoopType.Yoyo);
    }
}
