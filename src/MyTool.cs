/*
 * Sets only a transform's local x, keeping its local y and z.
 */
using UnityEngine;

public class MyTool
{
    public static void SetLocalPositionX(Transform tf, float x)
    {
        tf.localPosition = new Vector3(x, tf.localPosition.y, tf.localPosition.z);
    }
}
