/*
 * Runs purchase, tracking and BI language checks on relaunched games whose store lists no
 * products. Policy writes a purchase_policy into server state and tries both buy paths, and Box
 * reads the topmost confirmation box and clicks OK. Tracking runs under persistentDataPath plus
 * "-track" to act as a new device. The end restores the first path and resets the server, so later
 * groups start from the sample player.
 */
using System.Collections;
using System.Text.Json.Nodes;
using Funplus;
using UnityEngine;

/// <summary>
/// The purchase, tracking and BI language jobs. The store answers unpaid: it lists no product.
/// </summary>
static class PaymentJobs
{
    public static void Run()
    {
        // purchases
        Program.Relaunch();
        Program.Boot();
        EngineHost.Frame();
        PaymentManager pm = PaymentManager.Instance;
        // Prints "null" when the store answer left no product list, otherwise the product count.
        Program.Show("Initialize() at start, the store answers", "ProductList " + (pm.ProductList == null ? "null" : pm.ProductList.Count + " products") + ", GetCurrencyCode() '" + pm.GetCurrencyCode() + "'");
        // A null policy clears purchase_policy in the server state, giving the no-policy baseline.
        Policy("none", null);
        Policy("white list [gold0]", "{\"status\":\"1\",\"permitlist\":[\"gold0\"]}");
        Policy("forbidden platform [googleplay]", "{\"forbidden_platform\":[\"googleplay\"]}");
        Policy("refresh product list", "{\"refresh_product_list\":\"1\"}");
        Policy("recharge limit 0", "{\"recharge_limit\":\"0\"}");
        // iPhone is set only for this buy and switched back to Android afterwards.
        Application.platform = RuntimePlatform.IPhonePlayer;
        // Stays null when the callback is never called, and a null bool? prints as empty.
        bool? bought = null;
        pm.BuyProduct("com.sample.game.gold1", "pack", "group", "", ok => bought = ok);
        Program.Show("on iPhone: BuyProduct(gold1)", "callback " + bought + ", " + Box());
        Application.platform = RuntimePlatform.Android;
        int finished = 0;
        pm.BlockBuyProduct("com.sample.game.gold1", "pack", "group", ok => bought = ok, () => finished++);
        Program.Show("BlockBuyProduct(gold1)", "callback " + bought + ", blocker shown " + UI.UIManager.inst.IsManualBlockerShown + ", finish called " + finished + ", " + Box());
        Program.Show("GetRealPrice(gold1, \"gold1\") / (x, \"none\")", pm.GetRealPrice("com.sample.game.gold1", "gold1") + " / " + pm.GetRealPrice("x", "none"));
        Program.Show("GetFormattedPrice(gold1, \"gold1\") / (x, \"none\")", pm.GetFormattedPrice("com.sample.game.gold1", "gold1") + " / " + pm.GetFormattedPrice("x", "none"));
        Program.Show("GetCurrencyCode(gold1, \"gold1\")", pm.GetCurrencyCode("com.sample.game.gold1", "gold1"));
        // Read before pay_count changes. The Lite restart then loads the new stats for the second
        // reading.
        bool paid = pm.IsPaidUser;
        ((Hashtable)GameServer.Instance.State["stats"])["pay_count"] = 2;
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Lite);
        Program.RunUntilReady();
        Program.Show("IsPaidUser with pay_count 0 / 2", paid + " / " + pm.IsPaidUser);
        Program.Show("GetProducts()", string.Join(" ", pm.GetProducts()));
        Program.Show("GetDefaultPrices()", string.Join(" ", pm.GetDefaultPrices()));
        // Read on Android, then on iPhone, then with the official define loaded, before the
        // settings are reloaded without it.
        string package = pm.GetPackageType();
        Application.platform = RuntimePlatform.IPhonePlayer;
        package += " / " + pm.GetPackageType();
        Application.platform = RuntimePlatform.Android;
        SettingReader.Instance.Load(Settings("[\"android_official_reyun\"]"));
        Program.Show("GetPackageType() on Android / iPhone / official build", package + " / " + pm.GetPackageType());
        SettingReader.Instance.Load();
        pm.ShowMyCard();
        Program.Show("ShowMyCard() (no MyCard build)", "page shown " + FunplusThirdPartyPayment.Instance.Shown + " time(s)");

        // tracking
        Program.Relaunch();
        // Saved so the first device's path can be restored at the end.
        string device = Application.persistentDataPath;
        Application.persistentDataPath += "-track";
        Program.Boot();
        TrackEvent te = TrackEvent.Instance;
        Program.Show("TrackEvent first use on a new device", "Adjust [" + string.Join(" ", AdjustProxy.Instance.Records) + "]");
        Program.Relaunch();
        SettingReader.Instance.Load();
        te = TrackEvent.Instance;
        // These traces run after the relaunch and before Boot, showing what is recorded before the
        // SDK installs.
        te.Trace("payment_start", TrackEvent.Type.Adjust);
        te.Trace("completed_tutorial");
        Program.Show("next run: Trace(payment_start, Adjust), Trace(completed_tutorial) before the SDK installs", "Adjust [" + string.Join(" ", AdjustProxy.Instance.Records) + "], Facebook [" + string.Join(" ", FunplusFacebook.Instance.Events) + "]");
        Program.Boot();
        te.Trace("first_purchase", TrackEvent.Type.Adjust);
        Program.Show("installed: Trace(first_purchase, Adjust)", "Adjust [" + string.Join(" ", AdjustProxy.Instance.Records) + "], Facebook [" + string.Join(" ", FunplusFacebook.Instance.Events) + "]");
        // A repeat of payment_start for the same player. Changing uid to 1002 and restarting then
        // shows whether the event is tracked once per player.
        te.Trace("payment_start", TrackEvent.Type.Adjust);
        string again = string.Join(" ", AdjustProxy.Instance.Records);
        ((Hashtable)GameServer.Instance.State["user"])["uid"] = 1002;
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Lite);
        Program.RunUntilReady();
        te.Trace("payment_start", TrackEvent.Type.Adjust);
        Program.Show("Trace(payment_start, Adjust) again for player 1001, then for player 1002", "Adjust [" + again + "], then [" + string.Join(" ", AdjustProxy.Instance.Records) + "]");
        // Cleared so each FacebookTraces call prints only the records it produced.
        Facebook.Unity.FB.Records.Clear();
        FacebookTraces("global Android build");
        Application.platform = RuntimePlatform.IPhonePlayer;
        FacebookTraces("iPhone");
        Application.platform = RuntimePlatform.Android;
        SettingReader.Instance.Load(Settings("[\"android_official_reyun\"]"));
        FacebookTraces("CN build");
        SettingReader.Instance.Load();
        // Editor mode is set only for the last trace run and then cleared.
        Application.isEditor = true;
        FacebookTraces("editor");
        Application.isEditor = false;

        // BI language
        Application.systemLanguage = SystemLanguage.Japanese;
        LanguageSDK.Instance.SetBiLanguage();
        Application.systemLanguage = SystemLanguage.Unknown;
        LanguageSDK.Instance.SetBiLanguage();
        Application.systemLanguage = SystemLanguage.English;
        Program.Show("SetBiLanguage() on a Japanese / unknown-language device", string.Join(" / ", Ixnelix.IxnelixSdk.Instance.Records));
        ((Hashtable)GameServer.Instance.State["user"])["language"] = "ru";
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Lite);
        Program.RunUntilReady();
        LanguageSDK.Instance.SetBiLanguage(true);
        Program.Show("player's language \"" + PlayerData.inst.userData.language + "\": SetBiLanguage(true)", Ixnelix.IxnelixSdk.Instance.Records[2]);

        // the next groups start from the sample player on the first device
        GameServer.Reset();
        Application.persistentDataPath = device;
    }

    /// <summary>
    /// The server gives the player this purchase policy; then GetPayStatus and a buy of each kind.
    /// </summary>
    static void Policy(string name, string policy)
    {
        // A null policy stores null. Otherwise the JSON is parsed into server state.
        GameServer.Instance.State["purchase_policy"] = policy == null ? null : GameServer.FromJson(policy);
        PaymentManager pm = PaymentManager.Instance;
        pm.GetPayStatus();
        bool? bought = null;
        pm.BuyProduct("com.sample.game.gold1", "pack", "group", "", ok => bought = ok);
        string buy = bought + " " + Box();
        // Reset so a missing second callback prints as empty and does not repeat the first result.
        bought = null;
        pm.BuyIapProduct("com.sample.game.gold1", "gold1", "pack", "group", ok => bought = ok);
        Program.Show("policy " + name + ": GetPayStatus(); callbacks of BuyProduct(gold1), BuyIapProduct(gold1)", "HasWhiteList " + pm.HasWhiteList + "; " + buy + "; " + bought + " " + Box());
    }

    /// <summary>
    /// The confirmation box on screen as "title: content", closed with OK; "no box" when none.
    /// </summary>
    static string Box()
    {
        ChooseConfirmationBox box = null;
        foreach (UI.Popup popup in UI.UIManager.inst.Popups)
            box = popup as ChooseConfirmationBox ?? box;
        if (box == null)
            return "no box";
        // Only the text before the first '.', so "Failed. Try again" prints as "Failed".
        string text = "box '" + box.titleLabel.text + ": " + box.contentLabel.text.Split('.')[0] + "'";
        box.OnOkClick();
        return text;
    }

    static void FacebookTraces(string build)
    {
        // The count before the traces, so only the records they add are printed.
        int before = Facebook.Unity.FB.Records.Count;
        TrackEvent.Instance.TraceEventToFB("Stronghold Level", "level", "6");
        TrackEvent.Instance.TracePurchaseToFB(4.99f, "USD");
        Program.Show(build + ": TraceEventToFB(Stronghold Level), TracePurchaseToFB(4.99, USD)", "FB [" + string.Join("; ", Facebook.Unity.FB.Records.GetRange(before, Facebook.Unity.FB.Records.Count - before)) + "]");
    }

    static string Settings(string defines)
    {
        // Loads the bundled settings and replaces only their defines array, returning JSON for
        // SettingReader.Load.
        JsonNode settings = JsonNode.Parse(Resources.Load<TextAsset>("Settings/settings").text);
        settings["defines"] = JsonNode.Parse(defines);
        return settings.ToJsonString();
    }
}
