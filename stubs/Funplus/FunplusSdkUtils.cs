// Stand-in for the Funplus SDK's device utilities: not rebuilt. Alerts are recorded and logged
// instead of shown; the advertising id (GAID) is one made once per device and kept in
// PlayerPrefs, answered on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Funplus
{
    public class FunplusSdkUtils
    {
        public interface IDelegate
        {
            void OnFunplusSdkUtilsGetGaidCallback(string gaid);
        }

        private const string GAID_KEY = "funplus_utils_gaid";

        private static FunplusSdkUtils _instance;
        public static FunplusSdkUtils Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FunplusSdkUtils();
                }
                return _instance;
            }
        }

        private IDelegate _delegate;

        /// <summary>Each alert's title, message and button, in order; the last is the one on screen.</summary>
        public readonly List<string[]> Alerts = new List<string[]>();

        public void SetDelegate(IDelegate utilsDelegate)
        {
            _delegate = utilsDelegate;
        }

        public void GetGAID()
        {
            SdkStandInRunner.Post(() =>
            {
                if (!PlayerPrefs.HasKey(GAID_KEY))
                {
                    PlayerPrefs.SetString(GAID_KEY, Guid.NewGuid().ToString());
                    PlayerPrefs.Save();
                }
                if (_delegate != null)
                {
                    _delegate.OnFunplusSdkUtilsGetGaidCallback(PlayerPrefs.GetString(GAID_KEY));
                }
            });
        }

        public void ShowAlert(string title, string message, string button)
        {
            Alerts.Add(new string[] { title, message, button });
            Debug.Log("[FunplusSdkUtils] alert: " + title + " / " + message + " [" + button + "]");
        }
    }
}
