/*
 * Sends analytics events to Facebook and Adjust. Trace wraps an event with its target flags; once
 * the SDK reports itself installed, it flushes any queued events and sends the new one, and before
 * that it queues the event. Send maps event names to Adjust tokens per platform, using settings
 * read in the constructor, and a per-user flag stored after an Adjust send stops the same event
 * from being sent again. The constructor, reached through the lazy Instance, also sends the
 * first-launch event once, guarded by a stored key that is not per user.
 */
using System.Collections.Generic;
using Funplus;
using System;
public class TrackEvent
{
    #region 事件记录
    public const int TRACK_LEVEL = 15;
    public const int TRACK_LEVEL_10 = 10;
    public const int TRACK_LEVEL_8 = 8;
    public const int TRACK_LEVEL_6 = 6;
    public const int TRACK_LEVEL_5 = 5;
    public const int TRACK_LOGIN_DAY_2 = 1;
    public const int TRACK_LOGIN_DAY_7 = 7;
    #endregion

    #region adjust events
    /// <summary>
    /// Map event names to Adjust tokens; they stay empty when settings are not ready or Adjust is
    /// disabled, and then no Adjust event is sent.
    /// </summary>
    private Dictionary<string, string> _adjustEventsAndroid = new Dictionary<string, string>();
    private Dictionary<string, string> _adjustEventsIOS = new Dictionary<string, string>();
    #endregion

    #region singleton
    private static TrackEvent _instance = null;
    public static TrackEvent Instance
    {
        get
        {
            // The first access builds the instance, and building it also runs the first-launch
            // check.
            if (_instance == null)
            {
                _instance = new TrackEvent();
            }

            return _instance;
        }
    }
    #endregion

    #region constructor

    public TrackEvent()
    {
        //事件来源于SDK
        if (SettingReader.Instance.IsReady && SettingReader.Instance.AdjustEnable())
        {
            _adjustEventsAndroid = SettingReader.Instance.GetAdjustAndroidEvents();
            _adjustEventsIOS = SettingReader.Instance.GetAdjustiOSEvents();
        }

        SendFirstLaunchEvent();
        
    }

    #endregion

    #region FB Trace Event
    /// <summary>
    /// 向FB发送事件
    /// </summary>
    /// <param name="eventName">事件名</param>
    /// <param name="param">参数列表,key-value对的顺序排列</param>
    /// 
    public void TraceEventToFB(string eventName, params string[] param)
    {
        if (CustomDefine.IsTorlaZoPackage()) return;
        if (UnityEngine.Application.isEditor) return;
        if (CustomDefine.IsCNDefine()) return;

        Dictionary<string, object> eventParam = null;
        // param alternates keys and values, for example ("level", "5") becomes {level: "5"}; an
        // odd count throws at param[i + 1], and a repeated key throws in Add.
        if (param != null && param.Length > 0)
        {
            eventParam = new Dictionary<string, object>();
            for (int i = 0; i < param.Length; i += 2)
            {
                eventParam.Add(param[i], param[i + 1]);
            }
        }
        // With no params the event is logged with a null parameter dictionary; the null second
        // argument passes no value to sum.
        Facebook.Unity.FB.LogAppEvent(eventName, null, eventParam);
    }
    #region 购买事件
    /// <summary>
    /// 向FB发送购买事件
    /// </summary>
    /// <param name="param"></param>
    public void TracePurchaseToFB(float price, string curreny, Dictionary<string, object> param = null)
    {
        if (CustomDefine.IsTorlaZoPackage()) return;
        if (UnityEngine.Application.isEditor) return;
        if (CustomDefine.IsCNDefine()) return;

        // Purchases are logged only on Android; every other platform does nothing here.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            Facebook.Unity.FB.LogPurchase(price, curreny, param);
        }
    }
    #endregion
    #endregion

    #region Trace Event
    /// <summary>
    /// 统计需要通过Trakcer统计的数据
    /// </summary>
    /// <param name="eventName"></param>
    public void Trace(string eventName, Type type = Type.Facebook, params string[] datas)
    {
        if (type == Type.None)
            return;

        if (UnityEngine.Application.isEditor) return;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        // Follows the same pairing rule as TraceEventToFB, but the dictionary is always created
        // and is empty when no datas are given.
        for (int i = 0; i < datas.Length; i += 2)
        {
            dic.Add(datas[i], datas[i + 1]);
        }
        EventTrackData eventData = new EventTrackData();
        eventData.type = type;
        eventData.eventName = eventName;
        eventData.param = dic;
        if (Funplus.FunplusSdk.Instance.IsSdkInstalled()) {
            //先发缓存数据
            while (caches.Count > 0) {
                Send (caches.Dequeue ());
            }
            Send (eventData);
        } else {
            caches.Enqueue(eventData);
        }
    }

    /// <summary>
    /// Checks a per-user stored key named after the event.
    /// </summary>
    bool HadSend(string type)
    {
        return PlayerPrefsEx.HasUidKey(type);
    }

    public void SendFirstPurchase()
    {
        Trace(Name.FIRST_PURCHASE, Type.Adjust);
    }

    #region first_launch event
    public void SendFirstLaunchEvent()
    {
        if (UnityEngine.Application.isEditor) return;

        //游戏启动
        if (!PlayerPrefsEx.HasKey(Name.FIRST_LAUNCH))
        {
            string adjustEvent = string.Empty;
            //检查Adjust平台是否定义了该事件
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                if (_adjustEventsAndroid.ContainsKey(TrackEvent.Name.FIRST_LAUNCH))
                {
                    adjustEvent = _adjustEventsAndroid[TrackEvent.Name.FIRST_LAUNCH];
                }
            }
            else
            {
                if (_adjustEventsIOS.ContainsKey(TrackEvent.Name.FIRST_LAUNCH))
                {
                    adjustEvent = _adjustEventsIOS[TrackEvent.Name.FIRST_LAUNCH];
                }
            }

            //adjustEvent不为空表示需要发送一次first launch事件
            if (!string.IsNullOrEmpty(adjustEvent))
            {
                AdjustProxy.Instance.TraceEvent(adjustEvent);
                //本地记录事件触发记录
                PlayerPrefsEx.SetInt(Name.FIRST_LAUNCH, 1);
            }

        }
        
    }
    #endregion
    
    private void Send(EventTrackData data)
    {
        //同类统计数据是否已经发送过
        if (HadSend(data.eventName)) return;

        // Type values are bit flags, for example Facebook | Adjust = 5 goes to both; the GA bit is
        // not acted on here.
        if ((data.type & Type.Facebook) > 0)
        {
            Funplus.FunplusFacebook.Instance.LogEvent(data.GetContent());
        }

        if ((data.type & Type.Adjust) > 0)
        {
            string adjustEvent = string.Empty;
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                if (_adjustEventsAndroid.ContainsKey(data.eventName))
                {
                    adjustEvent = _adjustEventsAndroid[data.eventName];
                }
            }
            else
            {
                if (_adjustEventsIOS.ContainsKey(data.eventName))
                {
                    adjustEvent = _adjustEventsIOS[data.eventName];
                }
            }

            if (!string.IsNullOrEmpty(adjustEvent))
            {
                // This return comes before sending and before the flag is stored, so in this case
                // the event stays unmarked.
                if (CustomDefine.IsiOSCNReYun())
                {
                    return;
                }
                AdjustProxy.Instance.TraceEvent(adjustEvent);
                PlayerPrefsEx.SetIntByUid(data.eventName, 1);
            }
        }
    }
    #endregion

    #region Track data struct
    private class EventTrackData
    {
        public string eventName;
        public Type type;
        public Dictionary<string, string> param;

        /// <summary>
        /// Only the name is sent to Facebook; param is not included.
        /// </summary>
        public string GetContent()
        {
            return eventName;
        }
    }
    /// <summary>
    /// Events traced before the SDK is installed wait here, and nothing is sent until a later Trace
    /// finds it installed.
    /// </summary>
    private Queue<EventTrackData> caches = new Queue<EventTrackData>();
    public enum Type
    {
        None = 0,
        Facebook = 1,
        GA = 2,
        Adjust = 4,
    }
    #endregion

    #region trace name

    /// <summary>
    /// 用于记录FaceBook统计事件的名称.
    /// 与上面的事件名称没有关联,注意事件上限为25
    /// </summary>
    public struct FacebookEventNames
    {
        public const string STRONGHOLD_LEVEL = "Stronghold Level";
        public const string COMPLETED_TUTORIAL = "Completed Tutorial";
        public const string JOIN_ALLIANCE = "Join Group";
        public const string PURCHASE = "purchase";
    }

    /// <summary>
    /// 此处声明的是统计事件在SDK后台显示的名称
    /// </summary>
    public struct Name
    {
        public const string JOIN_ALLIANCE = "join_alliance";
        public const string STRONGHOLD_LEVEL = "stronghold_level_15";
        public const string COMPLETED_TUTORIAL = "completed_tutorial";
        public const string PURCHASE = "purchase";
        public const string PAYING_USER = "paying_user";
        public const string FIRST_LAUNCH = "first_launch";
        public const string FIRST_PURCHASE = "first_purchase";

        public const string STRONGHOLD_LEVEL_10 = "stronghold_level_10";
        public const string STRONGHOLD_LEVEL_5 = "stronghold_level_5";
        public const string STRONGHOLD_LEVEL_6 = "stronghold_level_6";
        public const string STRONGHOLD_LEVEL_8 = "stronghold_level_8";
        public const string PAYMENT_START = "payment_start";
        public const string LOGIN_2_DAY = "day_2_login";
        public const string LOGIN_7_DAY = "day_7_login";
    }

    #endregion
}
