/*
 * Holds the sign-in service's current session and turns each of its callbacks into an event. Every
 * success callback replaces _session, and the session-derived properties read from it, giving
 * empty or Unknown values while no session is held. Errors leave the session as it was. Only open,
 * login success and login error report to the init callback, and logout clears the session.
 */
using System;
using Funplus;

/// <summary>
/// Receives the sign-in service's callbacks, keeps the open session and raises the events
/// AccountManager listens to. OnInitCompleteCallBack hears whether a session is open each time
/// OpenSession answers or a login ends.
/// </summary>
public class FunplusAccountAgent : FunplusAccount.IDelegate
{
    private FunplusSession _session;
    /// <summary>
    /// This is set only through OnInitCompleteCallBack, so there is one callback at a time and a
    /// new assignment replaces the old one.
    /// </summary>
    private Action<bool> _onInitComplete;

    public event Action<string> OnLoginAccountFail;
    public event Action OnSwitchAccountSuccess;
    public event Action<bool> OnBindAccountCallBack;
    public event Action<string> OnBindAccountFail;
    public event Action<string> OnUnbindAccountFail;
    public event Action OnUnbindAccountSuccessDelegate;
    public event Action OnLogoutDelegate;

    public Action<bool> OnInitCompleteCallBack
    {
        set
        {
            _onInitComplete = value;
        }
    }

    public bool IsLoggedIn
    {
        get
        {
            // Logged in only means that a session object is held; its contents are not checked.
            return _session != null;
        }
    }

    public string FunplusID
    {
        get
        {
            return _session != null ? _session.Fpid : string.Empty;
        }
    }

    public string SessionKey
    {
        get
        {
            return _session != null ? _session.SessionKey : string.Empty;
        }
    }

    /// <summary>
    /// The social id of AccountType; empty for guest and email accounts.
    /// </summary>
    public string SNS
    {
        get
        {
            return _session != null ? _session.SnsId : string.Empty;
        }
    }

    public string SNSName
    {
        get
        {
            return _session != null ? _session.SnsName : string.Empty;
        }
    }

    public string Email
    {
        get
        {
            return _session != null ? _session.Email : string.Empty;
        }
    }

    public FunplusAccountType AccountType
    {
        get
        {
            return _session != null ? _session.AccountType : FunplusAccountType.FPAccountTypeUnknown;
        }
    }

    public void OnOpenSession(FunplusSession session)
    {
        _session = session;
        // A null session both drops any earlier session and reports false to the init callback.
        InitComplete(session != null);
    }

    public void OnLoginSuccess(FunplusSession session)
    {
        _session = session;
        InitComplete(true);
    }

    public void OnLoginError(string error)
    {
        if (OnLoginAccountFail != null)
        {
            OnLoginAccountFail(error);
        }
        // The failure listeners receive the error before the init callback receives false.
        InitComplete(false);
    }

    public void OnLogout()
    {
        _session = null;
        if (OnLogoutDelegate != null)
        {
            OnLogoutDelegate();
        }
    }

    public void OnSwitchAccount(FunplusSession session)
    {
        // Unlike login, a switch does not notify the init callback; only OnSwitchAccountSuccess
        // hears of it.
        _session = session;
        if (OnSwitchAccountSuccess != null)
        {
            OnSwitchAccountSuccess();
        }
    }

    /// <summary>
    /// A switch is a login of the other account, so its failure is reported as a failed login.
    /// </summary>
    public void OnSwitchAccountError(string error)
    {
        if (OnLoginAccountFail != null)
        {
            OnLoginAccountFail(error);
        }
    }

    public void OnBindAccountSuccess(FunplusSession session)
    {
        _session = session;
        if (OnBindAccountCallBack != null)
        {
            OnBindAccountCallBack(true);
        }
    }

    public void OnBindAccountError(string error)
    {
        if (OnBindAccountFail != null)
        {
            OnBindAccountFail(error);
        }
        // After the error event, OnBindAccountCallBack also gets false, so a listener of that
        // event alone sees both success and failure.
        if (OnBindAccountCallBack != null)
        {
            OnBindAccountCallBack(false);
        }
    }

    public void OnUnbindAccountSuccess(FunplusSession session)
    {
        // The session the service returns after unbinding replaces the old one, so SNS and
        // AccountType reflect the remaining binding.
        _session = session;
        if (OnUnbindAccountSuccessDelegate != null)
        {
            OnUnbindAccountSuccessDelegate();
        }
    }

    public void OnUnbindAccountError(string error)
    {
        if (OnUnbindAccountFail != null)
        {
            OnUnbindAccountFail(error);
        }
    }

    /// <summary>
    /// This does nothing until OnInitCompleteCallBack is set, and results that arrive earlier are
    /// not kept.
    /// </summary>
    void InitComplete(bool success)
    {
        if (_onInitComplete != null)
        {
            _onInitComplete(success);
        }
    }
}
