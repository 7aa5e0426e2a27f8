// Stand-in for the U8 channel SDK's sign-in (U8Warpper): not rebuilt. Login signs in this
// device's channel user with a new token and answers OnLoginSuc on a later frame, as the channel
// does. The channel name and app id are the package's own (plain fields).
using System;
using UnityEngine;

public class U8Warpper
{
    public class U8UserData
    {
        public string userID;
        public string token;
    }

    private static U8Warpper _instance;
    public static U8Warpper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new U8Warpper();
            }
            return _instance;
        }
    }

    /// <summary>The channel this package was built for.</summary>
    public string Channel = "default";
    /// <summary>The game's app id at U8.</summary>
    public int AppId = 1;

    private int _logins = 0;

    public event Action OnLoginSuc;

    /// <summary>The signed-in channel user; null before the first login answers.</summary>
    public U8UserData UserData { get; private set; }

    public string GetCurrChannel()
    {
        return Channel;
    }

    public int GetAppId()
    {
        return AppId;
    }

    public void Login()
    {
        SdkStandInRunner.Post(() =>
        {
            _logins++;
            U8UserData user = new U8UserData();
            user.userID = "u8_" + SystemInfo.deviceUniqueIdentifier;
            user.token = "u8_token_" + _logins;
            UserData = user;
            Debug.Log("[U8] login " + user.userID);
            if (OnLoginSuc != null)
            {
                OnLoginSuc();
            }
        });
    }
}
