/*
 * Quick-shop variant that sends real-money items to TelecomStore. It has no in-transaction guard.
 */
using System.Linq;

[System.Serializable]
public class TelecomQuickShop : QuickShopModel
{
    public TelecomQuickShop() : base() { }

    public override void init()
    {
        base.init();
    }

    public override void buyItem(string itemId)
    {
        IBuyable buyable = items.FirstOrDefault(i => i.getID().Equals(itemId));
        if (buyable == null)
        {
            return;
        }
        // Money packs listed as exchangeable, and every other item, go through the base shop
        // instead of the carrier.
        if ((buyable is MoneyItem) &&
            !GameManager.Instance.MicropaymentsManager.exchangeablePacks.Contains(buyable))
        {
            TelecomStore.Instance.purchase(itemId);
        }
        else
        {
            base.buyItem(itemId);
        }
    }
}
