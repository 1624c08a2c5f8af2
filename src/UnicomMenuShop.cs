/// <summary>
/// Menu shop that routes every purchase, unlock items included, to UnicomWrapper. Its callbacks
/// clear StillInTransaction and raise OnBuyEvent.
/// </summary>
[System.Serializable]
public class UnicomMenuShop : MenuShop
{
    public UnicomMenuShop() : base() { }

    public override void init()
    {
        base.init();
        UnicomWrapper store = UnicomWrapper.Instance;
        store.OnPurchaseSuccess += delegate(string itemID)
        {
            StillInTransaction = false;
            if (OnBuyEvent != null)
            {
                OnBuyEvent.Invoke(itemID, true);
            }
        };
        store.OnPurchaseError += delegate(string itemID)
        {
            StillInTransaction = false;
            if (OnBuyEvent != null)
            {
                OnBuyEvent.Invoke(itemID, false);
            }
        };
        store.init();
    }

    public override void buyItem(string itemId)
    {
        if (StillInTransaction)
        {
            return;
        }

        // Only the wrapper's callbacks clear this flag, so later purchases wait until a result
        // arrives.
        StillInTransaction = true;
        UnicomWrapper.Instance.purchase(itemId);
    }
}
