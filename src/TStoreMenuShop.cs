/// <summary>
/// The menu shop of the T store build: T store answers end the transaction.
/// </summary>
[System.Serializable]
public class TStoreMenuShop : MenuShop
{
    public override void init()
    {
        base.init();
        TStoreManager store = TStoreManager.Instance;
        store.OnPurchaseSuccess += itemID => EndTransaction(itemID, true);
        store.OnPurchaseFailed += itemID => EndTransaction(itemID, false);
        store.init();
    }

    public override void buyItem(string itemId)
    {
        if (StillInTransaction)
        {
            return;
        }

        StillInTransaction = true;
        TStoreManager.Instance.purchase(itemId);
    }
}
