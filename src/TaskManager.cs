/// <summary>
/// Counters of diamonds and online awards taken, on a shared instance.
/// </summary>
public class TaskManager
{
    public static TaskManager instence = new TaskManager();

    public int curGetDiamondNum;
    public int curGetOnlineAwardNum;
}
