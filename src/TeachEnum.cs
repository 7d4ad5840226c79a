/// <summary>
/// 小白引导 和高级引导
/// </summary>
public enum TeachEnum
{
    Novice,
    Advanced,
}
