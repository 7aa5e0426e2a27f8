using System;
using System.Collections.Generic;
using Funplus;

/// <summary>
/// Receives the Funplus SDK's own callbacks (install, deep link, gift, push token, help-desk
/// message), keeps what they carry and raises the events AccountManager listens to.
/// </summary>
public class FunplusSDKAgent : FunplusSdk.IDelegate
{
    public event Action OnInstallSuccessHandler;
    public event Action OnHelpShiftReceive;
    public event Action OnReveiveDeepLinkHandler;

    private Dictionary<string, string> _gift = new Dictionary<string, string>();
    public Dictionary<string, string> Gift
    {
        get
        {
            return _gift;
        }
    }

    /// <summary>
    /// The last deep link, kept until the game clears it after use.
    /// </summary>
    public string DeepLinkURL
    {
        get;
        private set;
    }

    public string PushToken
    {
        get;
        private set;
    }

    public void ClearDeepLink()
    {
        DeepLinkURL = string.Empty;
    }

    public void OnInstallSuccess()
    {
        if (OnInstallSuccessHandler != null)
        {
            OnInstallSuccessHandler();
        }
    }

    public void OnReceiveDeepLink(string url)
    {
        DeepLinkURL = url;
        if (OnReveiveDeepLinkHandler != null)
        {
            OnReveiveDeepLinkHandler();
        }
    }

    public void OnReceiveGift(string key, string value)
    {
        _gift[key] = value;
    }

    public void OnReceivePushToken(string token)
    {
        PushToken = token;
    }

    public void OnReceiveHelpshiftMessage()
    {
        if (OnHelpShiftReceive != null)
        {
            OnHelpShiftReceive();
        }
    }
}
