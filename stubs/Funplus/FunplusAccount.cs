// Stand-in for the Funplus SDK's sign-in service: not rebuilt. A local account book in
// PlayerPrefs: the open session (so a restart reopens it), a guest id per device, the types bound
// to each account. Social sign-ins make fake SNS ids; no password is checked. Every call answers
// the delegate on a later frame, as the service does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Funplus
{
    public enum FunplusAccountType
    {
        FPAccountTypeUnknown,
        FPAccountTypeExpress,
        FPAccountTypeEmail,
        FPAccountTypeFacebook,
        FPAccountTypeVK,
        FPAccountTypeWechat,
        FPAccountTypeGooglePlus,
        FPAccountTypeGameCenter
    }

    /// <summary>
    /// The signed-in session handed to the account delegate. AccountType is the type last signed
    /// in or bound; SnsId and SnsName are that type's social id and name (empty for guests).
    /// </summary>
    public class FunplusSession
    {
        public string Fpid = string.Empty;
        public string SessionKey = string.Empty;
        public FunplusAccountType AccountType = FunplusAccountType.FPAccountTypeUnknown;
        public string Email = string.Empty;
        public string SnsId = string.Empty;
        public string SnsName = string.Empty;
    }

    public class FunplusAccount
    {
        public interface IDelegate
        {
            /// <summary>session is null when no session was saved: not logged in.</summary>
            void OnOpenSession(FunplusSession session);
            void OnLoginSuccess(FunplusSession session);
            void OnLoginError(string error);
            void OnLogout();
            void OnSwitchAccount(FunplusSession session);
            void OnSwitchAccountError(string error);
            void OnBindAccountSuccess(FunplusSession session);
            void OnBindAccountError(string error);
            void OnUnbindAccountSuccess(FunplusSession session);
            void OnUnbindAccountError(string error);
        }

        private const string KEY = "funplus_account_";

        private static FunplusAccount _instance;
        public static FunplusAccount Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FunplusAccount();
                }
                return _instance;
            }
        }

        private IDelegate _delegate;

        /// <summary>The email of the last ResetPassword call (the stand-in sends no mail).</summary>
        public string LastResetPasswordEmail { get; private set; }
        /// <summary>How many times ShowUserCenter was called.</summary>
        public int UserCenterShown { get; private set; }

        public void SetDelegate(IDelegate accountDelegate)
        {
            _delegate = accountDelegate;
        }

        public void OpenSession()
        {
            Post(d => d.OnOpenSession(Load()));
        }

        public void Login(FunplusAccountType type)
        {
            Post(d =>
            {
                if (type == FunplusAccountType.FPAccountTypeExpress)
                {
                    d.OnLoginSuccess(Store(Guest(false)));
                }
                else if (IsSocial(type))
                {
                    d.OnLoginSuccess(Store(NewSocialAccount(type)));
                }
                else
                {
                    d.OnLoginError("cannot log in with " + type);
                }
            });
        }

        public void LoginWithEmail(string email, string password)
        {
            Post(d =>
            {
                if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                {
                    d.OnLoginError("email and password are required");
                    return;
                }
                FunplusSession session = NewSession(Registered("email_" + email), FunplusAccountType.FPAccountTypeEmail, string.Empty);
                session.Email = email;
                SetBound(session.Fpid, FunplusAccountType.FPAccountTypeEmail, email);
                d.OnLoginSuccess(Store(session));
            });
        }

        /// <summary>A U8 channel user signs in as a guest-type account kept per user name.</summary>
        public void LoginWithU8(string appId, string userName, string sign)
        {
            Post(d =>
            {
                if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(sign))
                {
                    d.OnLoginError("U8 user and sign are required");
                    return;
                }
                d.OnLoginSuccess(Store(NewSession(Registered("u8_" + userName), FunplusAccountType.FPAccountTypeExpress, string.Empty)));
            });
        }

        public void CreateNewExpressAccount()
        {
            Post(d => d.OnLoginSuccess(Store(Guest(true))));
        }

        public void Logout()
        {
            Post(d =>
            {
                Clear();
                d.OnLogout();
            });
        }

        /// <summary>Signs in as a new account of that type (a new guest for Express).</summary>
        public void SwitchAccount(FunplusAccountType type)
        {
            Post(d =>
            {
                if (type == FunplusAccountType.FPAccountTypeExpress)
                {
                    d.OnSwitchAccount(Store(Guest(true)));
                }
                else if (IsSocial(type))
                {
                    d.OnSwitchAccount(Store(NewSocialAccount(type)));
                }
                else
                {
                    d.OnSwitchAccountError("cannot switch to " + type);
                }
            });
        }

        /// <summary>Binds a new fake SNS id of that type to the current account, which then reads as that type.</summary>
        public void BindAccount(FunplusAccountType type)
        {
            Post(d =>
            {
                FunplusSession session = Load();
                if (session == null)
                {
                    d.OnBindAccountError("not logged in");
                    return;
                }
                if (!IsSocial(type))
                {
                    d.OnBindAccountError("cannot bind " + type);
                    return;
                }
                SetSns(session, type, NewSnsId(type));
                SetBound(session.Fpid, type, session.SnsId);
                d.OnBindAccountSuccess(Store(session));
            });
        }

        public void UnbindAccount(FunplusAccountType type, string id)
        {
            Post(d =>
            {
                FunplusSession session = Load();
                if (session == null)
                {
                    d.OnUnbindAccountError("not logged in");
                    return;
                }
                if (!GetBound(session.Fpid).ContainsKey(type))
                {
                    d.OnUnbindAccountError(type + " is not bound to this account");
                    return;
                }
                SetBound(session.Fpid, type, null);
                if (session.AccountType == type)
                {
                    SetSns(session, FunplusAccountType.FPAccountTypeExpress, string.Empty);
                }
                d.OnUnbindAccountSuccess(Store(session));
            });
        }

        public void ResetPassword(string email)
        {
            LastResetPasswordEmail = email;
            Debug.Log("[FunplusAccount] reset password for " + email);
        }

        public void ShowUserCenter()
        {
            UserCenterShown++;
            Debug.Log("[FunplusAccount] user center shown");
        }

        /// <summary>The SNS id of that type bound to the open session's account, or null.</summary>
        internal string GetBoundSnsId(FunplusAccountType type)
        {
            FunplusSession session = Load();
            if (session == null)
            {
                return null;
            }
            string snsId;
            GetBound(session.Fpid).TryGetValue(type, out snsId);
            return snsId;
        }

        internal static string SnsName(FunplusAccountType type, string snsId)
        {
            return TypeWord(type) + " player " + snsId.Substring(snsId.LastIndexOf('_') + 1);
        }

        private void Post(Action<IDelegate> call)
        {
            SdkStandInRunner.Post(() =>
            {
                if (_delegate != null)
                {
                    call(_delegate);
                }
            });
        }

        private static bool IsSocial(FunplusAccountType type)
        {
            return type == FunplusAccountType.FPAccountTypeFacebook || type == FunplusAccountType.FPAccountTypeVK ||
                   type == FunplusAccountType.FPAccountTypeWechat || type == FunplusAccountType.FPAccountTypeGooglePlus ||
                   type == FunplusAccountType.FPAccountTypeGameCenter;
        }

        private static string TypeWord(FunplusAccountType type)
        {
            return type.ToString().Substring("FPAccountType".Length);
        }

        private static int NextNumber()
        {
            int n = PlayerPrefs.GetInt(KEY + "next", 100001);
            PlayerPrefs.SetInt(KEY + "next", n + 1);
            return n;
        }

        private static string NewSnsId(FunplusAccountType type)
        {
            return TypeWord(type).ToLowerInvariant() + "_" + NextNumber();
        }

        /// <summary>The fpid kept for an email or U8 user, made on first sign-in.</summary>
        private static string Registered(string identity)
        {
            string fpid = PlayerPrefs.GetString(KEY + identity);
            if (string.IsNullOrEmpty(fpid))
            {
                fpid = NextNumber().ToString();
                PlayerPrefs.SetString(KEY + identity, fpid);
            }
            return fpid;
        }

        /// <summary>The device's guest account; fresh makes a new one that replaces it.</summary>
        private static FunplusSession Guest(bool fresh)
        {
            string fpid = PlayerPrefs.GetString(KEY + "guest");
            if (fresh || string.IsNullOrEmpty(fpid))
            {
                fpid = "guest_" + NextNumber();
                PlayerPrefs.SetString(KEY + "guest", fpid);
            }
            return NewSession(fpid, FunplusAccountType.FPAccountTypeExpress, string.Empty);
        }

        private static FunplusSession NewSocialAccount(FunplusAccountType type)
        {
            string snsId = NewSnsId(type);
            FunplusSession session = NewSession(NextNumber().ToString(), type, snsId);
            SetBound(session.Fpid, type, snsId);
            return session;
        }

        private static FunplusSession NewSession(string fpid, FunplusAccountType type, string snsId)
        {
            FunplusSession session = new FunplusSession();
            session.Fpid = fpid;
            session.SessionKey = Guid.NewGuid().ToString("N");
            SetSns(session, type, snsId);
            return session;
        }

        private static void SetSns(FunplusSession session, FunplusAccountType type, string snsId)
        {
            session.AccountType = type;
            session.SnsId = snsId;
            session.SnsName = string.IsNullOrEmpty(snsId) || !IsSocial(type) ? string.Empty : SnsName(type, snsId);
        }

        private static FunplusSession Load()
        {
            string fpid = PlayerPrefs.GetString(KEY + "session_fpid");
            if (string.IsNullOrEmpty(fpid))
            {
                return null;
            }
            FunplusSession session = new FunplusSession();
            session.Fpid = fpid;
            session.SessionKey = PlayerPrefs.GetString(KEY + "session_key");
            session.AccountType = (FunplusAccountType)PlayerPrefs.GetInt(KEY + "session_type");
            session.Email = PlayerPrefs.GetString(KEY + "session_email");
            session.SnsId = PlayerPrefs.GetString(KEY + "session_sns");
            session.SnsName = PlayerPrefs.GetString(KEY + "session_sns_name");
            return session;
        }

        private static FunplusSession Store(FunplusSession session)
        {
            PlayerPrefs.SetString(KEY + "session_fpid", session.Fpid);
            PlayerPrefs.SetString(KEY + "session_key", session.SessionKey);
            PlayerPrefs.SetInt(KEY + "session_type", (int)session.AccountType);
            PlayerPrefs.SetString(KEY + "session_email", session.Email);
            PlayerPrefs.SetString(KEY + "session_sns", session.SnsId);
            PlayerPrefs.SetString(KEY + "session_sns_name", session.SnsName);
            PlayerPrefs.Save();
            return session;
        }

        private static void Clear()
        {
            PlayerPrefs.DeleteKey(KEY + "session_fpid");
            PlayerPrefs.DeleteKey(KEY + "session_key");
            PlayerPrefs.DeleteKey(KEY + "session_type");
            PlayerPrefs.DeleteKey(KEY + "session_email");
            PlayerPrefs.DeleteKey(KEY + "session_sns");
            PlayerPrefs.DeleteKey(KEY + "session_sns_name");
            PlayerPrefs.Save();
        }

        /// <summary>The types bound to an account, kept as "type=id;type=id".</summary>
        private static Dictionary<FunplusAccountType, string> GetBound(string fpid)
        {
            Dictionary<FunplusAccountType, string> bound = new Dictionary<FunplusAccountType, string>();
            foreach (string entry in PlayerPrefs.GetString(KEY + "bound_" + fpid).Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0)
                {
                    bound[(FunplusAccountType)int.Parse(entry.Substring(0, eq))] = entry.Substring(eq + 1);
                }
            }
            return bound;
        }

        /// <summary>Binds the type to that id, or unbinds it when id is null.</summary>
        private static void SetBound(string fpid, FunplusAccountType type, string id)
        {
            Dictionary<FunplusAccountType, string> bound = GetBound(fpid);
            bound.Remove(type);
            if (id != null)
            {
                bound[type] = id;
            }
            List<string> entries = new List<string>();
            foreach (KeyValuePair<FunplusAccountType, string> pair in bound)
            {
                entries.Add((int)pair.Key + "=" + pair.Value);
            }
            PlayerPrefs.SetString(KEY + "bound_" + fpid, string.Join(";", entries.ToArray()));
        }
    }
}
