/*
 * Publishes the last awakened instance and its camera through a static field.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager instance;

    public Camera mainCameraTf;

    void Awake()
    {
        instance = this;
    }
}
