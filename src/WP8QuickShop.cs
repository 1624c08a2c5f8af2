/// <summary>
/// Quick shop for this platform, with no behaviour beyond QuickShopModel.
/// </summary>
public class WP8QuickShop : QuickShopModel
{
}
