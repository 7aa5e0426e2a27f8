/*
 * Works out which distribution channel the build belongs to and reads that channel's settings.
 * Channel checks ask SettingReader.Instance.HasDefine for the string keys in ChannelConst, and the
 * Channel property combines them in a fixed order. IsSpecialChannel and PaymentWrapper are derived
 * from that result on every read. The remaining helpers read configured values such as the ReYun
 * token, Adjust data, RUM tag and server or IAP channel. Most of them consult SettingReader only
 * once IsReady is true and otherwise fall back to an empty or default string.
 */
using Blacklight.Common;
using Ixnelix;
using Ixnelix.Abstract;
using Ixnelix.Internal;
using System.Collections.Generic;
using UnityEngine;

public class CustomDefine
{
#region 渠道版本定义

    public enum ChannelEnum
    {
        None,
        IOS,
        IOSCN_ADJUST,
        IOSCN_REYUN,
        IOSJP,
        GooglePlay,
        GooglePlay_T2T3,
        ANDROID_CN,
        Amazon,
        Onestore,
        Samsung,
        Mycard,
        RUUC,//俄罗斯Google play国际包
        ALIPAY,
        WECHAT,
        OFFICIAL,//reyun定制包，官网渠道
        TAPTAP,
        SQWAN,
        U8,//U8渠道定制包
        MJ1
    }


    /// <summary>
    /// Keys passed to HasDefine; each channel check and the combined checks below compare against
    /// these exact strings.
    /// </summary>
    struct ChannelConst
    {
        public const string IOS_CN_REYUN = "ios_cn_reyun";
        public const string ANDROID_T2_T3 = "android_t2_t3";
        public const string IOS_CN_ADJUST = "ios_cn_adjust";
        public const string IOS_JP = "ios_jp";//日语
        public const string ANDROID_OFFICIAL_REYUN = "android_official_reyun";
        public const string ANDROID_TAPTAP_REYUN = "android_taptap_reyun";
        public const string ANDROID_TENCENT_REYUN = "android_tencent_reyun";
        public const string ANDROID_U8 = "android_u8";
        public const string ANDROID_MJ1 = "gog_global_gp_shadow_01";

    }

    //check channel id
    public static ChannelEnum Channel
    {
        get
        {
            // The first matching check wins, so the order settles overlaps. A build with both the
            // U8 and the official ReYun define reports U8, because IsU8Define is tested before
            // IsOfficialDefine. The value is recomputed on every read.
            if (IsAmazonDefine())
                return ChannelEnum.Amazon;
            else if (IsSamsungIapDefine())
                return ChannelEnum.Samsung;
            else if (IsOnestoreDefine())
                return ChannelEnum.Onestore;
            else if (IsMyCardDefine())
                return ChannelEnum.Mycard;
            else if (IsRUUCDefine())
                return ChannelEnum.RUUC;
            else if (IsSQWanPackage())
                return ChannelEnum.SQWAN;
            else if (IsU8Define())
                return ChannelEnum.U8;
            else if (IsOfficialDefine())
                return ChannelEnum.OFFICIAL;
            else if (IsTapTapDefine())
                return ChannelEnum.TAPTAP;
            else if (IsiOSCNAdjust())
                return ChannelEnum.IOSCN_ADJUST;
            else if (IsiOSJPDefine())
                return ChannelEnum.IOSJP;
            else if (IsT2T3Define())
                return ChannelEnum.GooglePlay_T2T3;
            else if (IsMJ1Define())
                return ChannelEnum.MJ1;
            else
                return ChannelEnum.None;


        }
    }

    public static bool IsMJ1Define()
    {
        return SettingReader.Instance.HasDefine(ChannelConst.ANDROID_MJ1);
    }

    public static bool IsT2T3Define()
    {
        return SettingReader.Instance.HasDefine(ChannelConst.ANDROID_T2_T3);
    }

    public static bool IsU8Define()
    {
        var result = SettingReader.Instance.HasDefine(ChannelConst.ANDROID_U8);

        return result;
    }

    public static bool IsRUUCDefine()
    {
        return false;
    }

    public static bool IsTapTapDefine()
    {
        return SettingReader.Instance.HasDefine(ChannelConst.ANDROID_TAPTAP_REYUN);
    }

    public static bool IsAmazonDefine()
    {
        return false;
    }

    public static bool IsSamsungIapDefine()
    {
        return false;
    }

    public static bool IsOnestoreDefine()
    {
        return false;
    }

    public static bool IsOfficialDefine()
    {
        return SettingReader.Instance.HasDefine(ChannelConst.ANDROID_OFFICIAL_REYUN);
    }

    public static bool IsMyCardDefine()
    {
        return false;
    }

    /// <summary>
    /// 是否为生产SDK
    /// </summary>
    /// <returns>True表示生产SDK</returns>
    public static bool IsProductionSDK()
    {
        return false;
    }

    /// <summary>
    /// 是否为沙箱SDK
    /// </summary>
    /// <returns>True表示沙箱SDK</returns>
    public static bool IsSandboxSDK()
    {
        return false;
    }


    /// <summary>
    /// 是否为解绑账号可以解锁身份识别
    /// 对应的是ios CN facebook渠道，fb是封闭的环境所以此处需要解绑/绑定账号
    /// 解锁身份识别
    /// </summary>
    /// <returns> True 可以解锁</returns>
    public static bool IsAccountUnbindUnLock()
    {
        return false;
    }

    public static bool IsSQWanPackage()
    {
        return false;
    }

    public static bool IsTorlaZoPackage()
    {
        return false;
    }

    /// <summary>
    /// 是否为中文环境
    /// </summary>
    /// <returns>True表示是中文环境</returns>
    public static bool IsCNDefine()
    {
        // True for both iOS CN keys, the three Android ReYun keys, and U8.
        return SettingReader.Instance.HasDefine(ChannelConst.IOS_CN_ADJUST) ||
            SettingReader.Instance.HasDefine(ChannelConst.IOS_CN_REYUN) ||
            SettingReader.Instance.HasDefine(ChannelConst.ANDROID_OFFICIAL_REYUN) ||
            SettingReader.Instance.HasDefine(ChannelConst.ANDROID_TAPTAP_REYUN) ||
            SettingReader.Instance.HasDefine(ChannelConst.ANDROID_TENCENT_REYUN)
            || IsU8Define();
    }

    //平行时空，做一个区分
    private static bool IsiOSCNAdjust()
    {
        return SettingReader.Instance.HasDefine(ChannelConst.IOS_CN_ADJUST);
    }
    //平行时空，做一个区分
    public static bool IsiOSCNReYun()
    {
        // True for the iOS CN ReYun key and also for the three Android ReYun keys. Unlike
        // IsCNDefine, it leaves out the iOS Adjust key and U8.
        return
            SettingReader.Instance.HasDefine(ChannelConst.IOS_CN_REYUN) ||
            SettingReader.Instance.HasDefine(ChannelConst.ANDROID_OFFICIAL_REYUN) ||
            SettingReader.Instance.HasDefine(ChannelConst.ANDROID_TAPTAP_REYUN) ||
            SettingReader.Instance.HasDefine(ChannelConst.ANDROID_TENCENT_REYUN);
    }

    /// <summary>
    /// 是否为日语环境
    /// </summary>
    /// <returns>True表示是日本环境</returns>
    public static bool IsiOSJPDefine()
    {
        return SettingReader.Instance.HasDefine(ChannelConst.IOS_JP);
    }

    #endregion
    #region channelEnalbe

    public static bool IsReYunEnable()
    {
        bool temp = false;
        // Reports false until SettingReader is ready and has a ReYun section, so callers that run
        // before settings load see ReYun as disabled.
        if (SettingReader.Instance.IsReady && SettingReader.Instance.ReYun != null)
            temp = SettingReader.Instance.ReYun.isEnable;

        return temp;
    }

    public static string GetReYunAppToken()
    {
        // Returns an empty string under the same readiness and null checks as IsReYunEnable.
        if (SettingReader.Instance.IsReady && SettingReader.Instance.ReYun != null)
            return SettingReader.Instance.ReYun.GetAppToken();
        return string.Empty;
    }
    #endregion

    #region toubiao
    /// <summary>
    /// A settable static string with a default of "p"; it is not read from SettingReader.
    /// </summary>
    private static string _vne = "p";
    public static string VNE
    {
        get { return _vne; }
        set
        {
            _vne = value;
        }
    }
    #endregion

    #region RUM
    public static string GetRUMTag()
    {
        // This default is used when settings are not ready or give no RUM tag. A configured tag
        // "x" becomes "x.prod".
        string tag = "gog.global.prod";
        if(SettingReader.Instance.IsReady && !string.IsNullOrEmpty(SettingReader.Instance.GetRumTag()))
        {
            tag = SettingReader.Instance.GetRumTag() + ".prod";
        }
        return tag;
    }

    #endregion
    #region Channel

    public static string GetSeverChannel()
    {
        string result = string.Empty;
        // Empty until settings are ready. For U8 builds the value is "u8_" plus the channel
        // reported by U8Warpper; otherwise it is the configured server channel.
        if (SettingReader.Instance.IsReady)
        {
            if(IsU8Define())
            {
                result = "u8_" + U8Warpper.Instance.GetCurrChannel();
            }
            else
            {
                result = SettingReader.Instance.GetServerChannel();
            }
        }
        return result;
    }

    [System.Obsolete("目前只提供给SDK那使用")]
    public static string GetChannel()
    {
        // Editor runs report no channel; devices fall through to GetSeverChannel.
        if (Application.isEditor)
        {
            return string.Empty;
        }
        return GetSeverChannel();
    }

    public static string[] GetAdjustInfo()
    {
        List<string> results = new List<string>();
        // Returns an empty array unless settings are ready and Adjust is present and enabled. An
        // enabled but empty list is still returned, after a warning.
        if (SettingReader.Instance.IsReady && SettingReader.Instance.Adjust != null
            && SettingReader.Instance.Adjust.isEnable)
        {
            results = SettingReader.Instance.Adjust.GetNormal();
            if (results.Count == 0)
            {
                D.warn("adjust info is empty!!!!!");
            }
        }
        return results.ToArray();
    }
    /// <summary>
    /// 获取avazu统计数据的版本区分key
    /// </summary>
    /// <returns></returns>
    public static string GetVersionFlag()
    {
        // Reads SettingReader directly, without the IsReady check the neighbouring getters use.
        return SettingReader.Instance.GetVersionFlag();
    }

    //获取IAP Channel
    public static string GetIAPChannel()
    {
        if (Application.isEditor)
        {
            return string.Empty;
        }
        // Returned on a device when settings are not ready yet; it differs from the empty string
        // used in the editor.
        string iapChannel = "errorIAPChannel";
        if (SettingReader.Instance.IsReady)
        {
            iapChannel = SettingReader.Instance.GetIAPChannel();
        }
        return iapChannel;
    }
    #endregion

    #region SDKFlag
    /// <summary>
    /// 获取SDK的标志，用于打包的时候区分各个版本
    /// </summary>
    /// <returns>SDK的标识，空或者.sandbox或者.pro</returns>
    public static string GetSDKFlag()
    {
        string flag = string.Empty;

        if (Application.isEditor)
        {
            return "editor";
        }
        flag = ".sandbox";

        if (IxnelixSettings.Environment != "sandbox")
        {
            flag = ".pro";
        }
        flag = string.Empty;
        return flag;
    }
    #endregion

    #region 支付相关

    /// <summary>
    /// 是否为特殊渠道
    /// </summary>
    /// <returns><c>true</c>, if special channel was ised, <c>false</c> otherwise.</returns>
    public static bool IsSpecialChannel()
    {
        // Any recognised channel counts as special; only ChannelEnum.None does not.
        return Channel != ChannelEnum.None;
    }


    public static BasePaymentWrapper PaymentWrapper
    {
        get
        {
            // None, T2T3 and MJ1 builds get no wrapper, so callers must handle null. T2T3 and MJ1
            // are tested directly because Channel can resolve to an earlier match when several
            // defines are set at once.
            if (Channel == ChannelEnum.None ||
                IsT2T3Define() ||
                IsMJ1Define())
            {
                return null;
            }
            // Amazon, Samsung, Onestore and U8 each have their own wrapper. Every other channel,
            // including OFFICIAL, TAPTAP, IOSCN_ADJUST and IOSJP, falls to the AlipayWechatAndroid
            // instance.
            switch(Channel)
            {
                case ChannelEnum.Amazon:
                    return AmazonIapAndroid.Instance;
                case ChannelEnum.Samsung:
                    return SamsungIapAndroid.Instance;
                case ChannelEnum.Onestore:
                    return OneStorePayAndroid.Instance;
                case ChannelEnum.U8:
                    return U8IapAndroid.Instance;
                default:
                    return AlipayWechatAndroid.Instance;
            }
        }
    }
    #endregion
}
