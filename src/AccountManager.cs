/*
 * Wraps the Funplus SDK account, Facebook and Helpshift services in a lazily created singleton
 * that signs the player in, caches linked third-party accounts by type, and decides which login,
 * support and prompt features to show. Initialize starts a chain. It installs the SDK if needed;
 * OnFunplusSDKInstallSuccess then creates the account and Facebook agents and opens a session or
 * U8 login; OnAccountInstallFinish caches the signed-in link and calls the stored callback. Bind,
 * unbind, switch and logout go through FunplusAccount. Agent events call back here to update the
 * cache, mirror names and emails into PlayerPrefs, and send matching server requests. Several
 * flows end in a marked game restart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class AccountManager : Funplus.FunplusSdkUtils.IDelegate
{
    /// <summary>
    /// Assigned only by the Instance getter on its first read.
    /// </summary>
    private static AccountManager _instance;
    /// <summary>
    /// Created on first use by Initialize and OnFunplusSDKInstallSuccess and kept for later
    /// Initialize calls; many account members dereference accountAgent, so they need the SDK
    /// install step to have run first.
    /// </summary>
    private FunplusAccountAgent accountAgent;
    private FunplusSDKAgent sdkAgent;
    private FunplusFacebookAgent fbAgent;

    /// <summary>
    /// Set by each Initialize call and invoked by OnAccountInstallFinish, or directly by
    /// OnFunplusSDKInstallSuccess in SQWan builds; a later Initialize replaces it.
    /// </summary>
    private Action<bool> OnInitCompleteCallBack;

    private bool helpShift = false;
    private float time = 0.0f;
    
    /// <summary>
    /// Once LockReplaceAccount sets it, nothing in this class clears it; while it is set,
    /// IsLastBind returns false.
    /// </summary>
    private bool _replaceLock = false;
    /// <summary>
    /// Set by a successful account session, or by the SDK install step in SQWan builds, and lets a
    /// later Initialize reuse the existing agents instead of installing again.
    /// </summary>
    private bool init = false;

    private int taskId = 0;
    /// <summary>
    /// Set by SaveCurrentAccount for Facebook so that OnGetUserDataSuccess sends player:bindAccount
    /// once the profile arrives; OnAccountInstallFinish clears it so its own profile fetch only
    /// refreshes the cache and sends no bind request.
    /// </summary>
    private bool needToBind = false;

    public const int WALL_LEVEL = 5;
    public const int MAX_ACCOUNT = 5;

    /// <summary>
    /// Server-side type strings; GetAccountType and GetNormalType convert between these and
    /// Funplus.FunplusAccountType, and they also prefix the PlayerPrefs keys that CacheAccount
    /// builds.
    /// </summary>
    public const string ACCOUNT_TYPE_EMAIL = "email";
    public const string ACCOUNT_TYPE_FACEBOOK = "facebook";
    public const string ACCOUNT_TYPE_GOOGLE_PLUS = "googlePlus";
    public const string ACCOUNT_TYPE_GAME_CENTER = "gameCenter";
    public const string ACCOUNT_TYPE_VK = "vk";
    public const string ACCOUNT_TYPE_WE_CHAT = "weChat";

    private static Dictionary<string, int> bsp;

    /// <summary>
    /// Holds at most one AccountInfo per account type. Initialize clears it at the start of each
    /// run; AddAccount, the session result and the bind callbacks refill it. Its count drives
    /// IsNotBindAccount, HadBindInfo and IsLastBind.
    /// </summary>
    private Dictionary<Funplus.FunplusAccountType, AccountInfo> accounts = new Dictionary<Funplus.FunplusAccountType, AccountInfo>();

    private int maxTime = 30;

    /// <summary>
    /// Raised after a bind is recorded locally: from SaveCurrentAccount for non-Facebook types, or
    /// from OnGetUserDataSuccess for Facebook, including when an existing Facebook login's profile
    /// loads.
    /// </summary>
    public event Action OnBindAccountSuccess;
    public event Action OnUnBindAccountSuccess;
	public event Action OnGetFacebookDataSuccess;
    
	public static AccountManager Instance
    {
        get 
        { 
            if (_instance == null)
            {
                _instance = new AccountManager();
            }
            return AccountManager._instance; 
        }
    }

    private string _accountId = string.Empty;
    public const string AccountKey = "dw_account_id";
    private bool _delayShow = false;

    private string _gaid = string.Empty;
    public string Gaid
    {
        get
        {
            return _gaid;
        }
        private set
        {
            _gaid = value;
        }
    }

    /// <summary>
    /// Receives the result of GetGaid; the SDK reaches this method because GetGaid registers this
    /// instance as its delegate first, so Gaid stays empty until the callback arrives.
    /// </summary>
    public void OnFunplusSdkUtilsGetGaidCallback(string gaid)
    {
        _gaid = gaid;
    }

    public void GetGaid()
    {
        Funplus.FunplusSdkUtils.Instance.SetDelegate(this);
        Funplus.FunplusSdkUtils.Instance.GetGAID();
    }
    #region 身份验证
    /// <summary>
    /// Starts true, so no verification prompt can appear until GetIdentity receives a required
    /// value other than "0".
    /// </summary>
    private bool _isVerification = true;
    public void SetVerification()
    {
        _isVerification = true;
    }
    public bool IsVerification()
    {
        return _isVerification;
    }
    /// <summary>
    /// Two hours in seconds, the minimum gap between verification prompts, compared against server
    /// timestamps.
    /// </summary>
    private int showTime = 2 * 60 * 60;
    /// <summary>
    /// Returning true also stores the current server time, so a call to this method is itself what
    /// starts the next two-hour wait.
    /// </summary>
    public bool CanShowVerification()
    {
        if (CustomDefine.IsSQWanPackage() || CustomDefine.IsU8Define())
            return false;
        if (IsVerification())
            return false;
        int level = PlayerData.inst.CityData.mStronghold.mLevel;
        int serverTime = NetServerTime.inst.ServerTimestamp;
        int time = serverTime - PlayerPrefsEx.GetIntByUid("verification_time");
        // Example: stronghold level 6, stored time 1000 and server time 8200 give a gap of 7200,
        // which meets showTime, so 8200 is stored and the result is true.
        if (level >= 6 && time >= showTime)
        {
            PlayerPrefsEx.SetIntByUid("verification_time", NetServerTime.inst.ServerTimestamp);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Whether the dialog opens depends on CanShowVerification, which updates the stored time, so
    /// two calls in a row open it at most once.
    /// </summary>
    public void ShowVerification()
    {
        if (CustomDefine.IsSQWanPackage() || CustomDefine.IsU8Define())
            return;
        if (CanShowVerification())
        {
            UI.UIManager.inst.OpenDlg("VerificationDlg", null, true, true, true);
        }
    }
    #endregion

    /// <summary>
    /// Handler for the SDK agent's OnHelpShiftReceive event, wired in Initialize; it sets a flag
    /// and shows a toast, and the flag stays set until something assigns HelpShift.
    /// </summary>
    public void OnHelpShiftCallBack()
    {
        HelpShift = true;
        ToastManager.Instance.AddBasicToast("toast_helpshift_message");
    }

    public bool HelpShift
    {
        get
        {
            return helpShift;
        }
        set
        {
            helpShift = value;
        }
    }

    private Dictionary<string, string> _gift = new Dictionary<string, string>();
    /// <summary>
    /// Inserts or overwrites, so the last value stored for a key wins.
    /// </summary>
    public void AddGift(string key, string value)
    {
        if (!_gift.ContainsKey(key))
        {
            _gift.Add(key, value);
        }
        else
        {
            _gift[key] = value;
        }
    }
    public Dictionary<string, string> Gift
    {
        get
        {
            // A new merged dictionary is built on each read. Local entries from AddGift go in
            // first, so they win over the SDK agent's entry on a shared key. Example: local {a:1}
            // and SDK {a:2, b:3} give {a:1, b:3}.
            Dictionary<string, string> gifts = new Dictionary<string, string>();

            if (_gift.Count > 0)
            {
                Dictionary<string, string>.KeyCollection.Enumerator it = _gift.Keys.GetEnumerator();
                while (it.MoveNext())
                {
                    if (!gifts.ContainsKey(it.Current))
                    {
                        gifts.Add(it.Current, _gift[it.Current]);
                    }
                }
            }

            if (sdkAgent != null && sdkAgent.Gift.Count > 0)
            {
                Dictionary<string, string>.KeyCollection.Enumerator it = sdkAgent.Gift.Keys.GetEnumerator();
                while (it.MoveNext())
                {
                    if (!gifts.ContainsKey(it.Current))
                    {
                        gifts.Add(it.Current, sdkAgent.Gift[it.Current]);
                    }
                }
            }

            return gifts;
        }
    }

    /// <summary>
    /// The editor always shows VK and CN or MJ1 builds never do. Otherwise Russian is matched on
    /// the localization language before user data is loaded and on the stored user language
    /// afterwards.
    /// </summary>
    public bool CanShowVK()
    {
        if (UnityEngine.Application.isEditor)
        {
            return true;
        }
        if (CustomDefine.IsCNDefine() || CustomDefine.IsMJ1Define())
        {
            return false;
        }
        if(PlayerData.inst.userData == null)
        {
            if( Language.Instance.GetLocalizationLanguage() == "ru" || Language.Instance.GetLocalizationLanguage() == "ru_RU")
            {
                return true;
            }
        }
        if (PlayerData.inst.userData != null)
        {
            if (PlayerData.inst.userData.language == "ru" || PlayerData.inst.userData.language == "ru_RU")
            {
                return true;
            }
        }
        return false;
    }
    public bool NeedPathCheck
    {
        get;set;
    }

    /// <summary>
    /// Handles a pending deep link once. "page=1" is tested before "page=2", so a URL containing
    /// both opens the alliance view. Clearing the link after opening keeps the next call from
    /// reopening it. Returns false in the editor, with no link, or with a link that matches
    /// neither.
    /// </summary>
    public bool CheckDeepLink()
    {
        if (UnityEngine.Application.isEditor)
            return false;

        if(sdkAgent!= null && !string.IsNullOrEmpty(sdkAgent.DeepLinkURL))
        {
            if(sdkAgent.DeepLinkURL.IndexOf("page=1") > -1)
            {
                // Alliance members get the alliance dialog and everyone else gets the join dialog.
                if(PlayerData.inst.allianceId > 0)
                {
                    UI.UIManager.inst.OpenDlg("Alliance/AllianceDlg", null, true, true, true);
                }
                else
                {
                    UI.UIManager.inst.OpenDlg("Alliance/AllianceJoinDlg", null, true, true, true);
                }
                sdkAgent.ClearDeepLink();
                return true;
            }
            else if (sdkAgent.DeepLinkURL.IndexOf("page=2") > -1)
            {
                UI.UIManager.inst.OpenDlg("Activity/ActivityMainDlg", null, true, true, true);
                sdkAgent.ClearDeepLink();
                return true;
            }
        }
        
        return false;
    }

    public bool CanShowGoolgePlay()
    {
        if (CustomDefine.IsCNDefine())
        {
            return false;
        }
        return true;
    }

    public bool CanShowFacebook()
    {
        if (CustomDefine.IsCNDefine())
        {
            return false;
        }
        return true;
    }

    public void LockReplaceAccount()
    {
        _replaceLock = true;
    }

    public bool ReplaceLock()
    {
        return _replaceLock;
    }
    public bool CanShowWechat()
    {
        return CustomDefine.IsCNDefine();
    }

    /// <summary>
    /// True in CN builds. Otherwise it is true for zh-TW or zh-CN in either the localization
    /// language or the stored user language, but both checks require user data to be loaded, so it
    /// returns false before that.
    /// </summary>
    public bool CanShowHelpShift()
    {
        if (CanShowWechat())
        {
            return true;
        }
        if (PlayerData.inst.userData != null)
        {
            if (Language.Instance.GetLocalizationLanguage() == "zh-TW" || Language.Instance.GetLocalizationLanguage() == "zh-CN")
            {
                return true;
            }
        }
        if (PlayerData.inst.userData != null)
        {
            if (PlayerData.inst.userData.language == "zh-TW" || PlayerData.inst.userData.language == "zh-CN")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Loads lazily through GetAccount, which may fall back to the device id and persist it, so the
    /// first read can write PlayerPrefs.
    /// </summary>
    public string AccountId
    {
        get
        {
            if (string.IsNullOrEmpty(_accountId))
            {
                GetAccount();
            }
            return _accountId;
        }
    }

    public string CreateAccount()
    {
        return NativeManager.inst.DeviceId;
    }

    /// <summary>
    /// The new id is persisted before the deep restart is marked, so the restarted game reads it
    /// back through AccountId.
    /// </summary>
    public void ChangeAccount(string accountId)
    {
        _accountId = accountId;
        SaveAccount();
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Deep);
    }

    /// <summary>
    /// 存储Id
    /// </summary>
    public void SaveAccount()
    {
        PlayerPrefsEx.SetString(AccountKey, _accountId);
        PlayerPrefsEx.Save();
    }

    /// <summary>
    /// 获取Id
    /// </summary>
    public void GetAccount()
    {
        // A stored id wins; the device id is adopted and saved only when the key is missing.
        if (PlayerPrefsEx.HasKey(AccountKey))
        {
            _accountId = PlayerPrefsEx.GetString(AccountKey);
        }
        else
        {
            _accountId = CreateAccount();
            SaveAccount();
        }
    }

    public void ClearAccounts()
    {
        accounts.Clear();
    }

    /// <summary>
    /// Ignored in the editor and for an empty id or type. Name and email come from the PlayerPrefs
    /// values that CacheAccount stored earlier for this type and FunplusID. IsSyn is set so that
    /// CheckAccountType does not send the bind again.
    /// </summary>
    public void AddAccount(string id, string type, int ctime)
    {
        if(UnityEngine.Application.isEditor)
        {
            return;
        }
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(type))
            return;
        AccountInfo info = new AccountInfo();
        info.AccountID = id;
        // Any unrecognized type string becomes FPAccountTypeUnknown, so all such strings share one
        // dictionary slot.
        info.AccountType = GetAccountType(type);
        info.AccountName = GetAccountName(type);
        info.AccountEmail = GetAccountEmail(type);
        info.Type = type;
        info.CTime = ctime;
        info.IsSyn = true;

        CacheAccount(info);
    }
    /// <summary>
    /// Replaces any entry of the same type, then mirrors name and email into PlayerPrefs under keys
    /// such as "vk_123_accountName" for type "vk" and FunplusID "123". accountAgent must exist.
    /// OnUnBindAccountSuccessDelegate deletes these same keys.
    /// </summary>
    private void CacheAccount(AccountInfo account)
    {
        if (!accounts.ContainsKey(account.AccountType))
        {
            accounts.Add(account.AccountType, account);
        }
        else
        {
            accounts[account.AccountType] = account;
        }
        string key = account.Type + "_" + accountAgent.FunplusID.ToString() + "_accountName";
        string value = account.AccountName;
        UnityEngine.PlayerPrefs.SetString(key, value);
        key = account.Type + "_" + accountAgent.FunplusID.ToString() + "_accountEmail";
        value = account.AccountEmail;
        UnityEngine.PlayerPrefs.SetString(key, value);
    }
    private string GetAccountName(string type)
    {
        string key = type + "_" + accountAgent.FunplusID.ToString() + "_accountName";
        return UnityEngine.PlayerPrefs.GetString(key);
    }

    private string GetAccountEmail(string type)
    {
        string key = type + "_" + accountAgent.FunplusID.ToString() + "_accountEmail";
        return UnityEngine.PlayerPrefs.GetString(key);
    }

    private Funplus.FunplusAccountType GetAccountType(string type)
    {
        Funplus.FunplusAccountType accountType = Funplus.FunplusAccountType.FPAccountTypeUnknown;
        switch (type)
        {
            case ACCOUNT_TYPE_FACEBOOK:
                accountType = Funplus.FunplusAccountType.FPAccountTypeFacebook;
                break;
            case ACCOUNT_TYPE_GOOGLE_PLUS:
                accountType = Funplus.FunplusAccountType.FPAccountTypeGooglePlus;
                break;
            case ACCOUNT_TYPE_EMAIL:
                accountType = Funplus.FunplusAccountType.FPAccountTypeEmail;
                break;
            case ACCOUNT_TYPE_GAME_CENTER:
                accountType = Funplus.FunplusAccountType.FPAccountTypeGameCenter;
                break;
            case ACCOUNT_TYPE_VK:
                accountType = Funplus.FunplusAccountType.FPAccountTypeVK;
                break;
            case ACCOUNT_TYPE_WE_CHAT:
                accountType = Funplus.FunplusAccountType.FPAccountTypeWechat;
                break;
        }
        return accountType;
    }


    public void GetFaceBookUserData()
    { 
        Funplus.FunplusFacebook.Instance.GetUserData();
    }

    /// <summary>
    /// The first run creates the SDK agent and either installs the SDK or, if it is already
    /// installed, goes straight to the install-success step. Later runs, with init set and an
    /// account agent present, re-register the existing delegates and either report the current
    /// login or reopen a session. SQWan builds that have already initialized just report success.
    /// </summary>
    public void Initialize(Action<bool> callBack)
    {
        if (CustomDefine.IsSQWanPackage() && init)
        {
            callBack(true);
            return;
        }
        // The cache is emptied before each run and refilled by OnAccountInstallFinish and later
        // account calls.
        accounts.Clear();
        OnInitCompleteCallBack = callBack;
        if (init && accountAgent != null)
        {
            Funplus.FunplusSdk.Instance.SetDelegate(sdkAgent);
            Funplus.FunplusAccount.Instance.SetDelegate(accountAgent);
            if (CustomDefine.IsU8Define())
            {
                // U8 builds report false here without checking the session, so the stored callback
                // receives false.
                OnAccountInstallFinish(false);
                return;
            }
            if (accountAgent.IsLoggedIn)
            {
                OnAccountInstallFinish(accountAgent.IsLoggedIn);
            }
            else
            {
                // After OpenSession, the session result arrives through this assignment.
                accountAgent.OnInitCompleteCallBack = OnAccountInstallFinish;
                Funplus.FunplusAccount.Instance.OpenSession();
            }
        }
        else
        {

            // Guarded so that repeated runs before init do not subscribe the same handlers twice.
            if (sdkAgent == null)
            {
                sdkAgent = new FunplusSDKAgent();
                sdkAgent.OnInstallSuccessHandler += OnFunplusSDKInstallSuccess;
                sdkAgent.OnHelpShiftReceive += OnHelpShiftCallBack;
                sdkAgent.OnReveiveDeepLinkHandler += OnDeepLinkHandler;
            }
            if (!Funplus.FunplusSdk.Instance.IsSdkInstalled())
            {
                Funplus.FunplusSdk.Instance.SetDelegate(sdkAgent);
                Install();
            }
            else
            {
                OnFunplusSDKInstallSuccess();
            }
        }
    }

    void OnDeepLinkHandler()
    {
        if (!UnityEngine.Application.isEditor && sdkAgent != null && GameEngine.IsReady())
        {
            GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Lite);
        }
    }

    /// <summary>
    /// env starts as production. A production define keeps it, and a sandbox define sets sandbox,
    /// which wins if both defines are set. The choice is written only while SettingReader is not
    /// ready.
    /// </summary>
    void Install()
    {
        string env = "sandbox";//sandbox test
        env = "production";
        if (CustomDefine.IsProductionSDK())
        {
            env = "production";
        }
        if (CustomDefine.IsSandboxSDK())
        {
            env = "sandbox";
        }
        if (!SettingReader.Instance.IsReady)
        {
            Funplus.Internal.FunplusSettings.Environment = env;
        }
        Funplus.FunplusSdk.Instance.Install();
    }
    /// <summary>
    /// fbAgent exists only after OnFunplusSDKInstallSuccess has run.
    /// </summary>
    public Funplus.FunplusSocialUser FacebookUser
    {
        get
        {
           return fbAgent.UserData;
        }
    }
    /// <summary>
    /// One-shot handler. It unsubscribes itself and fills the Facebook entry (the placeholder added
    /// earlier, or a new one) with the session's SNS id and the fetched name and email, then caches
    /// it. A bind request goes out only when SaveCurrentAccount set needToBind;
    /// OnBindAccountSuccess is raised either way.
    /// </summary>
    private void OnGetUserDataSuccess()
    {
        fbAgent.OnFetchUserDataSuccess -= OnGetUserDataSuccess;
		if(OnGetFacebookDataSuccess!=null)
        {
            OnGetFacebookDataSuccess();    
        }
        AccountInfo account = null;
        if (accounts.ContainsKey(Funplus.FunplusAccountType.FPAccountTypeFacebook))
        {
            account = accounts[Funplus.FunplusAccountType.FPAccountTypeFacebook];
        }
        else
        {
            account = new AccountInfo();
        }
        account.AccountID = accountAgent.SNS;
        account.AccountEmail = fbAgent.UserData.GetEmail();
        account.AccountName = fbAgent.UserData.GetName();
        account.AccountType = accountAgent.AccountType;
        account.Type = GetNormalType(accountAgent.AccountType);
        CacheAccount(account);
        if(needToBind)
        {
            needToBind = false;
            Hashtable param = Utils.Hash(
                                "account_name", account.AccountID,
                                "account_type", account.Type
                        );
            RequestManager.inst.SendRequest("player:bindAccount", param, null, true); 
            account.IsSyn = true;
        }
        if (OnBindAccountSuccess != null)
            OnBindAccountSuccess();   
    }

    /// <summary>
    /// SQWan builds stop here and report success without any account session. Otherwise the agents
    /// are created once and subscribed to account events, then set as SDK delegates. Finally a
    /// session is opened, or in U8 builds the U8 login is started.
    /// </summary>
    void OnFunplusSDKInstallSuccess()
    { 
        if (CustomDefine.IsSQWanPackage())
        {
            init = true;
            if(OnInitCompleteCallBack != null)
            {
                OnInitCompleteCallBack(true);
            }
            return;
        }
        if (accountAgent == null)
        {
            accountAgent = new FunplusAccountAgent();
            accountAgent.OnLoginAccountFail += OnFirstLoginFail;
            accountAgent.OnSwitchAccountSuccess += OnSwitchAccount;
            accountAgent.OnBindAccountCallBack += OnBindAccountCallBack;

            accountAgent.OnBindAccountFail += OnBindAccountFail;
			accountAgent.OnUnbindAccountFail +=OnUnBindAccountFail;
            accountAgent.OnUnbindAccountSuccessDelegate +=OnUnBindAccountSuccessDelegate;
            // This is a plain assignment, so it replaces any earlier handler rather than adding to
            // it.
            accountAgent.OnInitCompleteCallBack = OnAccountInstallFinish;
        }

        if (fbAgent == null)
        {
            fbAgent = new FunplusFacebookAgent();
        }
        Funplus.FunplusFacebook.Instance.SetDelegate(fbAgent);
        Funplus.FunplusAccount.Instance.SetDelegate(accountAgent);
        if(!CustomDefine.IsU8Define())
        {
            Funplus.FunplusAccount.Instance.OpenSession();
        }
        else
        {
            LoginU8();
        }
    }

    /// <summary>
    /// Telemetry is sent only when a restart is not already pending; the dialog then lets the
    /// player restart or quit.
    /// </summary>
    void OnFirstLoginFail(string msg)
    {
        if(!NetWorkDetector.Instance.IsReadyRestart())
        {
            NetWorkDetector.Instance.SendRestartGameError2RUM(NetWorkDetector.RestartErrorType.SDK, "LoginFail", msg);
        }
        string title = ScriptLocalization.Get("network_error_title", true);
        string description = ScriptLocalization.Get("network_error_login_fail_description", true);
        NetWorkDetector.Instance.RestartOrQuitGame(description, title, null);
    }


    /// <summary>
    /// Works on the unBindType recorded by UnBindAccount, so a second UnBindAccount before this
    /// callback would change which type is removed. The cached entry and its PlayerPrefs name and
    /// email are removed. player:unbindAccount is sent only when the cache held an id.
    /// </summary>
    void OnUnBindAccountSuccessDelegate()
    {
        string accountId = string.Empty;
        if (accounts.ContainsKey(unBindType))
        {
            AccountInfo account = accounts[unBindType];
            accountId = account.AccountID;
            accounts.Remove(unBindType);
        }
        string type = GetNormalType(unBindType);
        string key = type + "_" + accountAgent.FunplusID.ToString() + "_accountName";
        PlayerPrefs.DeleteKey(key);
        key = type + "_" + accountAgent.FunplusID.ToString() + "_accountEmail";
        PlayerPrefs.DeleteKey(key);
        if (!string.IsNullOrEmpty(accountId))
        {
            Hashtable param = new Hashtable();
            param.Add("account_name", accountId);
            RequestManager.inst.SendRequest("player:unbindAccount", param, null, true);
        }
        if (OnUnBindAccountSuccess != null)
            OnUnBindAccountSuccess();
    }

    /// <summary>
    /// Same warning dialog as unbind failures, but with a localized notice title.
    /// </summary>
    void OnBindAccountFail(string msg)
    {
        Utils.ShowWarning(msg, ChooseConfirmationBox.ButtonState.OK_CENTER, null,ScriptLocalization.Get("id_uppercase_notice",true));
    }
    void OnUnBindAccountFail(string msg)
    {
        Utils.ShowWarning(msg, ChooseConfirmationBox.ButtonState.OK_CENTER, null, null);
    }

    /// <summary>
    /// Records the session outcome and caches the signed-in third-party link. A Facebook session
    /// without a name stores a placeholder and fetches the profile; one that has a name is cached
    /// directly.
    /// </summary>
    void OnAccountInstallFinish(bool success)
    {
        init = success;
        // A login that ends well needs no fallback express login any more.
        if (success)
            accountAgent.OnLoginAccountFail -= OnLoginErrorHandler;
        if (success && !string.IsNullOrEmpty(accountAgent.SNS) && accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeFacebook)
        {
            if (string.IsNullOrEmpty(accountAgent.SNSName))
            {
                needToBind = false;
                AccountInfo account = new AccountInfo();
                account.AccountType = Funplus.FunplusAccountType.FPAccountTypeFacebook;
                if (!accounts.ContainsKey(account.AccountType))
                {
                    accounts.Add(account.AccountType, account);
                }
                else
                {
                    accounts[account.AccountType] = account;
                }
                fbAgent.OnFetchUserDataSuccess += OnGetUserDataSuccess;
                GetFaceBookUserData();
            }
            else
            {
                AccountInfo account = GetAccountInfo();
                CacheAccount(account);
            }

        }
        else if (
                accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeGooglePlus ||
                accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeGameCenter ||
                accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeVK ||
                accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeWechat
                )
        {
            // Reached whenever the Facebook branch is not taken, so Google Plus, Game Center, VK
            // and WeChat sessions are cached whether or not success is true; email and express
            // sessions add nothing here.
            AccountInfo account = GetAccountInfo();
            CacheAccount(account);
        }
        if (OnInitCompleteCallBack != null)
        {
            OnInitCompleteCallBack(success);
        }
    }
    public void Dispose()
    {

    }

    
    /// <summary>
    /// For a bindable session type, calls SaveCurrentAccount when the type is missing from the
    /// cache or cached with IsSyn false. This covers entries cached from GetAccountInfo, which does
    /// not set IsSyn itself.
    /// </summary>
    public void CheckAccountType()
    {
        if (CustomDefine.IsSQWanPackage() || CustomDefine.IsU8Define())
            return;
        if (UnityEngine.Application.isEditor)
            return;
        if (accountAgent == null)
        {
            D.error("[Account] accountAgent is not init!");
            return;
        }
        {
            if (CanBindType())
            {
                if (IsBind(accountAgent.AccountType))
                {
                    AccountInfo account = accounts[accountAgent.AccountType];
                    if (!account.IsSyn)
                    {
                        SaveCurrentAccount();
                    }
                }
                else
                {
                    if (!IsBind(accountAgent.AccountType))
                    {
                        SaveCurrentAccount();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Email and express sessions are excluded, so CheckAccountType never pushes them to the
    /// server.
    /// </summary>
    private bool CanBindType()
    {
        return accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeGooglePlus ||
               accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeFacebook ||
               accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeGameCenter ||
               accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeVK ||
               accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeWechat;
    }


    public int KingdomID
    {
        get;
        private set;
    }

    /// <summary>
    /// Ignored in U8 builds. Otherwise it sends player:unSubTopics, syncs the I2 language code and
    /// marks a deep restart so that the new account loads from scratch.
    /// </summary>
    void OnSwitchAccount()
    {
        if (CustomDefine.IsU8Define())
            return;
        RequestManager.inst.SendRequest("player:unSubTopics", null, null, true);
        I2.Loc.LocalizationManager.CurrentLanguageCode = Language.Instance.GetLocalizationLanguage();
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Deep);
    }

    void OnBindAccountCallBack(bool success)
    {
        if (GameEngine.IsReady())
        {
            if (success)
            {
                string text = "toast_account_bind_success";
                // IsBind is read before SaveCurrentAccount adds the entry, so the switch message
                // appears only when a link of this type was already cached.
                if (IsBind(accountAgent.AccountType))
                {
                    text = "toast_account_switch_binding_success";
                }
                string message = ScriptLocalization.Get(text, true);
                UI.UIManager.inst.toast.Show(message, null, 4f, false);
            }
            if(success)
                SaveCurrentAccount();
        }
        else
        {
            // When the game is not ready, the bind result is only logged; nothing is cached or
            // sent.
            D.error("[Account] GameEngine is not ready!");
        }
    }

    /// <summary>
    /// Records the active session as a bound account. VK, WeChat, Google Plus and Game Center are
    /// cached, marked synced and sent at once. Facebook stores a placeholder and defers the request
    /// to OnGetUserDataSuccess through needToBind, because its name and email come from the profile
    /// fetch. Other types do nothing.
    /// </summary>
    private void SaveCurrentAccount()
    {
        if (accountAgent == null)
        {
            D.error("[Account] accountAgent is not init!");
            return;
        }
        AccountInfo account = null;
        switch (accountAgent.AccountType)
        {
            case Funplus.FunplusAccountType.FPAccountTypeVK:
            case Funplus.FunplusAccountType.FPAccountTypeWechat:
            case Funplus.FunplusAccountType.FPAccountTypeGooglePlus:
            case Funplus.FunplusAccountType.FPAccountTypeGameCenter:
                account = GetAccountInfo();
                account.IsSyn = true;
                CacheAccount(account);
                Hashtable param = Utils.Hash(
                                   "account_name", account.AccountID,
                                   "account_type", account.Type
                           );
                RequestManager.inst.SendRequest("player:bindAccount", param, null, true);

                if (OnBindAccountSuccess != null)
                    OnBindAccountSuccess();
                break;
            case Funplus.FunplusAccountType.FPAccountTypeFacebook:
                needToBind = true;
                account = new AccountInfo();
                account.AccountType = Funplus.FunplusAccountType.FPAccountTypeFacebook;
                if (!accounts.ContainsKey(account.AccountType))
                {
                    accounts.Add(account.AccountType, account);
                }
                else
                {
                    accounts[account.AccountType] = account;
                }
                // Each call adds one subscription, and OnGetUserDataSuccess removes one each time
                // a fetch succeeds.
                fbAgent.OnFetchUserDataSuccess += OnGetUserDataSuccess;
                GetFaceBookUserData();
                break;
        }
    }

    /// <summary>
    /// Snapshot of the current session's link; IsSyn and CTime are left at AccountInfo's defaults.
    /// </summary>
    AccountInfo GetAccountInfo()
    {
        AccountInfo account = new AccountInfo();
        account.AccountID = accountAgent.SNS;
        account.AccountEmail = accountAgent.Email;
        account.AccountName = accountAgent.SNSName;
        account.AccountType = accountAgent.AccountType;
        account.Type = GetNormalType(accountAgent.AccountType);
        return account;
    }

    /// <summary>
    /// Falls back to the localized no-access text when the type is not cached or its name is empty,
    /// for example a Facebook placeholder before its profile arrives.
    /// </summary>
    public string GetAccountName(Funplus.FunplusAccountType AccountType)
    {
        string notBindText = ScriptLocalization.Get("account_bound_no_access_user_info", true);
        AccountInfo account = null;
        if (accounts.ContainsKey(AccountType))
        {
            account = accounts[AccountType];
            if (!string.IsNullOrEmpty(account.AccountName))
            {
                notBindText = account.AccountName;
            }
        }
        return notBindText;
    }

    /// <summary>
    /// Inverse of GetAccountType. Types outside the six constants, such as express or unknown, give
    /// an empty string, which then becomes the prefix of CacheAccount's keys.
    /// </summary>
    string GetNormalType(Funplus.FunplusAccountType AccountType)
    {
        string identity = string.Empty;
        switch (AccountType)
        {
            case Funplus.FunplusAccountType.FPAccountTypeFacebook:
                identity = ACCOUNT_TYPE_FACEBOOK;
                break;
            case Funplus.FunplusAccountType.FPAccountTypeGooglePlus:
                identity = ACCOUNT_TYPE_GOOGLE_PLUS;
                break;
            case Funplus.FunplusAccountType.FPAccountTypeEmail:
                identity = ACCOUNT_TYPE_EMAIL;
                break;
            case Funplus.FunplusAccountType.FPAccountTypeGameCenter:
                identity = ACCOUNT_TYPE_GAME_CENTER;
                break;
            case Funplus.FunplusAccountType.FPAccountTypeVK:
                identity = ACCOUNT_TYPE_VK;
                break;
            case Funplus.FunplusAccountType.FPAccountTypeWechat:
                identity = ACCOUNT_TYPE_WE_CHAT;
                break;
        }
        return identity;
    }

    public bool DelayShowBind
    {
        get
        {
            return _delayShow;
        }
        set
        {
            _delayShow = value;
        }
    }

    public void ShowBindPop()
    {
        if (CustomDefine.IsSQWanPackage() || CustomDefine.IsU8Define())
            return;
        // Opens only outside the editor, when no account is cached and DelayShowBind is false.
        if (!UnityEngine.Application.isEditor && IsNotBindAccount && !DelayShowBind)
        {
            UI.UIManager.inst.OpenPopup("BindAccountPopup", null);
        }
    }
    
    /// <summary>
    /// Queues server loaders whose callbacks update _vipLev and _isVerification. The patch request
    /// runs once each time NeedPathCheck is set, and the push token is sent only when the SDK agent
    /// has one.
    /// </summary>
    public void LogUserInfo()
    {
        RequestManager.inst.SendLoader("Player:getPaymentLevel", Utils.Hash("uid", PlayerData.inst.uid), GetLevel, true, false);

        if (CanShowWechat())
        {
            RequestManager.inst.SendLoader("UserIdentity:isRequired", null, GetIdentity, true, false);
        }
        if (NeedPathCheck)
        {
            RequestManager.inst.SendLoader("player:patch", null, null, true, false);
            NeedPathCheck = false;
        }
        if (sdkAgent != null && !string.IsNullOrEmpty(sdkAgent.PushToken))
        {
            RequestManager.inst.SendLoader("Player:setPushToken", Utils.Hash("push_token", sdkAgent.PushToken), null, true, false);
        }
        RequestManager.inst.SendLoader("UserIdentity:isRequired", null, GetIdentity, true, false);
    }
    /// <summary>
    /// A missing or null "required" leaves identity at "0", which sets _isVerification true, and
    /// any other value sets it false; a failed request or a non-table result leaves the flag
    /// unchanged.
    /// </summary>
    void GetIdentity(bool success, object result)
    {
        string identity = "0";
        if (success)
        {
            Hashtable data = result as Hashtable;
            if (data != null)
            {
                if (data.ContainsKey("required") && data["required"] != null)
                {
                    identity = data["required"].ToString();
                }
                _isVerification = identity == "0" ? true : false;
            }
        }
    }

    void GetLevel(bool success, object result)
    {
        // Reset to "0" first, so a failed request reports level 0.
        _vipLev = "0";
        if (success)
        {
            Hashtable data = result as Hashtable;
            if (data != null)
            {
                if (data.ContainsKey("level") && data["level"] != null)
                {
                    _vipLev = data["level"].ToString();

                }
            }
        }
        if (UnityEngine.Application.isEditor)
            return;
        // Outside the editor, it pushes the city location's K value, uid, user name, stronghold
        // level, this level and paid status to the SDK.
        DB.HeroData heroData = DB.DBManager.inst.DB_hero.Get(PlayerData.inst.hostPlayer.uid);
        DB.UserData userData = DB.DBManager.inst.DB_User.Get(PlayerData.inst.hostPlayer.uid);
        Funplus.FunplusSdk.Instance.LogUserInfoUpdate(PlayerData.inst.playerCityData.cityLocation.K.ToString(), PlayerData.inst.hostPlayer.uid.ToString(), userData != null ? userData.userName : string.Empty, CityManager.inst.mStronghold.mLevel.ToString(), _vipLev, PaymentManager.Instance.IsPaidUser, null);
    }

    /// <summary>
    /// A missing user record gives an empty role name and empty server fields.
    /// </summary>
    public Dictionary<string, string> GetUserInfo()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        DB.HeroData data = DB.DBManager.inst.DB_hero.Get(PlayerData.inst.hostPlayer.uid);
        DB.UserData userData = DB.DBManager.inst.DB_User.Get(PlayerData.inst.hostPlayer.uid);
        dic.Add("roleId", FunplusID);
        dic.Add("roleName", userData != null ? userData.userName : string.Empty);
        dic.Add("vip", _vipLev);
        dic.Add("roleLevel", CityManager.inst.mStronghold.mLevel.ToString());
        if(data != null && userData != null)
        {
            // serverId and serverName carry the same value, the host city location's K value as
            // text.
            dic.Add("serverId", PlayerData.inst.playerCityData.cityLocation.K.ToString());
            dic.Add("serverName", PlayerData.inst.playerCityData.cityLocation.K.ToString());
        }
        else
        {
            dic.Add("serverId", string.Empty);
            dic.Add("serverName", string.Empty);
        }
        
        return dic;
    }

    /// <summary>
    /// Stronghold levels at which a review prompt may appear; a level is skipped once its per-user
    /// "recommend_&lt;level&gt;" value is above zero.
    /// </summary>
    private int[] recommendLevels = new int[] { 10,13,16 };
    private string _vipLev = "0";
    /// <summary>
    /// Returns the matching level, or 0. Example: stronghold 13, no "is_commented" stat above zero
    /// and "recommend_13" at 0 returns 13; stronghold 14 returns 0 because only exact matches
    /// count.
    /// </summary>
    private int IsCanRecommend
    {
        get
        {
            int level = 0;
            DB.StatsData data = DB.DBManager.inst.DB_Stats.Get("is_commented");
            if (data != null && data.count > 0)
            {
                return level;
            }
            for (int i = 0; i < recommendLevels.Length; i++)
            {
                if (PlayerData.inst.CityData.mStronghold.mLevel == recommendLevels[i])
                {
                    level = recommendLevels[i];
                    break;
                }
            }
            if (level > 0)
            {
                int temp = PlayerPrefsEx.GetIntByUid("recommend_" + level, 0);
                if (temp > 0)
                {
                    level = 0;
                }
            }
            return level;
        }
    }

    /// <summary>
    /// Queued through the priority popup queue only in city mode, with the engine ready and outside
    /// special channels.
    /// </summary>
    public void ShowRecommendReview()
    {
        if (!GameEngine.IsReady())
            return;
        if (GameEngine.Instance.CurrentGameMode != GameEngine.GameMode.CityMode)
            return;
        if (CustomDefine.IsSpecialChannel())
            return;
        int level = IsCanRecommend;
        if (level > 0)
        {
            RecommendPopUp.Parameter data = new RecommendPopUp.Parameter();
            data.level = level;
            UI.UIManager.inst.priorityPopupQueue.OpenPopup("RecommendPopUp", data, -1);
        }
    }


    public void ShowFASQs()
    {
        Funplus.FunplusHelpshift.Instance.ShowFAQs();
    }

    public void ShowConversation()
    {
        Funplus.FunplusHelpshift.Instance.ShowConversation();
    }

    /// <summary>
    /// Empty until the account agent exists; CacheAccount and the unbind handler build their
    /// PlayerPrefs keys from the agent's value directly.
    /// </summary>
    public string FunplusID
    {
        get
        {
            if (accountAgent == null)
                return string.Empty;
            return accountAgent.FunplusID;
        }
    }

    public string SessionKey
    {
        get
        {
            if (accountAgent == null)
                return string.Empty;
            return accountAgent.SessionKey;
        }
    }

    public void ShowUserCenter()
    {
        // Does nothing before the agent exists or while logged out.
        if(accountAgent != null && accountAgent.IsLoggedIn)
        {
            Funplus.FunplusAccount.Instance.ShowUserCenter();
        }
    }

    /// <summary>
    /// 自动登录
    /// </summary>
    public void Login()
    {
        // U8 builds re-point the session callback when the agent exists and start the U8 login.
        // Other builds start an express login only when not already logged in, which requires the
        // account agent to exist.
        if (CustomDefine.IsU8Define())
        {
            if(accountAgent != null)
            {
                accountAgent.OnInitCompleteCallBack = OnAccountInstallFinish;
            }
            LoginU8();
        }else if(!accountAgent.IsLoggedIn)
        {
            Login(Funplus.FunplusAccountType.FPAccountTypeExpress);
        }
    }

    void LoginAccount()
    {
        // Stamps the current Unity time into time. It then either starts an express login or, if
        // already logged in, reports success straight to OnAccountInstallFinish.
        time = UnityEngine.Time.time;
        if (!accountAgent.IsLoggedIn)
        {
            Login(Funplus.FunplusAccountType.FPAccountTypeExpress);
        }
        else if(accountAgent != null && accountAgent.IsLoggedIn)
        {
            OnAccountInstallFinish(true);
            return;
        }
    }

    //登陆账号
    public void Login(Funplus.FunplusAccountType type)
    {
        // Starts an SDK login; the result reaches this class only through the account agent's
        // events.
        Funplus.FunplusAccount.Instance.Login(type);
    }

    /// <summary>
    /// 退出账号
    /// </summary>
    public void LogoutNow()
    {
        // Skipped in the editor. Each logout handler removes itself after one run, and
        // OnLogoutDelegate ends in a deep restart. Start and finish telemetry is sent only when no
        // restart is already pending.
        if (!UnityEngine.Application.isEditor)
        {
            if(!NetWorkDetector.Instance.IsReadyRestart())
            {
                NetWorkDetector.Instance.SendRestartGameError2RUM(NetWorkDetector.RestartErrorType.Logout_Start, "logout", "LogOut Start");
            }
            accountAgent.OnLogoutDelegate += OnLogoutFinish;
            Funplus.FunplusAccount.Instance.Logout();
            accountAgent.OnLogoutDelegate += OnLogoutDelegate;
        }
    }

    void OnLogoutFinish()
    {
        if (!NetWorkDetector.Instance.IsReadyRestart())
        {
            NetWorkDetector.Instance.SendRestartGameError2RUM(NetWorkDetector.RestartErrorType.Logout_Finish, "logout", "LogOut Finish");
        }
        accountAgent.OnLogoutDelegate -= OnLogoutFinish;
    }

    void OnLogoutDelegate()
    {
        accountAgent.OnLogoutDelegate -= OnLogoutDelegate;
        GameEngine.Instance.MarkRestartGame(GameEngine.LoadMode.Deep);
    }

    /// <summary>
    /// Makes the next login failure trigger one automatic express login through Login(), then the
    /// handler detaches itself; a login that succeeds first detaches it too.
    /// </summary>
    void Logout()
    {
        accountAgent.OnLoginAccountFail += OnLoginErrorHandler;
        Funplus.FunplusAccount.Instance.Logout();
    }

    void OnLoginErrorHandler(string errorMessage)
    {
        // Detaches first, so a failing retry does not loop back here.
        accountAgent.OnLoginAccountFail -= OnLoginErrorHandler;
        Login();
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    public void SwitchAccount(Funplus.FunplusAccountType type)
    {
        // Switching to the same Game Center or WeChat type that is already active asks for
        // confirmation first. Any other switch goes straight to the SDK, and a success comes back
        // through OnSwitchAccount.
        if (UnityEngine.Application.isEditor)
            return;
        if (type == Funplus.FunplusAccountType.FPAccountTypeGameCenter && accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeGameCenter)
        {
            string title = ScriptLocalization.Get("account_warning_title", true);
            string description = ScriptLocalization.Get("account_gamecenter_switch_account_description", true);
            string ok = ScriptLocalization.Get("id_uppercase_confirm", true);
            string cancel = ScriptLocalization.Get("id_uppercase_cancel", true);
            UI.UIManager.inst.ShowConfirmationBox(title, description, ok, cancel, ChooseConfirmationBox.ButtonState.OK_CENTER, delegate
            {
                Funplus.FunplusAccount.Instance.SwitchAccount(type);
            }, null, null);
        }
        else if (type == Funplus.FunplusAccountType.FPAccountTypeWechat && accountAgent.AccountType == Funplus.FunplusAccountType.FPAccountTypeWechat)
        {
            string title = ScriptLocalization.Get("account_warning_title", true);
            string description = ScriptLocalization.Get("account_wechat_switch_account_description", true);
            string ok = ScriptLocalization.Get("id_uppercase_confirm", true);
            string cancel = ScriptLocalization.Get("id_uppercase_cancel", true);
            UI.UIManager.inst.ShowConfirmationBox(title, description, ok, cancel, ChooseConfirmationBox.ButtonState.OK_CENTER, delegate
            {
                Funplus.FunplusAccount.Instance.SwitchAccount(type);
            }, null, null);
        }
        else
        {
            Funplus.FunplusAccount.Instance.SwitchAccount(type);
        }
    }

    /// <summary>
    /// 邮箱登陆
    /// </summary>
    /// <param name="email"></param>
    /// <param name="password"></param>
    public void Login(string email, string password)
    {
        if (UnityEngine.Application.isEditor)
            return;
        // Logout arms the single express-login fallback in case the email login fails.
        Logout();
        Funplus.FunplusAccount.Instance.LoginWithEmail(email, password);
    }

    /// <summary>
    /// 邮箱注册
    /// </summary>
    /// <param name="email"></param>
    /// <param name="password"></param>
    public void Signup(string email, string password)
    {
        Logout();
    }

    /// <summary>
    /// 快速注册
    /// </summary>
    public void Signup()
    {
        // Same fallback as the email login, armed before asking the SDK for a new express account.
        Logout();
        Funplus.FunplusAccount.Instance.CreateNewExpressAccount();
    }

    void OnLogoutHandler()
    {
        Funplus.FunplusAccount.Instance.CreateNewExpressAccount();
    }

    /// <summary>
    /// Remembered between UnBindAccount and its success callback.
    /// </summary>
    private Funplus.FunplusAccountType unBindType = Funplus.FunplusAccountType.FPAccountTypeUnknown;
    /// <summary>
    /// 解绑
    /// </summary>
    /// <param name="type"></param>
    public void UnBindAccount(Funplus.FunplusAccountType type)
    {
        if (UnityEngine.Application.isEditor)
            return;
        // The type must already be cached, because the dictionary indexer throws
        // KeyNotFoundException for a missing key before the null check runs.
        AccountInfo account = accounts[type];
        if (account != null)
        {
            unBindType = type;
            Funplus.FunplusAccount.Instance.UnbindAccount(type, account.AccountID);
        }
    }

    /// <summary>
    /// 忘记密码..
    /// </summary>
    /// <param name="email"></param>
    public void ForgotPW(string email)
    {
        if (UnityEngine.Application.isEditor)
            return;
        Funplus.FunplusAccount.Instance.ResetPassword(email);
    }

    /// <summary>
    /// 绑定账号
    /// </summary>
    /// <param name="type"></param>
    public void BindAccount(Funplus.FunplusAccountType type)
    {
        if (UnityEngine.Application.isEditor)
            return;
        // The result returns through the account agent's bind callback or bind-failure event.
        Funplus.FunplusAccount.Instance.BindAccount(type);
    }

    ///邮箱
    public string AccountEmail
    {
        get
        {
            return accountAgent.Email;
        }
    }

    /// <summary>
    /// Complement of HadBindInfo.
    /// </summary>
    public bool IsNotBindAccount
    {
        get
        {
            return accounts.Count <= 0;
        }
    }

    public bool IsBind(Funplus.FunplusAccountType type)
    {
        return accounts.ContainsKey(type);
    }

    public bool HadBindInfo()
    {
        return accounts.Count > 0;
    }
    public bool IsLastBind(Funplus.FunplusAccountType type)
    {
        // True only when exactly one account is cached and neither the unbind-unlock define nor
        // the replace lock is active; like UnBindAccount, it reads accounts[type], so the type
        // must be cached.
        if(CustomDefine.IsAccountUnbindUnLock() || ReplaceLock())
        {
            return false;
        }
        AccountInfo account = accounts[type];
        if (accounts.Count == 1)
        {
            return true;
        }
        return false;
    }
    public string GetTypeName(Funplus.FunplusAccountType type)
    {
        // Email, express and unknown types give an empty string.
        switch (type)
        {
            case Funplus.FunplusAccountType.FPAccountTypeFacebook:
                return ScriptLocalization.Get("account_facebook", true);
            case Funplus.FunplusAccountType.FPAccountTypeGameCenter:
                return ScriptLocalization.Get("account_gamecenter", true);
            case Funplus.FunplusAccountType.FPAccountTypeVK:
                return ScriptLocalization.Get("account_vk", true);
            case Funplus.FunplusAccountType.FPAccountTypeGooglePlus:
                return ScriptLocalization.Get("account_googleplay", true);
            case Funplus.FunplusAccountType.FPAccountTypeWechat:
                return ScriptLocalization.Get("account_wechat", true);
            default:
                return string.Empty;
        }
    }

    public string GetIcon(Funplus.FunplusAccountType type)
    {
        // Facebook, Google Plus and WeChat append a suffix to this base, VK and Game Center
        // replace it with a whole name, and other types keep it as is.
        string icon = "icon_accout"  ;
        switch (type)
        {
            case Funplus.FunplusAccountType.FPAccountTypeFacebook:
                icon += "_facebook";
                break;
            case Funplus.FunplusAccountType.FPAccountTypeVK:
                icon = "icon_account_vk";
                break;
            case Funplus.FunplusAccountType.FPAccountTypeGooglePlus:
                icon += "_google";
                break;
            case Funplus.FunplusAccountType.FPAccountTypeGameCenter:
                icon = "icon_account_game_center";
                break;
            case Funplus.FunplusAccountType.FPAccountTypeWechat:
                icon += "_wechat";
                break;
        }
        return icon;
    }

    /// <summary>
    /// 是否显示认证
    /// </summary>
    private bool _isShowCertifying = false;

    public void SetCertifyingRequired(string value)
    {
        // value must be non-null for Trim; surrounding whitespace is ignored, so " 1 " turns the
        // flag on and anything else turns it off.
        value = value.Trim();
        _isShowCertifying = (value == "1");
    }

    public bool IsShowCertifying { get { return _isShowCertifying; } }

    public bool NeedToShowCertifying()
    {
        return _isShowCertifying;
    }

    public void LockShowCertifyingFlag()
    {
        // After this, ShowCertifying opens nothing until SetCertifyingRequired sets the flag
        // again.
        _isShowCertifying = false;
    }

    public void ShowCertifying()
    {        
        if (_isShowCertifying)
        {
            UI.UIManager.inst.OpenPopup("VerificationPopup", null);
        }
    }
    private void LoginU8()
    {
        // Acts only in U8 builds; the success handler is added on each call and removes itself
        // when it fires.
        if(CustomDefine.IsU8Define())
        {
            U8Warpper.Instance.OnLoginSuc += OnLoginU8CallBack;
            U8Warpper.Instance.Login();
        }
    }
    void OnLoginU8CallBack()
    {
        U8Warpper.Instance.OnLoginSuc -= OnLoginU8CallBack;
        // Concatenating with string.Empty turns the returned app id into a string; the U8 user id
        // and token then go to the Funplus U8 login as its user name and signature.
        string appid = U8Warpper.Instance.GetAppId() + string.Empty;
        string userName = U8Warpper.Instance.UserData.userID;
        string sign = U8Warpper.Instance.UserData.token;
        Funplus.FunplusAccount.Instance.LoginWithU8(appid, userName, sign);
    }
}
