/*
 * Pausing sets Time.timeScale to 0, which stops timers that use deltaTime; unpausing sets it to 1.
 */
using UnityEngine;

public class TimeScale
{
    public static void SetPause(bool isPause)
    {
        Time.timeScale = isPause ? 0 : 1;
    }
}
