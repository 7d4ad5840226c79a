using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Objects kept for reuse; they are hidden before a scene change.
/// </summary>
[System.Serializable]
public class ResourcePool
{
    public static ResourcePool Instance = new ResourcePool();

    public List<GameObject> poolObjects = new List<GameObject>();

    public void SetHideAll()
    {
        for (int i = 0; i < poolObjects.Count; i++)
        {
            poolObjects[i].SetActive(false);
        }
    }
}
