using System;
using Funplus;
using UnityEngine;

/// <summary>
/// Receives the Facebook service's answers: keeps the fetched user and raises
/// OnFetchUserDataSuccess.
/// </summary>
public class FunplusFacebookAgent : FunplusFacebook.IDelegate
{
    public event Action OnFetchUserDataSuccess;

    public FunplusSocialUser UserData
    {
        get;
        private set;
    }

    public void OnGetUserDataSuccess(FunplusSocialUser user)
    {
        UserData = user;
        if (OnFetchUserDataSuccess != null)
        {
            OnFetchUserDataSuccess();
        }
    }

    public void OnGetUserDataError(string error)
    {
        Debug.LogWarning("[Facebook] user data: " + error);
    }
}
