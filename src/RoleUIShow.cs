/*
 * Cycles a displayed character's animator between idle and two idle variations. Update starts a
 * coroutine whenever isChangeState is set. The coroutine waits a random 3–6 seconds, sets the flag
 * again and picks a new state, so the cycle repeats. Every frame, AnimatorPlay writes the three
 * bools that match myState.
 */
using UnityEngine;
using System.Collections;
using System;

public class RoleUIShow : MonoBehaviour
{
    public Animator roleAnimi;
    bool isChangeState;
    public enum RoleState
    {
        Idel, LeftAndRightLook, RotateGun
    }
    public RoleState myState;
    void Start()
    {
        myState = RoleState.Idel;
        isChangeState = true;
    }

    void Update()
    {
        if (isChangeState)
        {
            isChangeState = false;
            WaitTimePlayAnim();
        }
        AnimatorPlay();
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    public void AnimatorPlay()
    {
        // isIdel is true in all three branches. Only the two variation bools tell the states
        // apart.
        if (myState == RoleState.Idel)
        {
            roleAnimi.SetBool("isLeftAndRightLook", false);
            roleAnimi.SetBool("isIdel", true);
            roleAnimi.SetBool("isRotateGun", false);
        }
        if (myState == RoleState.LeftAndRightLook)
        {
            roleAnimi.SetBool("isLeftAndRightLook", true);
            roleAnimi.SetBool("isIdel", true);
            roleAnimi.SetBool("isRotateGun", false);
        }
        if (myState == RoleState.RotateGun)
        {
            roleAnimi.SetBool("isLeftAndRightLook", false);
            roleAnimi.SetBool("isIdel", true);
            roleAnimi.SetBool("isRotateGun", true);
        }
    }
    /// <summary>
    /// Sets idle only until the next coroutine finishes, since that always picks one of the two
    /// variations.
    /// </summary>
    public void StopPlay()
    {
        myState = RoleState.Idel;
    }
    /// <summary>
    /// 延迟切换状态
    /// </summary>
    public void WaitTimePlayAnim()
    {
        StartCoroutine(WaitTime());
    }
    IEnumerator WaitTime()
    {
        int num = 0;
        int stateIndex = 0;
        System.Random ran = new System.Random();
        // Next's upper bound is exclusive, so this gives 3, 4, 5 or 6 one-second waits, counted in
        // scaled time.
        int time = ran.Next(3, 7);
        while (num < time)
        {
            num++;
            yield return new WaitForSeconds(1);
        }
        isChangeState = true;
        // Yields 1 or 2 only, so the coroutine never picks Idel.
        stateIndex = ran.Next(1, 3);
        switch (stateIndex)
        {
            case 1:
                myState = RoleState.LeftAndRightLook;
                break;
            case 2:
                myState = RoleState.RotateGun;
                break;
        }
    }
}
