// Stand-in for the Funplus SDK's core (install, deep links, gifts, push token, help-desk
// messages, user info): not rebuilt. Install answers on a later frame; what the device would
// push (a deep link, a gift, a push token, a help-desk reply) comes from the host's Simulate calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Funplus
{
    public class FunplusSdk
    {
        public interface IDelegate
        {
            void OnInstallSuccess();
            void OnReceiveDeepLink(string url);
            void OnReceiveGift(string key, string value);
            void OnReceivePushToken(string token);
            void OnReceiveHelpshiftMessage();
        }

        private static FunplusSdk _instance;
        public static FunplusSdk Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FunplusSdk();
                }
                return _instance;
            }
        }

        private IDelegate _delegate;
        private bool _installed = false;

        /// <summary>The 7 arguments of the last LogUserInfoUpdate, in order; null before one.</summary>
        public object[] LastUserInfo { get; private set; }

        public void SetDelegate(IDelegate sdkDelegate)
        {
            _delegate = sdkDelegate;
        }

        public bool IsSdkInstalled()
        {
            return _installed;
        }

        public void Install()
        {
            _installed = true;
            Debug.Log("[FunplusSdk] install, environment " + Internal.FunplusSettings.Environment);
            Answer(d => d.OnInstallSuccess());
        }

        public void LogUserInfoUpdate(string serverId, string userId, string userName, string userLevel,
            string vipLevel, bool isPaidUser, Dictionary<string, string> extra)
        {
            LastUserInfo = new object[] { serverId, userId, userName, userLevel, vipLevel, isPaidUser, extra };
            Debug.Log("[FunplusSdk] user info: server " + serverId + ", user " + userId + " " + userName +
                ", level " + userLevel + ", vip " + vipLevel + ", paid " + isPaidUser);
        }

        // Host-side controls (no SDK API): what the device or the service would push to the game.
        public void SimulateDeepLink(string url)
        {
            Answer(d => d.OnReceiveDeepLink(url));
        }

        public void SimulateGift(string key, string value)
        {
            Answer(d => d.OnReceiveGift(key, value));
        }

        public void SimulatePushToken(string token)
        {
            Answer(d => d.OnReceivePushToken(token));
        }

        public void SimulateHelpshiftMessage()
        {
            Answer(d => d.OnReceiveHelpshiftMessage());
        }

        private void Answer(Action<IDelegate> call)
        {
            SdkStandInRunner.Post(() =>
            {
                if (_delegate != null)
                {
                    call(_delegate);
                }
            });
        }
    }
}

namespace Funplus.Internal
{
    public static class FunplusSettings
    {
        public static string Environment = "production";
    }
}
