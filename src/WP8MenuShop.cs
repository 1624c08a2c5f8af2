/// <summary>
/// Menu shop for this platform, with no behaviour beyond MenuShop.
/// </summary>
public class WP8MenuShop : MenuShop
{
}
