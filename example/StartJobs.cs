/*
 * Drives the game's boot, restart, sign-in and build-settings paths and prints what each one
 * leaves behind. Relaunch resets the engine and drops the singletons while PlayerPrefs and
 * GameServer stay, so AccountManager.Instance is read again after each relaunch. Loads counts the
 * player:load requests GameServer has received, and its growth shows which steps reloaded the
 * player. The flavour part overlays one build's define, channel, RUM tag and ReYun token on the
 * shipped settings, then loads the shipped settings again at the end so later jobs see them.
 */
using System.Collections;
using System.Text.Json.Nodes;
using Funplus;
using UnityEngine;

/// <summary>
/// The start, sign-in and build flavour jobs.
/// </summary>
static class StartJobs
{
    public static void Run()
    {
        // start: a new device boots, signs in and loads the player; restarts reload
        Program.Relaunch();
        // Boot gives the number of frames run, which RunUntilReady stops at 300 even if the game
        // never gets ready.
        int frames = Program.Boot();
        AccountManager am = AccountManager.Instance;
        Program.Show("boot object with GameEngine, frames until IsReady()", frames + " frames, " + GameEngine.Instance.CurrentGameMode + ", player " + PlayerData.inst.uid + " " + PlayerData.inst.userData.userName + ", stronghold " + CityManager.inst.mStronghold.mLevel + ", pay_count " + DB.DBManager.inst.DB_Stats.Get("pay_count").count + ", server time " + NetServerTime.inst.ServerTimestamp);
        Program.Show("AccountId on device " + NativeManager.inst.DeviceId + " (" + NativeManager.inst.GetOS() + ", " + Language.Instance.GetLocalizationLanguage() + ")", am.AccountId);
        ((Hashtable)GameServer.Instance.State["city"])["stronghold_level"] = 7;
        // GameEngine.Update picks the mark up on the next frame; Deep reruns the whole start,
        // including sign-in, before the player is loaded.
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Deep);
        Program.Show("server sets stronghold 7, MarkRestartGame(Deep)", Program.RunUntilReady() + " frame(s), stronghold " + CityManager.inst.mStronghold.mLevel + ", player loads " + Loads());
        // Lite skips settings and sign-in and sends only the player:load request.
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Lite);
        Program.Show("MarkRestartGame(Lite)", Program.RunUntilReady() + " frame(s), ready " + GameEngine.IsReady() + ", player loads " + Loads());

        // sign-in: the first start made an express guest; a new run reopens the saved session
        string guest = am.FunplusID + " / " + am.SessionKey;
        Program.Show("first start: FunplusID / SessionKey", guest);
        Program.Relaunch();
        Program.Boot();
        // The reference from before the relaunch is replaced with the current instance.
        am = AccountManager.Instance;
        Program.Show("second start (new boot object, same PlayerPrefs): FunplusID / SessionKey, AccountId", am.FunplusID + " / " + am.SessionKey + ", " + am.AccountId);
        am.Login("cmdr@example.com", "secret");
        EngineHost.Frames(2);
        Program.Show("Login(\"cmdr@example.com\", \"secret\")", am.FunplusID + " " + am.AccountEmail + ", ready " + GameEngine.IsReady());
        am.Signup();
        EngineHost.Frames(2);
        Program.Show("Signup()", am.FunplusID);
        am.LogoutNow();
        EngineHost.Frames(2);
        // The two frames already run after LogoutNow are added to the ones RunUntilReady reports.
        Program.Show("LogoutNow(), frames until ready again", (2 + Program.RunUntilReady()) + " frames, " + am.FunplusID + ", player loads " + Loads());
        am.SwitchAccount(FunplusAccountType.FPAccountTypeGooglePlus);
        EngineHost.Frames(2);
        Program.Show("SwitchAccount(GooglePlus), restart", am.FunplusID + ", IsBind(GooglePlus) " + am.IsBind(FunplusAccountType.FPAccountTypeGooglePlus) + " " + am.GetAccountName(FunplusAccountType.FPAccountTypeGooglePlus));
        am.ForgotPW("cmdr@example.com");
        Program.Show("ForgotPW(\"cmdr@example.com\")", "reset mail for " + FunplusAccount.Instance.LastResetPasswordEmail);
        am.ShowUserCenter();
        Program.Show("ShowUserCenter()", "user center shown " + FunplusAccount.Instance.UserCenterShown + " time(s)");
        am.GetGaid();
        // One frame runs before Gaid is read.
        EngineHost.Frame();
        Program.Show("GetGaid()", am.Gaid);

        // build flavours
        Program.Relaunch();
        // Shown right after the relaunch, before any settings load, to print CustomDefine's
        // answers with nothing read.
        ShowFlavour("settings not loaded yet");
        // The shipped text is kept so that each flavour starts from the same base rather than from
        // the previous flavour.
        string shipped = Resources.Load<TextAsset>("Settings/settings").text;
        SettingReader.Instance.Load();
        ShowFlavour("shipped settings");
        Flavour(shipped, "android_u8", "u8", "gog.cn.u8", null);
        Flavour(shipped, "android_taptap_reyun", "taptap", "gog.cn", "rytaptap01");
        Flavour(shipped, "ios_jp", "appstore_jp", "gog.jp", null);
        Flavour(shipped, "android_t2_t3", "googleplay_t2t3", "gog.t2t3", null);
        Flavour(shipped, "gog_global_gp_shadow_01", "googleplay_mj1", "gog.mj1", null);
        // Restores the shipped settings after the last flavour.
        SettingReader.Instance.Load();
    }

    /// <summary>
    /// Counts the entries in GameServer's received list that equal LOAD_ACTION; each entry is cast
    /// to string.
    /// </summary>
    static int Loads()
    {
        int count = 0;
        foreach (object action in GameServer.Instance.Received)
        {
            if ((string)action == GameEngine.LOAD_ACTION)
                count++;
        }
        return count;
    }

    /// <summary>
    /// The shipped settings with one define and that build's channel, RUM tag and ReYun token.
    /// </summary>
    static void Flavour(string shipped, string define, string channel, string rumTag, string reYunToken)
    {
        // Parsed again on each call so that no change from one flavour carries into the next.
        JsonNode settings = JsonNode.Parse(shipped);
        // Replaces the whole defines list with a single entry, so only this one define is set.
        settings["defines"] = new JsonArray(define);
        settings["serverChannel"] = channel;
        // The server channel and the IAP channel both get the same value.
        settings["iapChannel"] = channel;
        settings["rumTag"] = rumTag;
        settings["versionFlag"] = define;
        // isEnable is true only when a token is given. For example, "rytaptap01" gives true with
        // that token, and null gives false with an empty token.
        settings["reYun"] = new JsonObject { ["isEnable"] = reYunToken != null, ["appToken"] = reYunToken ?? "" };
        SettingReader.Instance.Load(settings.ToJsonString());
        ShowFlavour("define " + define + ", channel " + channel + ", rumTag " + rumTag + ", reYun " + (reYunToken ?? "off"));
    }

    static void ShowFlavour(string settings)
    {
        // A null wrapper is printed as "default store".
        BasePaymentWrapper wrapper = CustomDefine.PaymentWrapper;
        Program.Show("CustomDefine under " + settings, "Channel " + CustomDefine.Channel + ", CN " + CustomDefine.IsCNDefine() + ", iOSCNReYun " + CustomDefine.IsiOSCNReYun()
            + ", special " + CustomDefine.IsSpecialChannel() + ", wrapper " + (wrapper == null ? "default store" : wrapper.GetType().Name)
            + ", server '" + CustomDefine.GetSeverChannel() + "', iap " + CustomDefine.GetIAPChannel() + ", rum " + CustomDefine.GetRUMTag()
            + ", adjust [" + string.Join(" ", CustomDefine.GetAdjustInfo()) + "], version '" + CustomDefine.GetVersionFlag() + "', sdk '" + CustomDefine.GetSDKFlag()
            + "', reyun " + CustomDefine.IsReYunEnable() + " '" + CustomDefine.GetReYunAppToken() + "'");
    }
}
