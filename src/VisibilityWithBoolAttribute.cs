using UnityEngine;

/// <summary>
/// Shows the field in the Inspector only while the named bool field has the given value.
/// </summary>
public class VisibilityWithBoolAttribute : PropertyAttribute
{
    public string boolName;
    public bool showValue;

    public VisibilityWithBoolAttribute(string boolName, bool showValue)
    {
        this.boolName = boolName;
        this.showValue = showValue;
    }
}
