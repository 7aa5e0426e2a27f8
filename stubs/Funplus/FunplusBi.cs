// Stand-in for the Funplus SDK's BI (analytics) service: not rebuilt. It sends nothing; it
// records each event it receives and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Funplus
{
    public class FunplusBi
    {
        private static FunplusBi _instance;
        public static FunplusBi Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FunplusBi();
                }
                return _instance;
            }
        }

        /// <summary>Each event received, as "name properties".</summary>
        public readonly List<string> Records = new List<string>();

        public void TraceEvent(string eventName, string properties)
        {
            Records.Add(eventName + " " + properties);
            Debug.Log("[FunplusBi] " + eventName + " " + properties);
        }
    }
}
