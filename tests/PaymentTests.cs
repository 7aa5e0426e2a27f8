/*
 * Exercises the payment flow from boot to store request. Each test resets the world, seeds the
 * server's purchase policy and the store's product list, and boots the engine until it reports
 * ready. It then drives PaymentManager purchases frame by frame and reads the outcome from several
 * places: the records kept by the store, BI, Adjust and Facebook singletons, and the first popup
 * the UI manager shows. The tracking tests check that events wait for settings and boot, and go
 * out once per device or player. The last test checks that the BI language follows either the
 * device or the player.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Funplus;
using Ixnelix;
using UnityEngine;
using Xunit;

public class PaymentTests
{
    /// <summary>
    /// Store product ids; the permit lists and the config price lookups name the same items by
    /// their short names gold0 and gold1.
    /// </summary>
    const string G0 = "com.sample.game.gold0", G1 = "com.sample.game.gold1";
    PaymentManager pm;
    /// <summary>
    /// Outcome of the last Buy: null until its callback runs, then whether the purchase succeeded.
    /// </summary>
    bool? result;

    public PaymentTests()
    {
        // World.Reset drops the singletons and reloads the server sample, so every test starts
        // from the same player and store state.
        World.Reset();
        FB.Records.Clear();
    }

    /// <summary>Boots with the player's purchase policy and the store listing gold0 ($0.99) and gold1 (AED 18.35).</summary>
    void Boot(string policy = "{}", bool products = true)
    {
        // Prices are in millionths of a unit: 990000 reads back as 0.99 USD and 18350000 as 18.35
        // AED in the price test.
        if (products)
            FunplusPayment.Instance.SetTestProducts(new List<FunplusProduct> { new FunplusProduct(G0, 990000, "USD"), new FunplusProduct(G1, 18350000, "AED") });
        // The policy is written before boot so the first pay-status fetch sees it; on a first Boot
        // pm is still null, so Policy fetches nothing yet.
        Policy(policy);
        new GameObject("Boot").AddComponent<GameEngine>();
        // Runs up to 50 frames until the engine reports ready, then always one more frame before
        // PaymentManager is read.
        for (int i = 0; i < 50 && !GameEngine.IsReady(); i++)
            EngineHost.Frame();
        EngineHost.Frame();
        pm = PaymentManager.Instance;
        pm.GetPayStatus();
    }

    void Policy(string policy)
    {
        // Replaces the policy in the server state; once booted, GetPayStatus runs again so later
        // buys see the new rules at once.
        GameServer.Instance.State["purchase_policy"] = GameServer.FromJson(policy);
        if (pm != null)
            pm.GetPayStatus();
    }

    void Buy(string id)
    {
        // Cleared first so a buy whose callback never runs stays null instead of showing the
        // previous outcome.
        result = null;
        pm.BuyProduct(id, "pack", "group", "", ok => result = ok);
        // One frame lets the purchase and its callback run; tests needing longer waits advance
        // more frames themselves.
        EngineHost.Frame();
    }

    /// <summary>
    /// Each entry is one request handed to the store: product id, an empty field, and a pipe-joined
    /// string of 1001, package and group.
    /// </summary>
    static List<string[]> Buys { get { return FunplusPayment.Instance.Buys; } }

    static ChooseConfirmationBox Box()
    {
        // The first open popup cast to a confirmation box, or null when none is open.
        return UI.UIManager.inst.Popups.Count > 0 ? (ChooseConfirmationBox)UI.UIManager.inst.Popups[0] : null;
    }

    [Fact]
    public void InitializeListsTheStoreProductsAndAnUnpaidBuyFails()
    {
        Boot();
        Assert.Equal(2, pm.ProductList.Count);
        Assert.Equal("USD", pm.GetCurrencyCode());
        // Without a paid state the request still reaches the store, but the callback reports
        // failure.
        Buy(G0);
        Assert.False(result);
        Assert.Equal(new[] { G0, "", "1001|pack|group||" }, Buys[0]);
    }

    [Fact]
    public void APaidFirstPurchaseIsTracked()
    {
        ((Hashtable)GameServer.Instance.State["stats"])["pay_count"] = 1;
        // Together with pay_count 1 set before boot, paid store results make the player read as a
        // paid user.
        FunplusPayment.Instance.SetTestPaid(true);
        Boot();
        Assert.True(pm.IsPaidUser);
        Buy(G0);
        Assert.True(result);
        // The first-launch token followed by the two tokens this purchase sends, in that order.
        Assert.Equal(new[] { "a1fl01", "a1ps01", "a1fp01" }, AdjustProxy.Instance.Records.ToArray());
        Assert.StartsWith("payment_start ", FunplusBi.Instance.Records[0]);
        // Facebook gets the store price of G0, 0.99 USD, with package, group and an empty payment
        // server.
        Assert.Equal("LogPurchase 0.99 USD {fb_content_id=" + G0 + ", Package Name=pack, Group Name=group, Payment Server=}", FB.Records[0]);
    }

    [Fact]
    public void WithoutProductsBuysFailAndAndroidExplains()
    {
        Boot(products: false);
        Buy(G0);
        Assert.False(result);
        // On Android a buy with no store products shows a Warning box; on iPhone the same failure
        // shows none and sends nothing to the store.
        Assert.Equal("Warning", Box().titleLabel.text);
        Box().OnOkClick();
        Application.platform = RuntimePlatform.IPhonePlayer;
        result = null;
        pm.BuyIapProduct(G0, "gold0", "pack", "group", ok => result = ok);
        Assert.False(result);
        Assert.Null(Box());
        Assert.Empty(Buys);
    }

    [Fact]
    public void ThePurchasePolicyRefusesBuys()
    {
        // Status 1 turns on the permit list: gold0 is allowed and gold1 refused, the refusal
        // logged as the second BI record and shown as a single alert.
        Boot("{\"status\":\"1\",\"permitlist\":[\"gold0\",\"nochannel\"]}");
        Buy(G1);
        Assert.False(result);
        Assert.StartsWith("payment_forbidden ", FunplusBi.Instance.Records[1]);
        Assert.Single(FunplusSdkUtils.Instance.Alerts);
        Buy(G0);
        // G0 passes, so it is the only store request so far.
        Assert.Single(Buys);

        // recharge_limit 0 refuses the buy with a box whose OK opens the app's store page.
        Policy("{\"recharge_limit\":\"0\"}");
        Buy(G0);
        Assert.False(result);
        Box().OnOkClick();
        Assert.Equal("market://details?id=com.sample.game", Application.LastOpenedURL);

        // An empty policy lifts the limits, so G1 now reaches the store as the second request.
        Policy("{}");
        Buy(G1);
        Assert.Equal(2, Buys.Count);

        // googleplay is this build's server channel, so the buy is refused, logged last, and never
        // sent.
        Policy("{\"forbidden_platform\":[\"googleplay\"]}");
        Buy(G0);
        Assert.False(result);
        Assert.StartsWith("payment_platform_forbidden ", FunplusBi.Instance.Records[FunplusBi.Instance.Records.Count - 1]);
        Assert.Equal(2, Buys.Count);
    }

    [Fact]
    public void ABuyWaitsForTheRefetchedListThenThePolicy()
    {
        // refresh_product_list makes a buy wait for the product list to be fetched again before
        // the policy is checked.
        Boot("{\"refresh_product_list\":\"1\",\"status\":\"1\",\"permitlist\":[\"gold0\"]}");
        pm.BuyProduct(G0, "pack", "group");
        // Nothing reaches the store during the call itself; the next frame delivers the list and
        // the permitted G0 goes through.
        Assert.Empty(Buys);
        EngineHost.Frame();
        Assert.Single(Buys);
        // Written without GetPayStatus, so only the fetch made by the next buy sees that gold0 is
        // no longer permitted.
        GameServer.Instance.State["purchase_policy"] = GameServer.FromJson("{\"refresh_product_list\":\"1\",\"status\":\"1\",\"permitlist\":[\"gold1\"]}");
        Buy(G0);
        Assert.False(result);
        Assert.Single(Buys);
        // two buys wait for the list and the latest is refused: the older one is dropped too
        Policy("{\"refresh_product_list\":\"1\"}");
        GameServer.Instance.State["purchase_policy"] = GameServer.FromJson("{\"refresh_product_list\":\"1\",\"status\":\"1\",\"permitlist\":[\"gold0\"]}");
        pm.BuyProduct(G0, "pack", "group");
        Buy(G1);
        // Two frames let the list arrive and both waiting buys settle; the store still holds only
        // the first request.
        EngineHost.Frames(2);
        Assert.False(result);
        Assert.Single(Buys);
    }

    [Fact]
    public void BlockBuyProductReleasesTheBlocker()
    {
        Boot();
        int finished = 0;
        // The manual blocker stays up until the purchase ends; an unpaid buy fails on the next
        // frame, hiding it and running the finish callback once.
        pm.BlockBuyProduct(G0, "pack", "group", null, () => finished++);
        Assert.True(UI.UIManager.inst.IsManualBlockerShown);
        EngineHost.Frame();
        Assert.False(UI.UIManager.inst.IsManualBlockerShown);
        Assert.Equal(1, finished);

        FunplusPayment.Instance.SetTestPaid(true);
        pm.BlockBuyProduct(G0, "pack", "group", null, () => finished++);
        // A paid buy leaves the blocker up past 9.5 seconds, and it is gone by 10.1.
        EngineHost.RunFor(9.5f);
        Assert.True(UI.UIManager.inst.IsManualBlockerShown);
        EngineHost.RunFor(0.6f);
        Assert.False(UI.UIManager.inst.IsManualBlockerShown);
        Assert.Equal(2, finished);

        pm.BlockBuyProduct(G0, "pack", "group", null, () => finished++);
        EngineHost.Frame();
        // A payment_success message hides the blocker at once, yet the finish callback only runs
        // after the ten-second wait has passed.
        MessageHub.inst.GetPortByAction("payment_success").Dispatch(new Hashtable());
        Assert.False(UI.UIManager.inst.IsManualBlockerShown);
        EngineHost.RunFor(10.5f);
        Assert.Equal(3, finished);
    }

    [Fact]
    public void PricesComeFromTheStoreElseTheConfig()
    {
        Boot();
        // The store price wins; an unknown id falls back to the config price of the second name,
        // 4.99 for gold1, and to 0 when that is unknown too.
        Assert.Equal(0.99, pm.GetRealPrice(G0, "gold1"));
        Assert.Equal(4.99, pm.GetRealPrice("none", "gold1"));
        Assert.Equal(0, pm.GetRealPrice("none", "none"));
        // Store prices are shown with their currency code, except USD which shows $; config prices
        // are shown in dollars, and N/A is used when neither is known.
        Assert.Equal("AED18.35", pm.GetFormattedPrice(G1, ""));
        Assert.Equal("$0.99", pm.GetFormattedPrice(G0, ""));
        Assert.Equal("$4.99", pm.GetFormattedPrice("none", "gold1"));
        Assert.Equal("N/A", pm.GetFormattedPrice("none", "none"));
        Assert.Equal("AED", pm.GetCurrencyCode(G1, ""));
        Assert.Equal("$", pm.GetCurrencyCode("none", ""));
        // Product ids match the keys of the default prices, in the same order.
        Assert.Equal(pm.GetProducts(), new List<string>(pm.GetDefaultPrices().Keys));
        Assert.Equal("android", pm.GetPackageType());
        pm.ShowMyCard();
        // On this Android build ShowMyCard opens nothing.
        Assert.Equal(0, FunplusThirdPartyPayment.Instance.Shown);
    }

    [Fact]
    public void FirstLaunchGoesToAdjustOncePerDevice()
    {
        // a first use before the settings are read sends nothing, and the next run sends it
        Assert.NotNull(TrackEvent.Instance);
        Assert.Empty(AdjustProxy.Instance.Records);
        // The persistent path is kept across the reset so the once-per-device flag is read back on
        // the next run.
        string path = Application.persistentDataPath;
        World.Reset();
        Application.persistentDataPath = path;
        Boot();
        Assert.NotNull(TrackEvent.Instance);
        Assert.Equal(new[] { "a1fl01" }, AdjustProxy.Instance.Records.ToArray());
        World.Reset();
        Application.persistentDataPath = path;
        Boot();
        Assert.NotNull(TrackEvent.Instance);
        Assert.Empty(AdjustProxy.Instance.Records);
    }

    [Fact]
    public void TracesWaitForTheSdkAndGoOncePerPlayer()
    {
        // Settings are loaded but nothing is booted: the two Adjust traces send nothing yet, and
        // only the first-launch token is recorded.
        SettingReader.Instance.Load();
        TrackEvent.Instance.Trace("payment_start", TrackEvent.Type.Adjust);
        TrackEvent.Instance.Trace("first_purchase", TrackEvent.Type.Adjust);
        Assert.Equal(new[] { "a1fl01" }, AdjustProxy.Instance.Records.ToArray());
        Boot();
        TrackEvent.Instance.Trace("completed_tutorial");
        TrackEvent.Instance.Trace("payment_start", TrackEvent.Type.Adjust);
        // After boot the two held traces go out once each, and the repeated payment_start adds
        // nothing.
        Assert.Equal(new[] { "a1fl01", "a1ps01", "a1fp01" }, AdjustProxy.Instance.Records.ToArray());
        // A trace with no type goes to Facebook events only.
        Assert.Equal(new[] { "completed_tutorial" }, FunplusFacebook.Instance.Events.ToArray());
        ((Hashtable)GameServer.Instance.State["user"])["uid"] = 1002;
        // A new uid reloaded by a Lite restart counts as another player, so payment_start is sent
        // again as the fourth record.
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Lite);
        EngineHost.Frame();
        TrackEvent.Instance.Trace("payment_start", TrackEvent.Type.Adjust);
        Assert.Equal(4, AdjustProxy.Instance.Records.Count);
    }

    [Fact]
    public void FacebookTracesSkipCnBuildsAndTheEditor()
    {
        Boot();
        // Both calls reach Facebook on a non-CN build outside the editor.
        TrackEvent.Instance.TraceEventToFB("Stronghold Level", "level", "6");
        TrackEvent.Instance.TracePurchaseToFB(1f, "USD");
        Assert.Equal(2, FB.Records.Count);
        // The android_u8 define makes a CN build, so this event is not sent; with the shipped
        // settings back, editor mode blocks the purchase trace.
        SettingReader.Instance.Load(Resources.Load<TextAsset>("Settings/settings").text.Replace("\"defines\": []", "\"defines\": [\"android_u8\"]"));
        TrackEvent.Instance.TraceEventToFB("Stronghold Level");
        SettingReader.Instance.Load();
        Application.isEditor = true;
        TrackEvent.Instance.TracePurchaseToFB(1f, "USD");
        Assert.Equal(2, FB.Records.Count);
    }

    [Fact]
    public void SetBiLanguageSendsTheDeviceOrThePlayersLanguage()
    {
        ((Hashtable)GameServer.Instance.State["user"])["language"] = "zh-TW";
        Boot();
        Application.systemLanguage = SystemLanguage.Japanese;
        // Without an argument the device language is sent; with true the player's stored zh-TW is
        // sent as TraditionalChinese.
        LanguageSDK.Instance.SetBiLanguage();
        Application.systemLanguage = SystemLanguage.English;
        LanguageSDK.Instance.SetBiLanguage(true);
        Assert.Equal(new[] { IxnelixLanguage.Japanese, IxnelixLanguage.TraditionalChinese }, IxnelixSdk.Instance.Records.ToArray());
    }
}
