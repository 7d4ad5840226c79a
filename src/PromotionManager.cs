/// <summary>
/// Only marks that promotion data was loaded.
/// </summary>
public class PromotionManager
{
    public static PromotionManager instance = new PromotionManager();

    public bool isLoadDate;

    public void LoadData()
    {
        isLoadDate = true;
    }
}
