/*
 * Tests the start sequence: booting GameEngine signs a guest in, loads the player from the
 * server's sample state and reports ready once EngineHost has run enough frames. Relaunch keeps
 * only the persistent path between World resets, which is how account ids and saved sessions are
 * checked to survive a new run. Other tests cover Lite and Deep restarts and the account calls
 * that change the session. They also check how the language is chosen between device and player,
 * and how the settings defines select the channel, payment wrapper and tracking flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Funplus;
using UnityEngine;
using Xunit;

public class StartTests
{
    public StartTests()
    {
        World.Reset();
    }

    static void Boot()
    {
        new GameObject("Boot").AddComponent<GameEngine>();
        Frames();
    }

    /// <summary>Runs frames (at least one) until the game is ready.</summary>
    static void Frames()
    {
        // The do-while always runs one frame even when the game already reads ready, so a restart
        // marked just before is picked up; it stops after 50 frames and fails if the game never
        // got ready.
        int frames = 0;
        do
        {
            EngineHost.Frame();
        } while (!GameEngine.IsReady() && ++frames < 50);
        Assert.True(GameEngine.IsReady());
    }

    /// <summary>A new run of the app on the same device: same PlayerPrefs, fresh everything else.</summary>
    static void Relaunch()
    {
        // The path is read before the reset and set back after it, so the next boot uses the
        // previous run's persistent path.
        string path = Application.persistentDataPath;
        World.Reset();
        Application.persistentDataPath = path;
    }

    static Hashtable State(string key)
    {
        // Sections of the server state are live Hashtables, so edits through them change what the
        // next load returns.
        return (Hashtable)GameServer.Instance.State[key];
    }

    [Fact]
    public void FirstStartSignsInAGuestAndLoadsThePlayer()
    {
        Boot();
        AccountManager am = AccountManager.Instance;
        Assert.Equal(GameEngine.GameMode.CityMode, GameEngine.Instance.CurrentGameMode);
        Assert.StartsWith("guest_", am.FunplusID);
        // Values come from the server sample: uid 1001, stronghold 6 in kingdom 12, no payments
        // yet.
        Assert.Equal(1001, PlayerData.inst.uid);
        Assert.Equal("Commander", PlayerData.inst.userData.userName);
        // The player's user data is the very record held in the user table, not a copy.
        Assert.Same(PlayerData.inst.userData, DB.DBManager.inst.DB_User.Get(1001));
        Assert.NotNull(DB.DBManager.inst.DB_hero.Get(1001));
        Assert.Equal(6, PlayerData.inst.CityData.mStronghold.mLevel);
        Assert.Equal(12, PlayerData.inst.playerCityData.cityLocation.K);
        Assert.Equal(0, DB.DBManager.inst.DB_Stats.Get("pay_count").count);
        int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // Server time starts within five seconds of the wall clock and moves with the host's time:
        // 10 seconds later it lies 5 to 15 seconds past the start.
        Assert.InRange(NetServerTime.inst.ServerTimestamp, now - 5, now + 5);
        EngineHost.RunFor(10);
        Assert.InRange(NetServerTime.inst.ServerTimestamp, now + 5, now + 15);
        // the start stays across scene loads
        EngineHost.LoadScene();
        EngineHost.Frame();
        Assert.True(GameEngine.IsReady());
    }

    [Fact]
    public void AccountIdIsMadeOnceAndReadBackAfterARestart()
    {
        Boot();
        string id = AccountManager.Instance.AccountId;
        // The first account id is the device id; after ChangeAccount and a relaunch the new id is
        // read back instead.
        Assert.Equal(NativeManager.inst.DeviceId, id);
        Relaunch();
        Boot();
        Assert.Equal(id, AccountManager.Instance.AccountId);
        AccountManager.Instance.ChangeAccount("other-device");
        // Waits until the game is ready again after ChangeAccount before relaunching.
        Frames();
        Relaunch();
        Boot();
        Assert.Equal("other-device", AccountManager.Instance.AccountId);
    }

    [Fact]
    public void DeepRestartRerunsTheStartAndLiteOnlyReloadsThePlayer()
    {
        ArrayList accounts = (ArrayList)GameServer.Instance.State["accounts"];
        // A googlePlus entry in the server's accounts list makes the account read as bound after
        // sign-in.
        Hashtable bound = new Hashtable { { "account_name", "gp_1" }, { "account_type", "googlePlus" }, { "ctime", 1700000000 } };
        accounts.Add(bound);
        Boot();
        Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeGooglePlus));

        // the server drops the binding and raises the stronghold: a Lite restart reloads the
        // player's data only, so the binding cached at sign-in stays
        accounts.Remove(bound);
        State("city")["stronghold_level"] = 7;
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Lite);
        // The Lite restart is only marked; the old level stays until the next frames run it.
        Assert.Equal(6, CityManager.inst.mStronghold.mLevel);
        Frames();
        Assert.Equal(7, CityManager.inst.mStronghold.mLevel);
        Assert.True(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeGooglePlus));

        // a Deep restart signs in again, which drops the cache before the player's data refills it
        State("city")["stronghold_level"] = 8;
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Deep);
        Frames();
        Assert.Equal(8, CityManager.inst.mStronghold.mLevel);
        Assert.False(AccountManager.Instance.IsBind(FunplusAccountType.FPAccountTypeGooglePlus));
    }

    [Fact]
    public void ASecondStartReopensTheSavedSession()
    {
        Boot();
        string fpid = AccountManager.Instance.FunplusID;
        string key = AccountManager.Instance.SessionKey;
        Relaunch();
        Boot();
        // Both the id and the session key match after relaunch, so the saved session is reopened
        // instead of a new guest.
        Assert.Equal(fpid, AccountManager.Instance.FunplusID);
        Assert.Equal(key, AccountManager.Instance.SessionKey);
    }

    [Fact]
    public void SignInCallsChangeTheSessionAndReloadTheGame()
    {
        Boot();
        AccountManager am = AccountManager.Instance;
        string first = am.FunplusID;
        am.Login("cmdr@example.com", "secret");
        // Two frames are enough for the login to switch the session and reload back to ready.
        EngineHost.Frames(2);
        Assert.Equal("cmdr@example.com", am.AccountEmail);
        Assert.DoesNotContain("guest_", am.FunplusID);
        Assert.True(GameEngine.IsReady());

        am.Signup();
        EngineHost.Frames(2);
        string guest = am.FunplusID;
        Assert.StartsWith("guest_", guest);
        // Signup makes a new guest, distinct from the first one.
        Assert.NotEqual(first, guest);

        // logging out restarts deep, and the start signs the device's guest in again
        am.LogoutNow();
        EngineHost.Frames(2);
        // Two frames into the deep restart the game is not ready yet; Frames then waits for the
        // start to finish.
        Assert.False(GameEngine.IsReady());
        Frames();
        Assert.Equal(guest, am.FunplusID);

        am.SwitchAccount(FunplusAccountType.FPAccountTypeGooglePlus);
        EngineHost.Frames(2);
        Assert.True(GameEngine.IsReady());
        Assert.NotEqual(guest, am.FunplusID);
        // Switching to Google Plus gives a non-guest id and binds that account type.
        Assert.True(am.IsBind(FunplusAccountType.FPAccountTypeGooglePlus));

        am.ForgotPW("cmdr@example.com");
        Assert.Equal("cmdr@example.com", FunplusAccount.Instance.LastResetPasswordEmail);
        am.ShowUserCenter();
        Assert.Equal(1, FunplusAccount.Instance.UserCenterShown);
        am.GetGaid();
        EngineHost.Frame();
        // GetGaid fills Gaid on the following frame.
        Assert.NotEmpty(am.Gaid);
    }

    [Fact]
    public void LogoutBeforeTheGameIsReadyIsReported()
    {
        List<string> logs = new List<string>();
        Application.LogCallback log = (text, trace, type) => logs.Add(text);
        Application.logMessageReceived += log;
        new GameObject("Boot").AddComponent<GameEngine>();
        // Three frames leave the start unfinished, so the logout runs before the game is ready.
        EngineHost.Frames(3);
        Assert.False(GameEngine.IsReady());
        AccountManager.Instance.LogoutNow();
        // The handler is removed before asserting, so it does not outlive the test.
        Application.logMessageReceived -= log;
        Assert.Contains(logs, l => l.Contains("Logout_Start"));
    }

    [Fact]
    public void LanguageIsThePlayersOnceLoadedElseTheDevices()
    {
        Application.systemLanguage = SystemLanguage.ChineseTraditional;
        // Before any player loads, the device language decides: ChineseTraditional maps to zh-TW
        // and Unknown to en.
        Assert.Equal("zh-TW", Language.Instance.GetLocalizationLanguage());
        Application.systemLanguage = SystemLanguage.Unknown;
        Assert.Equal("en", Language.Instance.GetLocalizationLanguage());
        State("user")["language"] = "ru";
        Boot();
        // After boot the player's stored ru wins over the device, which also lets CanShowVK return
        // true.
        Assert.Equal("ru", Language.Instance.GetLocalizationLanguage());
        Assert.True(AccountManager.Instance.CanShowVK());
    }

    [Fact]
    public void BuildFlavoursFollowTheSettingsDefines()
    {
        // before the settings load, the channels read as not known
        Assert.Equal("errorIAPChannel", CustomDefine.GetIAPChannel());
        Assert.Equal("", CustomDefine.GetSeverChannel());
        Assert.Equal("gog.global.prod", CustomDefine.GetRUMTag());
        // The shipped settings have no defines: no channel, no payment wrapper, and googleplay as
        // the server channel.
        SettingReader.Instance.Load();
        Assert.Equal(CustomDefine.ChannelEnum.None, CustomDefine.Channel);
        Assert.Null(CustomDefine.PaymentWrapper);
        Assert.Equal("googleplay", CustomDefine.GetSeverChannel());
        Assert.Equal(new[] { "adjapptoken01", "production" }, CustomDefine.GetAdjustInfo());
        Assert.Equal("global", CustomDefine.GetVersionFlag());
        Assert.Equal("", CustomDefine.GetSDKFlag());
        Assert.False(CustomDefine.IsReYunEnable());
        string shipped = Resources.Load<TextAsset>("Settings/settings").text;
        var cases = new (string define, CustomDefine.ChannelEnum channel, bool cn, bool reYun, Type wrapper)[]
        {
            ("android_u8", CustomDefine.ChannelEnum.U8, true, false, typeof(U8IapAndroid)),
            ("android_taptap_reyun", CustomDefine.ChannelEnum.TAPTAP, true, true, typeof(AlipayWechatAndroid)),
            ("ios_jp", CustomDefine.ChannelEnum.IOSJP, false, false, typeof(AlipayWechatAndroid)),
            ("android_t2_t3", CustomDefine.ChannelEnum.GooglePlay_T2T3, false, false, null),
            ("gog_global_gp_shadow_01", CustomDefine.ChannelEnum.MJ1, false, false, null),
        };
        foreach (var c in cases)
        {
            // Each case rewrites the shipped settings with one define, a rumTag and a ReYun block,
            // then reloads them and checks every flag derived from them.
            JsonNode settings = JsonNode.Parse(shipped);
            settings["defines"] = new JsonArray(c.define);
            settings["rumTag"] = "gog.x";
            settings["reYun"] = new JsonObject { ["isEnable"] = c.reYun, ["appToken"] = c.reYun ? "ry1" : "" };
            SettingReader.Instance.Load(settings.ToJsonString());
            Assert.Equal(c.channel, CustomDefine.Channel);
            // Every listed define counts as a special channel.
            Assert.True(CustomDefine.IsSpecialChannel());
            Assert.Equal(c.cn, CustomDefine.IsCNDefine());
            Assert.Equal(c.reYun, CustomDefine.IsiOSCNReYun());
            Assert.Equal(c.reYun, CustomDefine.IsReYunEnable());
            Assert.Equal(c.reYun ? "ry1" : "", CustomDefine.GetReYunAppToken());
            Assert.Equal(c.wrapper, CustomDefine.PaymentWrapper == null ? null : CustomDefine.PaymentWrapper.GetType());
            // Only android_u8 changes the server channel, to u8_default.
            Assert.Equal(c.define == "android_u8" ? "u8_default" : "googleplay", CustomDefine.GetSeverChannel());
            // The RUM tag appends .prod to rumTag, so gog.x gives gog.x.prod.
            Assert.Equal("gog.x.prod", CustomDefine.GetRUMTag());
        }
    }
}
