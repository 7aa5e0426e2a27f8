/*
 * Drives the account manager through one scripted run on a fresh device and prints each outcome
 * through Program.Show. Run resets the game server, points persistent data at a temp folder named
 * for this process, boots, and then works through binding prompts, bind and unbind, player info,
 * verification timing, review prompts, certification, deep links, gifts, channel checks, the help
 * desk and failed logins. The steps run in a fixed order because each one reads state the earlier
 * ones left. The helpers turn live state into short text. Sent reports only the server actions
 * since its previous call by advancing the shared seen counter.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Funplus;
using UI;
using UnityEngine;
using T = Funplus.FunplusAccountType;

/// <summary>
/// The account binding, prompt and player info jobs.
/// </summary>
static class AccountJobs
{
    /// <summary>
    /// Index in GameServer.Instance.Received of the first action not yet reported. Run sets it
    /// after booting, and Sent moves it to the list's count on every call.
    /// </summary>
    static int seen;

    public static void Run()
    {
        // a new device: a guest with nothing bound
        Program.Relaunch();
        // The server is reset before Boot so the boot loads fresh server state rather than state
        // left by an earlier group.
        GameServer.Reset();
        // A folder unique to this process, so data saved under persistentDataPath by other runs is
        // not picked up and the guest starts with nothing bound.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example-accounts-" + Environment.ProcessId);
        Program.Boot();
        AccountManager am = AccountManager.Instance;
        UIManager ui = UIManager.inst;
        // Starts Sent's window after the boot, so its output lists only actions caused by the
        // steps below.
        seen = GameServer.Instance.Received.Count;

        // prompts, then bind and unbind
        am.ShowBindPop();
        Program.Show("ShowBindPop() as guest " + am.FunplusID + " (nothing bound)", Screens());
        // SendMessage calls the popup's click handler by name. The two frames let frame-driven
        // work finish before the results are read.
        ui.Popups[0].SendMessage("OnGoogleClick");
        EngineHost.Frames(2);
        Program.Show("BindAccountPopup: Google click (BindAccount(GooglePlus))", Bound(T.FPAccountTypeGooglePlus) + ", sent " + Sent() + ", toast " + Toast());
        am.BindAccount(T.FPAccountTypeFacebook);
        EngineHost.Frames(3);
        Program.Show("BindAccount(Facebook)", Bound(T.FPAccountTypeFacebook) + " " + am.FacebookUser.GetEmail() + ", sent " + Sent() + ", toast " + Toast() + ", server accounts " + ServerAccounts());
        am.CheckAccountType();
        EngineHost.Frames(2);
        Program.Show("CheckAccountType() signed in as " + AccountType(), "sent " + Sent());
        am.ShowBindPop();
        Program.Show("ShowBindPop() with accounts bound", Screens());
        Program.Show("IsLastBind(Facebook) with two bound", am.IsLastBind(T.FPAccountTypeFacebook));
        foreach (T t in new[] { T.FPAccountTypeFacebook, T.FPAccountTypeGooglePlus, T.FPAccountTypeVK, T.FPAccountTypeGameCenter, T.FPAccountTypeWechat, T.FPAccountTypeEmail })
            Program.Show("GetTypeName / GetIcon(" + t + ")", "'" + am.GetTypeName(t) + "' " + am.GetIcon(t));
        // The key is built before the unbind so the check afterwards shows whether the cached
        // Google name for this FunplusID outlives UnBindAccount.
        string nameKey = "googlePlus_" + am.FunplusID + "_accountName";
        am.UnBindAccount(T.FPAccountTypeGooglePlus);
        EngineHost.Frames(2);
        Program.Show("UnBindAccount(GooglePlus)", Bound(T.FPAccountTypeGooglePlus) + ", cached name kept " + PlayerPrefs.HasKey(nameKey) + ", sent " + Sent() + ", server accounts " + ServerAccounts() + ", IsLastBind(Facebook) " + am.IsLastBind(T.FPAccountTypeFacebook));
        am.BindAccount(T.FPAccountTypeEmail);
        EngineHost.Frames(2);
        Program.Show("BindAccount(Email) fails", Box(true));
        // vk_77 is added so that UnBindAccount(VK) targets a listed account. Box(true) prints the
        // resulting confirmation box and closes it.
        am.AddAccount("vk_77", "vk", 0);
        am.UnBindAccount(T.FPAccountTypeVK);
        EngineHost.Frames(2);
        Program.Show("server lists vk_77 (AddAccount), UnBindAccount(VK) fails", Box(true));
        // After ClearAccounts, CheckAccountType gets three frames, and Bound(Facebook) shows
        // whether the Facebook binding comes back.
        am.ClearAccounts();
        am.CheckAccountType();
        EngineHost.Frames(3);
        Program.Show("ClearAccounts(), CheckAccountType() signed in as " + AccountType(), Bound(T.FPAccountTypeFacebook) + ", sent " + Sent());

        // player info: VIP level and identity from the server, push token
        FunplusSdk.Instance.SimulatePushToken("token-42");
        EngineHost.Frame();
        am.NeedPathCheck = true;
        am.LogUserInfo();
        // Only the first six entries the SDK was given are printed.
        Program.Show("LogUserInfo() (server vip_level 2, identity_required 1, push token)", "sent " + Sent() + ", IsVerification " + am.IsVerification() + ", SDK told " + string.Join(" ", FunplusSdk.Instance.LastUserInfo.Take(6)));
        Program.Show("GetUserInfo()", string.Join(", ", am.GetUserInfo().Select(p => p.Key + "=" + p.Value)));

        // verification: stronghold 6, two hours apart
        am.ShowVerification();
        Program.Show("ShowVerification() at stronghold " + CityManager.inst.mStronghold.mLevel, Screens());
        ui.CloseDlg();
        // Calling again at once, then an hour later, shows whether a prompt is held back inside
        // the two-hour wait.
        am.ShowVerification();
        EngineHost.RunFor(3600, 60);
        am.ShowVerification();
        Program.Show("ShowVerification() again at once and an hour on", Screens());
        EngineHost.RunFor(3600, 60);
        am.ShowVerification();
        Program.Show("ShowVerification() two hours on", Screens());
        ui.CloseDlg();

        // review prompt at 10, 13, 16, once each
        foreach (int level in new[] { 10, 10, 11, 13, 16 })
        {
            // The level is written straight onto the stronghold before each call. 10 appears
            // twice, so the second call shows whether the stored recommend_10 record stops a
            // repeat.
            CityManager.inst.mStronghold.mLevel = level;
            am.ShowRecommendReview();
            // LastOrDefault gives null when no popup is up, and Unity's bool conversion below then
            // skips the close.
            Popup shown = ui.Popups.LastOrDefault();
            Program.Show("ShowRecommendReview() at stronghold " + level, Screens() + ", recommend_" + level + " = " + PlayerPrefsEx.GetIntByUid("recommend_" + level));
            if (shown)
                shown.SendMessage("OnCloseClick");
        }

        // certification
        am.ShowCertifying();
        Program.Show("ShowCertifying() before", Screens());
        // The value is passed with spaces around it to show how padded input is read.
        am.SetCertifyingRequired(" 1 ");
        am.ShowCertifying();
        Program.Show("SetCertifyingRequired(\" 1 \"), ShowCertifying()", Screens());
        ui.ClosePopup(ui.Popups[0].ID);

        // deep links: one arriving while running restarts Lite, then opens its screen once
        int loads = Loads();
        // vk_78 exists only on the client. If IsBind(VK) still holds after the restart, accounts
        // were not refetched, which the label reads as a Lite reload.
        am.AddAccount("vk_78", "vk", 0);
        FunplusSdk.Instance.SimulateDeepLink("game://open?page=1");
        EngineHost.Frames(2);
        Program.Show("AddAccount vk_78 (client only), deep link page=1 while running, 2 frames", "ready " + GameEngine.IsReady() + ", player loads +" + (Loads() - loads) + ", vk_78 kept (a Lite reload) " + am.IsBind(T.FPAccountTypeVK));
        // The two CheckDeepLink calls run left to right in one expression, showing whether the
        // first call consumes the pending link.
        Program.Show("CheckDeepLink() without an alliance, again", am.CheckDeepLink() + " " + Screens() + ", " + am.CheckDeepLink());
        ((Hashtable)GameServer.Instance.State["user"])["alliance_id"] = 55;
        FunplusSdk.Instance.SimulateDeepLink("game://open?page=1");
        EngineHost.Frames(2);
        Program.Show("CheckDeepLink() page=1 in alliance 55", am.CheckDeepLink() + " " + Screens());
        FunplusSdk.Instance.SimulateDeepLink("game://open?page=2");
        EngineHost.Frames(2);
        Program.Show("CheckDeepLink() page=2", am.CheckDeepLink() + " " + Screens());
        ui.CloseDlg();

        // gifts, channels, help desk
        am.AddGift("welcome", "100");
        am.AddGift("event", "local");
        FunplusSdk.Instance.SimulateGift("event", "sdk");
        FunplusSdk.Instance.SimulateGift("invite", "7");
        EngineHost.Frame();
        Program.Show("Gift (AddGift welcome, event; SDK event, invite)", string.Join(", ", am.Gift.Select(p => p.Key + "=" + p.Value)));
        Program.Show("CanShowVK / HelpShift / Facebook / GoolgePlay / Wechat (language en)", CanShow());
        // The language is changed straight on PlayerData with no restart, and CanShow is re-read
        // each time.
        PlayerData.inst.userData.language = "ru";
        Program.Show("... player's language ru", CanShow());
        PlayerData.inst.userData.language = "zh-CN";
        Program.Show("... player's language zh-CN", CanShow());
        FunplusSdk.Instance.SimulateHelpshiftMessage();
        EngineHost.Frame();
        Program.Show("help desk reply (OnHelpShiftCallBack)", "HelpShift " + am.HelpShift + ", toast " + Toast());
        am.ShowFASQs();
        am.ShowConversation();
        Program.Show("ShowFASQs(), ShowConversation()", string.Join(", ", FunplusHelpshift.Instance.Records));

        // a failed login: restart or quit
        am.Login(T.FPAccountTypeEmail);
        EngineHost.Frame();
        Program.Show("a failed login (Login(Email))", Box(false));
        ui.Popups[0].SendMessage("OnCancelClick");
        Program.Show("QUIT clicked", "Application quit " + Application.HasQuit);
        // The quit flag is cleared so the second attempt starts from a state that has not quit.
        Application.HasQuit = false;
        am.Login(T.FPAccountTypeEmail);
        EngineHost.Frame();
        // The snapshot is taken after the second failure and before RESTART, so only reloads
        // caused by the click are counted.
        loads = Loads();
        ui.Popups[0].SendMessage("OnOkClick");
        Program.Show("failed again, RESTART clicked", Program.RunUntilReady() + " frame(s), player loads +" + (Loads() - loads) + ", " + Screens());
    }

    /// <summary>
    /// IsBind and the cached name for one account type, in the form "IsBind True 'name'".
    /// </summary>
    static string Bound(T t)
    {
        return "IsBind " + AccountManager.Instance.IsBind(t) + " '" + AccountManager.Instance.GetAccountName(t) + "'";
    }

    /// <summary>
    /// Reads the session type stored as an int and casts it to the enum. A missing key gives
    /// GetInt's default of 0, and a value with no enum member prints as a bare number.
    /// </summary>
    static string AccountType()
    {
        return ((T)PlayerPrefs.GetInt("funplus_account_session_type")).ToString();
    }

    /// <summary>
    /// Five flags, always in the order VK, HelpShift, Facebook, GoolgePlay, Wechat.
    /// </summary>
    static string CanShow()
    {
        AccountManager am = AccountManager.Instance;
        return am.CanShowVK() + " " + am.CanShowHelpShift() + " " + am.CanShowFacebook() + " " + am.CanShowGoolgePlay() + " " + am.CanShowWechat();
    }

    /// <summary>The actions the server got since the last call.</summary>
    static string Sent()
    {
        // GetRange(seen, Count - seen) takes the new tail. For example, with seen 5 and 8 actions
        // it returns actions 5 to 7 and sets seen to 8. A second call with nothing new then prints
        // "[]".
        ArrayList got = GameServer.Instance.Received;
        string text = string.Join(" ", got.GetRange(seen, got.Count - seen).ToArray());
        seen = got.Count;
        return "[" + text + "]";
    }

    static int Loads()
    {
        return GameServer.Instance.Received.Cast<string>().Count(a => a == GameEngine.LOAD_ACTION);
    }

    static string ServerAccounts()
    {
        // Each server account as "type:name", in the order the server state holds them.
        return string.Join(" ", ((ArrayList)GameServer.Instance.State["accounts"]).Cast<Hashtable>().Select(a => a["account_type"] + ":" + a["account_name"]));
    }

    static string Toast()
    {
        // Prints '' when no toast was shown, because LastOrDefault yields null and null
        // concatenates as empty.
        return "'" + UIManager.inst.toast.Shown.LastOrDefault() + "'";
    }

    static string Screens()
    {
        UIDialog dlg = UIManager.inst.CurrentDlg;
        // Popup names in list order, then the current dialog's name, or "none" when there is no
        // dialog.
        return "popups [" + string.Join(" ", UIManager.inst.Popups.Select(p => p.name)) + "], dialog " + (dlg ? dlg.name : "none");
    }

    /// <summary>What the confirmation box shows; close clicks its close button.</summary>
    static string Box(bool close)
    {
        // Takes the last popup and expects it to be a ChooseConfirmationBox. The cancel label
        // appears only while the cancel button is active, for example "box 'T': 'C' [OK]
        // [Cancel]". The text is read before the box is closed.
        ChooseConfirmationBox box = UIManager.inst.Popups.Last() as ChooseConfirmationBox;
        string text = "box '" + box.titleLabel.text + "': '" + box.contentLabel.text + "' [" + box.okLabel.text + (box.cancelButton.activeSelf ? "] [" + box.cancelLabel.text : "") + "]";
        if (close)
            box.OnCloseClick();
        return text;
    }
}
