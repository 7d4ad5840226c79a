using UnityEngine;

/// <summary>
/// The object a tutorial stage lifts above its mask, and where it goes back to.
/// </summary>
[System.Serializable]
public class TeachStep
{
    public TeachEnum teachEnum;
    public Transform TeachTF;
    public Transform OriginalParentTF;
    public Transform OriginalTopTF;
    public bool setSortingOrder;
    public int oriSortingOrder;
}
