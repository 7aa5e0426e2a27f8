// Stand-in for the Adjust attribution SDK behind the game's AdjustProxy: not rebuilt. It sends
// nothing; it records each event token it receives and logs it.
using System.Collections.Generic;
using UnityEngine;

public class AdjustProxy
{
    private static AdjustProxy _instance;
    public static AdjustProxy Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdjustProxy();
            }
            return _instance;
        }
    }

    /// <summary>Each event token received, in order.</summary>
    public readonly List<string> Records = new List<string>();

    public void TraceEvent(string eventToken)
    {
        Records.Add(eventToken);
        Debug.Log("[Adjust] event " + eventToken);
    }
}
