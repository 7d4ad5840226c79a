/*
 * Caches one GameObject per EnumUIType. OpenUI instantiates the prefab named after the type on
 * first use and otherwise reactivates the cached object. CloseUI only deactivates it, so the
 * panel's state survives until it is destroyed. GetUIObject treats destroyed objects as missing,
 * so the next OpenUI builds the panel again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the panels kept under Resources/UIPrefab, one instance per EnumUIType.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    public List<System.Action> PanelAction = new List<System.Action>();

    private Dictionary<EnumUIType, GameObject> uiObjects = new Dictionary<EnumUIType, GameObject>();

    public void OpenUI(EnumUIType uiType)
    {
        GameObject uiObject = GetUIObject(uiType);
        if (uiObject == null)
        {
            // The path is the enum name, e.g. "UIPrefab/GamePanel"; a new copy starts with the
            // active state saved in the prefab.
            uiObject = Object.Instantiate(Resources.Load<GameObject>("UIPrefab/" + uiType));
            // Renaming drops the "(Clone)" suffix, so the panel can be found by its type name.
            uiObject.name = uiType.ToString();
            uiObjects[uiType] = uiObject;
        }
        else
        {
            uiObject.SetActive(true);
        }
    }

    public void CloseUI(EnumUIType uiType)
    {
        GameObject uiObject = GetUIObject(uiType);
        if (uiObject != null)
        {
            uiObject.SetActive(false);
        }
    }

    public GameObject GetUIObject(EnumUIType uiType)
    {
        GameObject uiObject;
        // Unity's overloaded null check makes a destroyed panel, e.g. after a scene change, count
        // as absent.
        if (uiObjects.TryGetValue(uiType, out uiObject) && uiObject != null)
        {
            return uiObject;
        }
        return null;
    }
}
