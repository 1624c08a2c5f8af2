/*
 * Shop item whose successful purchase, for its own id only, unlocks every track in
 * GameManager.Instance.tracks and marks the item bought.
 */
using WorldWideRace;

[System.Serializable]
public class UnlockLevelsItem : ShopItem
{
    public UnlockLevelsItem() : base() { }

    protected override void consumeEvent(string id, bool success)
    {
        if (this.id == id && success)
        {
            foreach(Track track in GameManager.Instance.tracks)
            {
                track.IsUnlocked = true;
            }
            Bought = true;
        }
    }
}
