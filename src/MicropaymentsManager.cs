/*
 * Picks a menu shop and quick shop matched to the deploy type, falling back to the plain MenuShop
 * and QuickShopModel for any other type, then initialises both. The shop fields stay null until
 * init runs.
 */
using System.Collections.Generic;

/// <summary>
/// The build's shops: its menu shop and quick shop.
/// </summary>
public class MicropaymentsManager
{
    public MenuShop MenuShop;
    public QuickShopModel QuickShop;
    // Packs bought with diamonds rather than money; this catalogue has none.
    public List<IBuyable> exchangeablePacks = new List<IBuyable>();

    public void init(GameDeployType deployType)
    {
        switch (deployType)
        {
            case GameDeployType.ChinaTelecom:
                MenuShop = new TelecomMenuShop();
                QuickShop = new TelecomQuickShop();
                break;
            case GameDeployType.ChinaUnicom:
                MenuShop = new UnicomMenuShop();
                QuickShop = new UnicomQuickShop();
                break;
            case GameDeployType.TStore:
                MenuShop = new TStoreMenuShop();
                QuickShop = new TStoreQuickShop();
                break;
            case GameDeployType.WP8:
                MenuShop = new WP8MenuShop();
                QuickShop = new WP8QuickShop();
                break;
            default:
                MenuShop = new MenuShop();
                QuickShop = new QuickShopModel();
                break;
        }
        // Runs after the switch, so every branch, default included, gets both shops initialised,
        // always menu shop first.
        MenuShop.init();
        QuickShop.init();
    }
}
