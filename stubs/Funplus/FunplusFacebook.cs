// Stand-in for the Funplus SDK's Facebook service: not rebuilt. The user data is the fake
// Facebook user bound to the signed-in account (see FunplusAccount); LogEvent only records.
// Answers come on a later frame, as the service's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Funplus
{
    /// <summary>
    /// GetUserData defers its answer through SdkStandInRunner and reads the delegate only when the
    /// answer runs, so a delegate set after the call still gets it. With no delegate at that point,
    /// nothing is answered. An empty bound Facebook id gives OnGetUserDataError.
    /// </summary>
    public class FunplusSocialUser
    {
        private string _name;
        private string _email;

        internal FunplusSocialUser(string name, string email)
        {
            _name = name;
            _email = email;
        }

        public string GetName()
        {
            return _name;
        }

        public string GetEmail()
        {
            return _email;
        }
    }

    public class FunplusFacebook
    {
        public interface IDelegate
        {
            void OnGetUserDataSuccess(FunplusSocialUser user);
            void OnGetUserDataError(string error);
        }

        private static FunplusFacebook _instance;
        public static FunplusFacebook Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FunplusFacebook();
                }
                return _instance;
            }
        }

        private IDelegate _delegate;

        /// <summary>Every event name LogEvent received, in order.</summary>
        public readonly List<string> Events = new List<string>();

        public void SetDelegate(IDelegate facebookDelegate)
        {
            _delegate = facebookDelegate;
        }

        public void GetUserData()
        {
            SdkStandInRunner.Post(() =>
            {
                if (_delegate == null)
                {
                    return;
                }
                FunplusAccountType type = FunplusAccountType.FPAccountTypeFacebook;
                string snsId = FunplusAccount.Instance.GetBoundSnsId(type);
                if (string.IsNullOrEmpty(snsId))
                {
                    _delegate.OnGetUserDataError("not signed in to Facebook");
                    return;
                }
                _delegate.OnGetUserDataSuccess(new FunplusSocialUser(FunplusAccount.SnsName(type, snsId), snsId + "@example.com"));
            });
        }

        public void LogEvent(string eventName)
        {
            Events.Add(eventName);
            Debug.Log("[FunplusFacebook] event " + eventName);
        }
    }
}
