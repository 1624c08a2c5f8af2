using System.Collections.Generic;

/// <summary>
/// The menu's shop: the diamond packs, unlocking the game and all levels, paid through the
/// platform store one transaction at a time. The China carriers' shops offer only what their
/// billing sells: China Telecom the packs and the game unlock, China Unicom the packs.
/// </summary>
[System.Serializable]
public class MenuShop : ShopWrapper
{
    // Diamonds in packs "1" to "7", as the carriers' tables sell them.
    private static readonly int[] PACKS = { 100, 250, 400, 500, 750, 1000, 1500 };

    public bool StillInTransaction;
    public List<string> AllowedMoneys = new List<string>();
    protected UnlockGameItem unlockGame;

    public override void init()
    {
        items.Clear();
        AllowedMoneys.Clear();
        for (int i = 0; i < PACKS.Length; i++)
        {
            string id = (i + 1).ToString();
            items.Add(new MoneyItem { id = id, Amount = PACKS[i], shopManager = this });
            AllowedMoneys.Add(id);
        }
        unlockGame = new UnlockGameItem { id = "unlock_game", shopManager = this };
        if (this is UnicomMenuShop)
            return;
        items.Add(unlockGame);
        if (!(this is TelecomMenuShop))
            items.Add(new UnlockLevelsItem { id = "unlock_levels", shopManager = this });
    }

    public override void buyItem(string itemId)
    {
        if (StillInTransaction)
        {
            return;
        }

        StillInTransaction = true;
        CarrierBilling.PlatformStore.Purchase(itemId, EndTransaction);
    }

    protected void EndTransaction(string itemId, bool success)
    {
        StillInTransaction = false;
        if (OnBuyEvent != null)
        {
            OnBuyEvent.Invoke(itemId, success);
        }
    }
}
