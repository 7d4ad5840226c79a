/// <summary>
/// One shared instance of T, created when the type is initialized.
/// </summary>
public class Singleton<T> where T : new()
{
    public static T mInstance = new T();
}
