/*
 * Drives AccountManager and UIManager through a booted GameEngine. GameServer records each request
 * and holds the account and user state, and FunplusSdk raises platform events on demand. Each test
 * rebuilds the world, then advances the engine by explicit frames after every asynchronous step,
 * because requests and callbacks only complete as frames run. Assertions read server state,
 * popups, toasts, dialogs and PlayerPrefs, so every expectation is something a player or the
 * server would observe.
 */
using System.Collections;
using System.Linq;
using Funplus;
using UI;
using UnityEngine;
using Xunit;
using T = Funplus.FunplusAccountType;

public class AccountTests
{
    /// <summary>
    /// Captured only after Ready, so the fields hold the managers of this test's own boot.
    /// </summary>
    AccountManager am;
    UIManager ui;

    /// <summary>
    /// Rebuilds the world and boots a GameEngine on a new object before every test; Ready must
    /// finish before the managers are read.
    /// </summary>
    public AccountTests()
    {
        World.Reset();
        new GameObject("Boot").AddComponent<GameEngine>();
        Ready();
        am = AccountManager.Instance;
        ui = UIManager.inst;
    }

    static void Ready()
    {
        // The do-while always runs at least one frame, and ++frames < 50 stops after 50 frames
        // even if the engine never reports ready, so a stalled boot fails in the asserts instead
        // of hanging.
        int frames = 0;
        do
        {
            EngineHost.Frame();
        } while (!GameEngine.IsReady() && ++frames < 50);
    }

    static ArrayList Received
    {
        get { return GameServer.Instance.Received; }
    }

    static string ServerAccounts()
    {
        // Formats the server's accounts list as space-separated type:name pairs in list order,
        // e.g. "facebook:facebook_100003".
        return string.Join(" ", ((ArrayList)GameServer.Instance.State["accounts"]).Cast<Hashtable>().Select(a => a["account_type"] + ":" + a["account_name"]));
    }

    static ChooseConfirmationBox Box()
    {
        // The most recently opened popup, or null if it is not a ChooseConfirmationBox; Last
        // throws when no popup is open.
        return UIManager.inst.Popups.Last() as ChooseConfirmationBox;
    }

    void Bind(T type)
    {
        am.BindAccount(type);
        // Three frames let the bind request reach the server and its reply be handled before the
        // test asserts.
        EngineHost.Frames(3);
    }

    [Fact]
    public void BindGoogleAndFacebookTellTheServerAndToast()
    {
        Bind(T.FPAccountTypeGooglePlus);
        Bind(T.FPAccountTypeFacebook);
        // Both binds reach the server, in the order they were made.
        Assert.Equal("googlePlus:googleplus_100002 facebook:facebook_100003", ServerAccounts());
        Assert.Equal("Facebook player 100003", am.GetAccountName(T.FPAccountTypeFacebook));
        Assert.Equal(new[] { "Account bound successfully.", "Account bound successfully." }, ui.toast.Shown);
        // With two accounts bound, Facebook is not the last one.
        Assert.False(am.IsLastBind(T.FPAccountTypeFacebook));
        Assert.Equal("icon_accout_google", am.GetIcon(T.FPAccountTypeGooglePlus));
        Assert.Equal("Google Play", am.GetTypeName(T.FPAccountTypeGooglePlus));
    }

    [Fact]
    public void UnbindTellsTheServerAndDropsCachedNames()
    {
        Bind(T.FPAccountTypeGooglePlus);
        Bind(T.FPAccountTypeFacebook);
        am.UnBindAccount(T.FPAccountTypeGooglePlus);
        EngineHost.Frames(2);
        Assert.False(am.IsBind(T.FPAccountTypeGooglePlus));
        // Unbinding also removes the cached name stored under type_FunplusID_accountName.
        Assert.False(PlayerPrefs.HasKey("googlePlus_" + am.FunplusID + "_accountName"));
        Assert.Equal("facebook:facebook_100003", ServerAccounts());
        // Only Facebook remains, so it now counts as the last bound account.
        Assert.True(am.IsLastBind(T.FPAccountTypeFacebook));
    }

    [Fact]
    public void FailedBindAndUnbindShowWarnings()
    {
        // Email binding fails, which surfaces as a NOTICE box carrying the failure text.
        Bind(T.FPAccountTypeEmail);
        Assert.Equal("NOTICE", Box().titleLabel.text);
        Assert.Equal("cannot bind FPAccountTypeEmail", Box().contentLabel.text);
        // Closing the box first keeps Box() pointing at the next popup.
        Box().OnOkClick();
        // An account added only locally; unbinding it fails and shows a Warning box with the
        // cancel button hidden.
        am.AddAccount("vk_1", "vk", 0);
        am.UnBindAccount(T.FPAccountTypeVK);
        EngineHost.Frames(2);
        Assert.Equal("Warning", Box().titleLabel.text);
        Assert.False(Box().cancelButton.activeSelf);
    }

    /// <summary>A Facebook bind is sent once: the entry it sent reads as synced.</summary>
    [Fact]
    public void CheckAccountTypeSendsOnlyUnsyncedBindings()
    {
        Bind(T.FPAccountTypeFacebook);
        // Snapshot of the request count, so the next check can be shown to send nothing for an
        // already synced binding.
        int sent = Received.Count;
        am.CheckAccountType();
        EngineHost.Frames(2);
        Assert.Equal(sent, Received.Count);
        // After ClearAccounts the check is expected to send player:bindAccount again and Facebook
        // to read as bound once more.
        am.ClearAccounts();
        am.CheckAccountType();
        EngineHost.Frames(2);
        Assert.Equal("player:bindAccount", Received[Received.Count - 1]);
        Assert.True(am.IsBind(T.FPAccountTypeFacebook));
    }

    [Fact]
    public void BindPopupShowsWhenNothingIsBoundAndBinds()
    {
        // With no account bound the bind popup opens; its Google button binds and closes it, and a
        // second ShowBindPop then shows nothing.
        am.ShowBindPop();
        ui.Popups[0].SendMessage("OnGoogleClick");
        EngineHost.Frames(2);
        Assert.Empty(ui.Popups);
        Assert.True(am.IsBind(T.FPAccountTypeGooglePlus));
        am.ShowBindPop();
        Assert.Empty(ui.Popups);
    }

    [Fact]
    public void VerificationWhenRequiredAtMostEveryTwoHours()
    {
        // Before LogUserInfo has loaded the user data, verification is not required and no dialog
        // opens.
        am.ShowVerification();
        Assert.Null(ui.CurrentDlg);
        am.LogUserInfo();
        am.ShowVerification();
        Assert.Equal("VerificationDlg(Clone)", ui.CurrentDlg.name);
        ui.CloseDlg();
        // 7000 seconds is short of two hours (7200), so the dialog stays closed; 200 more reach
        // 7200 and it opens again.
        EngineHost.RunFor(7000, 100);
        am.ShowVerification();
        Assert.Null(ui.CurrentDlg);
        EngineHost.RunFor(200, 100);
        am.ShowVerification();
        Assert.NotNull(ui.CurrentDlg);
    }

    [Fact]
    public void ReviewAtEachMilestoneOnceQueuedBehindAnOpenPopup()
    {
        // Level 10 is a review milestone: the prompt opens and recommend_10 is set to 1 for this
        // uid, so it does not reopen at that level.
        CityManager.inst.mStronghold.mLevel = 10;
        am.ShowRecommendReview();
        Assert.Equal(1, PlayerPrefsEx.GetIntByUid("recommend_10"));
        ui.Popups[0].SendMessage("OnCloseClick");
        am.ShowRecommendReview();
        Assert.Empty(ui.Popups);
        // With a warning box open, the level-13 prompt waits in the queue, so only one popup is
        // open until the box closes.
        Utils.ShowWarning("hi", ChooseConfirmationBox.ButtonState.OK_CENTER, null, null);
        CityManager.inst.mStronghold.mLevel = 13;
        am.ShowRecommendReview();
        Assert.Single(ui.Popups);
        Box().OnCloseClick();
        Assert.Equal("RecommendPopUp(Clone)", ui.Popups.Single().name);
        Assert.Equal(1, PlayerPrefsEx.GetIntByUid("recommend_13"));
    }

    [Fact]
    public void CertifyingShowsOnlyWhenRequired()
    {
        // The flag is read from a string: "0" means not required, while " 1 " with surrounding
        // spaces still counts as required.
        am.SetCertifyingRequired("0");
        am.ShowCertifying();
        Assert.Empty(ui.Popups);
        am.SetCertifyingRequired(" 1 ");
        am.ShowCertifying();
        Assert.Equal("VerificationPopup(Clone)", ui.Popups.Single().name);
    }

    [Fact]
    public void DeepLinkReloadsLiteThenOpensItsScreenOnce()
    {
        // A locally added VK account must survive the reload that the deep link triggers.
        am.AddAccount("vk_1", "vk", 0);
        ((Hashtable)GameServer.Instance.State["user"])["alliance_id"] = 5;
        // page=1 makes the reload copy alliance_id from server state into PlayerData;
        // CheckDeepLink then opens the alliance screen once and returns false afterwards.
        FunplusSdk.Instance.SimulateDeepLink("x://?page=1");
        EngineHost.Frames(2);
        Assert.Equal(5, PlayerData.inst.allianceId);
        Assert.True(am.IsBind(T.FPAccountTypeVK));
        Assert.True(am.CheckDeepLink());
        Assert.Equal("AllianceDlg(Clone)", ui.CurrentDlg.name);
        Assert.False(am.CheckDeepLink());
        ((Hashtable)GameServer.Instance.State["user"])["alliance_id"] = 0;
        FunplusSdk.Instance.SimulateDeepLink("x://?page=1");
        EngineHost.Frames(2);
        Assert.True(am.CheckDeepLink());
        Assert.Equal("AllianceJoinDlg(Clone)", ui.CurrentDlg.name);
        FunplusSdk.Instance.SimulateDeepLink("x://?page=2");
        EngineHost.Frames(2);
        am.CheckDeepLink();
        Assert.Equal("ActivityMainDlg(Clone)", ui.CurrentDlg.name);
    }

    [Fact]
    public void LogUserInfoReadsTheServerAndTellsTheSdk()
    {
        // The push token arrives through the SDK and needs one frame before LogUserInfo sends it
        // to the server.
        FunplusSdk.Instance.SimulatePushToken("t1");
        EngineHost.Frame();
        am.LogUserInfo();
        Assert.Equal("t1", GameServer.Instance.State["push_token"]);
        Assert.False(am.IsVerification());
        // The first six values handed to the SDK, joined by spaces; GetUserInfo returns the same
        // data as strings.
        Assert.Equal("12 1001 Commander 6 2 False", string.Join(" ", FunplusSdk.Instance.LastUserInfo.Take(6)));
        Assert.Equal("2", am.GetUserInfo()["vip"]);
        Assert.Equal("12", am.GetUserInfo()["serverId"]);
        // a host player whose user record is not in the table yet
        PlayerData.inst.userData = new DB.UserData { uid = 999 };
        // Without a matching user record, roleName and serverId both come back empty instead of
        // throwing.
        Assert.Equal(" ", am.GetUserInfo()["roleName"] + " " + am.GetUserInfo()["serverId"]);
    }

    [Fact]
    public void GiftsMergeWithLocalEntriesFirst()
    {
        // A local gift keeps its value when the SDK sends the same key, and keys that only the SDK
        // sends are appended after the local ones.
        am.AddGift("a", "local");
        FunplusSdk.Instance.SimulateGift("a", "sdk");
        FunplusSdk.Instance.SimulateGift("b", "2");
        EngineHost.Frame();
        Assert.Equal("a=local b=2", string.Join(" ", am.Gift.Select(p => p.Key + "=" + p.Value)));
    }

    [Fact]
    public void ChannelsFollowThePlayersLanguage()
    {
        // With the default language only Facebook and Google Play show; "ru" adds VK and "zh-TW"
        // adds HelpShift.
        Assert.False(am.CanShowVK() || am.CanShowHelpShift() || am.CanShowWechat());
        Assert.True(am.CanShowFacebook() && am.CanShowGoolgePlay());
        PlayerData.inst.userData.language = "ru";
        Assert.True(am.CanShowVK());
        PlayerData.inst.userData.language = "zh-TW";
        Assert.True(am.CanShowHelpShift());
    }

    [Fact]
    public void HelpDeskReplyToastsAndPagesOpen()
    {
        // A help desk reply sets the HelpShift flag and shows one toast; the FAQ and conversation
        // calls reach FunplusHelpshift in call order.
        FunplusSdk.Instance.SimulateHelpshiftMessage();
        EngineHost.Frame();
        Assert.True(am.HelpShift);
        Assert.Equal("Customer support has replied to you.", ui.toast.Shown.Single());
        am.ShowFASQs();
        am.ShowConversation();
        Assert.Equal(new[] { "ShowFAQs", "ShowConversation" }, FunplusHelpshift.Instance.Records);
    }

    [Fact]
    public void FailedLoginOffersRestartOrQuit()
    {
        // A failed Email login shows Network Error with two choices: cancel quits the application,
        // and OK closes the box and sends GameEngine.LOAD_ACTION as the next request.
        am.Login(T.FPAccountTypeEmail);
        EngineHost.Frame();
        Assert.Equal("Network Error", Box().titleLabel.text);
        Box().OnCancelClick();
        Assert.True(Application.HasQuit);
        am.Login(T.FPAccountTypeEmail);
        EngineHost.Frame();
        // Counted before OK, so Received[sent] is the first request that OK causes.
        int sent = Received.Count;
        Box().OnOkClick();
        EngineHost.Frame();
        Assert.Empty(ui.Popups);
        Assert.Equal(GameEngine.LOAD_ACTION, Received[sent]);
    }

    [Fact]
    public void QueueOpensByPriorityAndADialogReplacesTheLast()
    {
        // Priority 0 opens at once because nothing is open, and the other two wait. Each close
        // opens the highest waiting priority, so 5 comes before 1.
        ui.priorityPopupQueue.OpenPopup("VerificationPopup", null, 0);
        ui.priorityPopupQueue.OpenPopup("ChooseConfirmationBox", new ChooseConfirmationBox.Parameter(), 1);
        ui.priorityPopupQueue.OpenPopup("BindAccountPopup", null, 5);
        ui.ClosePopup(ui.Popups[0].ID);
        Assert.Equal("BindAccountPopup(Clone)", ui.Popups.Single().name);
        ui.ClosePopup(ui.Popups[0].ID);
        Assert.Equal("ChooseConfirmationBox(Clone)", ui.Popups.Single().name);
        // Opening a second dialog destroys the first, and Unity's overloaded bool makes the
        // destroyed reference read false.
        UIDialog first = ui.OpenDlg("VerificationDlg", null);
        ui.OpenDlg("Alliance/AllianceDlg", null);
        Assert.False(first);
        Assert.Equal("AllianceDlg(Clone)", ui.CurrentDlg.name);
    }
}
