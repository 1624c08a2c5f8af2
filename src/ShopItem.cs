/// <summary>
/// An item of a shop: bought through its shop, it hears the shop's buy results.
/// </summary>
[System.Serializable]
public class ShopItem : IBuyable
{
    public string id;
    public bool Bought;
    private ShopWrapper shop;

    public ShopWrapper shopManager
    {
        get { return shop; }
        set
        {
            shop = value;
            shop.OnBuyEvent += consumeEvent;
        }
    }

    public string getID()
    {
        return id;
    }

    public virtual void buy()
    {
        shopManager.buyItem(id);
    }

    protected virtual void consumeEvent(string id, bool success)
    {
        if (this.id == id && success)
            Bought = true;
    }
}
