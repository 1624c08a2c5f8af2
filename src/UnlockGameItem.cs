/// <summary>
/// Game-unlock item that, in the Telecom menu shop, is paid for with in-game SmallPoints rather
/// than a carrier purchase. A successful purchase unlocks the game and marks the item bought.
/// </summary>
[System.Serializable]
public class UnlockGameItem : ShopItem
{
    public UnlockGameItem() : base() { }

    public override void buy()
    {
        if (shopManager is TelecomMenuShop)
        {
            const int cost = 30000;
            PlayerProfile profile = GameManager.Instance.player;
            if (profile.SmallPoints >= cost)
            {
                profile.SmallPoints -= cost;
                consumeEvent(id, true);
            }
            else
            {
                // The shortfall is passed on. Example: with 12000 points the event reports 18000.
                profile.OnInsufficientFounds(new InsuficientFoundsEventArgs(cost - profile.SmallPoints, 0));
            }
        }
        else
        {
            base.buy();
        }
    }

    protected override void consumeEvent(string id, bool success)
    {
        if (this.id == id && success)
        {
            GameManager.Instance.DemoLockManager.UnlockGame();
            Bought = true;
        }
    }
}
