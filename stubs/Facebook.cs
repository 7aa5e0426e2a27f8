// Stand-in for the Facebook SDK's app events (Facebook.Unity.FB): not rebuilt. It sends
// nothing; it records each event and purchase it receives and logs it.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>
        /// Each call, as "LogAppEvent name value {k=v, ...}" or "LogPurchase price currency {k=v, ...}".
        /// </summary>
        public static readonly List<string> Records = new List<string>();

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string value = valueToSum.HasValue ? valueToSum.Value.ToString(CultureInfo.InvariantCulture) : "-";
            Record("LogAppEvent " + logEvent + " " + value, parameters);
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Record("LogPurchase " + logPurchase.ToString(CultureInfo.InvariantCulture) + " " + currency, parameters);
        }

        private static void Record(string call, Dictionary<string, object> parameters)
        {
            List<string> pairs = new List<string>();
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    pairs.Add(pair.Key + "=" + pair.Value);
                }
            }
            string line = call + " {" + string.Join(", ", pairs.ToArray()) + "}";
            Records.Add(line);
            Debug.Log("[FB] " + line);
        }
    }
}
