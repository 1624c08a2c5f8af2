/*
 * Quick-shop variant that sends real-money items to TStoreManager and everything else to the base
 * shop, allowing one purchase at a time.
 */
using System.Linq;

[System.Serializable]
public class TStoreQuickShop : QuickShopModel
{
    public TStoreQuickShop() : base() { }

    public override void init()
    {
        base.init();
    }

    public override void buyItem(string itemId)
    {
        if (GetMenuShop().StillInTransaction)
        {
            return;
        }

        IBuyable buyable = items.FirstOrDefault(i => i.getID().Equals(itemId));
        if (buyable == null)
        {
            return;
        }

        // Set before either path runs. An unknown id returns earlier without setting it, and
        // nothing in this class clears it.
        GetMenuShop().StillInTransaction = true;
        if (buyable is MoneyItem)
        {
            TStoreManager.Instance.purchase(itemId);
        }
        else
        {
            base.buyItem(itemId);
        }
    }
}
