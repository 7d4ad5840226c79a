/// <summary>
/// Touch events EventTriggerListener can route; only a click exists.
/// </summary>
public enum EnumTouchEventType
{
    OnClick,
}
