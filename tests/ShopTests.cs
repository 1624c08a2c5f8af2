/*
 * Builds a fresh GameManager per test and picks a GameDeployType, which decides the items the
 * MenuShop offers and the CarrierBilling record that receives its orders. Every OnBuyEvent answer
 * is recorded as "id:success", so tests compare the exact sequence of answers. Carrier answers
 * arrive on a later engine step, while the WP8 platform store answers inside buyItem. Unpaid is
 * the default answer unless PaysNext is set. The tests also cover soft-point unlocks on
 * ChinaTelecom and unlocking every track through the platform store.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WorldWideRace;
using Xunit;

public class ShopTests : EngineTest
{
    private readonly GameManager manager;
    /// <summary>
    /// Shared by every shop this test creates, in arrival order.
    /// </summary>
    private readonly List<string> answers = new List<string>();

    public ShopTests()
    {
        manager = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
    }

    /// <summary>
    /// The deploy type is set before the shop is read so its items match that type. Each call
    /// subscribes another handler, so a test calls it once.
    /// </summary>
    private MenuShop MenuShop(GameDeployType type)
    {
        manager.GameDeployType = type;
        var shop = manager.MicropaymentsManager.MenuShop;
        shop.OnBuyEvent += (id, success) => answers.Add(id + ":" + success);
        return shop;
    }

    /// <summary>
    /// Any type other than the two China carriers falls through to TStore, so World or WP8 must not
    /// be passed here.
    /// </summary>
    private static CarrierBilling Sdk(GameDeployType type)
    {
        return type == GameDeployType.ChinaTelecom ? CarrierBilling.ChinaTelecom : type == GameDeployType.ChinaUnicom ? CarrierBilling.ChinaUnicom : CarrierBilling.TStore;
    }

    [Fact]
    public void FilteredItemsKeepTheCatalogueOrder()
    {
        var shop = MenuShop(GameDeployType.World);
        // Request order and duplicates are ignored: "unlock_game","3","1","3" comes back as 1, 3,
        // unlock_game in catalogue order, with each id once. An empty request gives an empty list.
        Assert.Equal(new[] { "1", "3", "unlock_game" }, shop.filteredItems(new[] { "unlock_game", "3", "1", "3" }).Select(i => i.getID()));
        Assert.Empty(shop.filteredItems(new string[0]));
    }

    [Theory]
    [InlineData(GameDeployType.ChinaTelecom, "1,2,3,4,5,6,7,unlock_game")]
    [InlineData(GameDeployType.ChinaUnicom, "1,2,3,4,5,6,7")]
    [InlineData(GameDeployType.TStore, "1,2,3,4,5,6,7,unlock_game,unlock_levels")]
    public void MenuShopOffersWhatItsBillingSells(GameDeployType type, string items)
    {
        // Unicom sells no unlock item, Telecom adds unlock_game, and TStore adds both unlock_game
        // and unlock_levels.
        Assert.Equal(items, string.Join(",", MenuShop(type).Items.Select(i => i.getID())));
    }

    [Theory]
    [InlineData(GameDeployType.ChinaTelecom)]
    [InlineData(GameDeployType.ChinaUnicom)]
    [InlineData(GameDeployType.TStore)]
    public void CarrierMenuShopTakesOneOrderAtATimeAndItsUnpaidAnswerFreesIt(GameDeployType type)
    {
        var shop = MenuShop(type);
        shop.buyItem("2");
        // Arrives while order "2" is still open, so it reaches no carrier and is dropped rather
        // than queued; the final count of 2 proves nothing was waiting.
        shop.buyItem("3");
        Assert.Single(Sdk(type).Orders);
        Assert.True(shop.StillInTransaction);
        // The carrier's answer needs this step. Without PaysNext it is unpaid, so the transaction
        // is freed with no diamonds added.
        Engine.Step(0.1f);
        Assert.Equal(new[] { "2:False" }, answers);
        Assert.False(shop.StillInTransaction);
        Assert.Equal(0, manager.player.BigPoints);
        shop.buyItem("3");
        Assert.Equal(2, Sdk(type).Orders.Count);
    }

    [Fact]
    public void PaidPackAddsItsDiamonds()
    {
        var shop = MenuShop(GameDeployType.ChinaTelecom);
        // Only the next answer is paid. Pack "3" then adds 400 BigPoints.
        CarrierBilling.ChinaTelecom.PaysNext = true;
        shop.buyItem("3");
        Engine.Step(0.1f);
        Assert.Equal(new[] { "3:True" }, answers);
        Assert.Equal(400, manager.player.BigPoints);
        // Money packs are ids 1 to 6 only, without 7 or the unlock items.
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, shop.AllowedMoneys);
    }

    [Fact]
    public void PlatformStoreAnswersUnpaidAtOnce()
    {
        var shop = MenuShop(GameDeployType.WP8);
        // WP8 answers unpaid inside buyItem, so no step is needed and the shop is free at once.
        shop.buyItem("7");
        Assert.Equal(new[] { "7:False" }, answers);
        Assert.False(shop.StillInTransaction);
        Assert.Equal(new[] { "7" }, CarrierBilling.PlatformStore.Orders);
    }

    [Theory]
    [InlineData(GameDeployType.ChinaTelecom)]
    [InlineData(GameDeployType.ChinaUnicom)]
    [InlineData(GameDeployType.TStore)]
    public void QuickShopSendsMoneyPacksToItsCarrier(GameDeployType type)
    {
        var menu = MenuShop(type);
        var quick = manager.MicropaymentsManager.QuickShop;
        // QuickShop offers exactly the MenuShop's AllowedMoneys, in the same order.
        Assert.Equal(menu.AllowedMoneys, quick.Items.Select(i => i.getID()));
        // An unknown id places no order, so the carrier still ends with a single order.
        quick.buyItem("unknown");
        quick.buyItem("2");
        Assert.Single(Sdk(type).Orders);
        Engine.Step(0.1f);
        // The quick shop's answer reaches the handler subscribed on the MenuShop and frees the
        // MenuShop's transaction, so both shops share one order path.
        Assert.Equal(new[] { "2:False" }, answers);
        Assert.False(menu.StillInTransaction);
    }

    [Fact]
    public void TelecomUnlockPaysWithSoftPoints()
    {
        var shop = MenuShop(GameDeployType.ChinaTelecom);
        var unlock = shop.Items.OfType<UnlockGameItem>().Single();
        InsuficientFoundsEventArgs missing = null;
        manager.player.InsufficientFounds += (sender, args) => missing = args;
        // With 20000 soft points the unlock fails and reports 10000 missing, which puts its price
        // at 30000.
        manager.player.SmallPoints = 20000;
        shop.buyItem("unlock_game");
        Assert.Equal(10000, missing.MissingSoft);
        Assert.False(unlock.Bought);
        manager.player.SmallPoints = 30000;
        shop.buyItem("unlock_game");
        // At exactly 30000 the purchase succeeds and leaves 0. The unlock is saved under
        // DemoLockManager.UNLOCKED_KEY, and no carrier order is made.
        Assert.Equal(0, manager.player.SmallPoints);
        Assert.True(unlock.Bought);
        Assert.Equal(1, PreferencesWrapper.loadIntPropery(DemoLockManager.UNLOCKED_KEY));
        Assert.Empty(CarrierBilling.ChinaTelecom.Orders);
        // Money packs still go to the carrier after a soft-point unlock.
        shop.buyItem("1");
        Assert.Single(CarrierBilling.ChinaTelecom.Orders);
    }

    [Fact]
    public void UnlockElsewhereGoesToBillingAndStaysLockedUnpaid()
    {
        var shop = MenuShop(GameDeployType.World);
        manager.player.SmallPoints = 30000;
        var unlock = shop.Items.OfType<UnlockGameItem>().Single();
        // Outside Telecom the unlock becomes a platform store order. The unpaid default leaves it
        // locked, with the saved flag at 0 and the 30000 soft points untouched.
        unlock.buy();
        Assert.Equal(new[] { "unlock_game" }, CarrierBilling.PlatformStore.Orders);
        Assert.False(unlock.Bought);
        Assert.Equal(0, PreferencesWrapper.loadIntPropery(DemoLockManager.UNLOCKED_KEY));
        Assert.Equal(30000, manager.player.SmallPoints);
    }

    [Fact]
    public void PaidUnlockLevelsUnlocksEveryTrack()
    {
        manager.tracks.Add(new Track { name = "Canyon" });
        manager.tracks.Add(new Track { name = "Harbour" });
        var shop = MenuShop(GameDeployType.World);
        // The first answer is unpaid and unlocks nothing. Only the second, with PaysNext set,
        // unlocks both tracks and marks the item bought.
        shop.buyItem("unlock_levels");
        Assert.DoesNotContain(manager.tracks, t => t.IsUnlocked);
        CarrierBilling.PlatformStore.PaysNext = true;
        shop.buyItem("unlock_levels");
        Assert.All(manager.tracks, t => Assert.True(t.IsUnlocked));
        Assert.True(shop.Items.OfType<UnlockLevelsItem>().Single().Bought);
    }
}

/// <summary>
/// Drives each billing client directly, without a shop, and reads the answers it raises after
/// engine steps.
/// </summary>
public class BillingClientTests : EngineTest
{
    [Fact]
    public void UnicomAnswersQueuedItemsInOrder()
    {
        var unicom = UnicomWrapper.Instance;
        var failed = new List<string>();
        unicom.OnPurchaseError += failed.Add;
        unicom.purchase("1");
        unicom.purchase("2");
        // Only the first item's code is sent; the second waits in the queue until the first has
        // been answered.
        Assert.Equal(new[] { "140318029259" }, CarrierBilling.ChinaUnicom.Orders);
        Engine.Step(0.1f);
        Assert.Equal(new[] { "1" }, failed);
        Assert.Equal(new[] { "140318029259", "140318029260" }, CarrierBilling.ChinaUnicom.Orders);
        Engine.Step(0.1f);
        // Both unpaid answers reach OnPurchaseError in purchase order, and the queue ends empty.
        Assert.Equal(new[] { "1", "2" }, failed);
        Assert.Empty(unicom.orderedItems);
    }

    [Fact]
    public void OllehAndTStoreTurnAnswersIntoSuccessOrFailure()
    {
        var results = new List<string>();
        OllehStore.Instance.OnPurchaseSuccess += id => results.Add("olleh paid " + id);
        OllehStore.Instance.OnPurchaseError += id => results.Add("olleh failed " + id);
        TStoreManager.Instance.OnPurchaseSuccess += id => results.Add("tstore paid " + id);
        OllehStore.Instance.purchase("4");
        CarrierBilling.Olleh.PaysNext = true;
        // PaysNext is set between the two Olleh purchases, and only "5" comes back paid, so it
        // applies to orders placed after it is set.
        OllehStore.Instance.purchase("5");
        CarrierBilling.TStore.PaysNext = true;
        TStoreManager.Instance.purchase("6");
        Engine.Step(0.1f);
        Assert.Equal(new[] { "olleh failed 4", "olleh paid 5", "tstore paid 6" }, results);
    }

    [Fact]
    public void ChinaMobileControllerReachesItsEventsWithTheParsedMessage()
    {
        var iap = ChinaIAPController.Instance;
        var events = new List<string>();
        iap.OnInitFinishedEvent += (s, e) => events.Add("init " + e.ReturnCode);
        iap.OnBillingFinishedEvent += (s, e) => events.Add("billing " + e.Dictionary["code"] + " " + e.Dictionary["payCode"]);
        iap.OnQueryFinishedEvent += (s, e) => events.Add("query " + e.Dictionary["code"]);
        // An empty app id answers init code 1, and a later valid init answers 0. None of the
        // events fires until the following step.
        iap.InitController("", "key");
        Engine.Step(0.1f);
        iap.InitController("app", "key");
        string trade = iap.Order(iap.itemCodes["1"]);
        iap.Query(iap.itemCodes["1"], trade);
        Engine.Step(0.1f);
        // An unpaid order answers billing code 2 with the item's pay code, and querying its trade
        // answers code 3.
        Assert.Equal(new[] { "init 1", "init 0", "billing 2 30000765013009", "query 3" }, events);
        Assert.Equal("not paid", iap.GetReason(ChinaMobileBilling.Unpaid));
        ChinaMobileBilling.PaysNext = true;
        iap.Order(iap.itemCodes["2"], 1);
        iap.Query(iap.itemCodes["2"]);
        Engine.Step(0.1f);
        // With PaysNext set, both billing and query answer code 0, and only these two new events
        // follow the first four.
        Assert.Equal(new[] { "billing 0 30000765013010", "query 0" }, events.Skip(4));
    }
}
