/*
 * Menu shop tied to TelecomStore. init subscribes handlers that clear StillInTransaction and
 * forward each result to OnBuyEvent, and buyItem starts at most one purchase at a time. The
 * game-unlock item is bought locally rather than through the carrier.
 */
using UnityEngine;

[System.Serializable]
public class TelecomMenuShop : MenuShop
{
    public TelecomMenuShop() : base() { }

    public override void init()
    {
        base.init();
        TelecomStore store = TelecomStore.Instance;
        if (null == TelecomStore.Instance)
        {
            Debug.LogError("Did not instantiate TelecomStore");
        }
        // Handlers are added, not replaced, so each call to init registers another pair.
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

        // Restricts the allowed money options to ids "1" to "6".
        AllowedMoneys.Clear();
        AllowedMoneys.Add("1");
        AllowedMoneys.Add("2");
        AllowedMoneys.Add("3");
        AllowedMoneys.Add("4");
        AllowedMoneys.Add("5");
        AllowedMoneys.Add("6");
    }

    public override void buyItem(string itemId)
    {
        if (StillInTransaction)
        {
            return;
        }

        StillInTransaction = true;
        if (itemId == unlockGame.getID())
        {
            // For this shop type UnlockGameItem.buy finishes synchronously, so the flag can be
            // cleared right away.
            unlockGame.buy();
            StillInTransaction = false;
        }
        else
        {
            if (null == TelecomStore.Instance)
            {
                Debug.LogError("TelecomStore is not instantiated. Buying is cancelled");
                StillInTransaction = false;
            }
            else
            {
                TelecomStore.Instance.purchase(itemId);
            }
        }
    }
}
