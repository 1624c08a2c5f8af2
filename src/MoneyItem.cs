/// <summary>
/// A pack of diamonds: bought, it adds its amount to the player's hard points.
/// </summary>
[System.Serializable]
public class MoneyItem : ShopItem
{
    public int Amount;

    protected override void consumeEvent(string id, bool success)
    {
        if (this.id == id && success)
            GameManager.Instance.player.BigPoints += Amount;
    }
}
