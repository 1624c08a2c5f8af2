using System.Linq;

/// <summary>
/// The in-race shop: the menu shop's money packs, bought through the menu shop.
/// </summary>
[System.Serializable]
public class QuickShopModel : ShopWrapper
{
    public override void init()
    {
        items.Clear();
        items.AddRange(GetMenuShop().filteredItems(GetMenuShop().AllowedMoneys.ToArray()));
    }

    public MenuShop GetMenuShop()
    {
        return GameManager.Instance.MicropaymentsManager.MenuShop;
    }

    public override void buyItem(string itemId)
    {
        GetMenuShop().buyItem(itemId);
    }
}
