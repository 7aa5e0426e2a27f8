// Stand-in for the Ixnelix BI SDK: not rebuilt. It sends nothing; it records the game language
// it is given and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Ixnelix
{
    public enum IxnelixLanguage
    {
        English,
        SimplifiedChinese,
        TraditionalChinese,
        Arabic,
        Dutch,
        French,
        German,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Norwegian,
        Polish,
        Portuguese,
        Russian,
        Spanish,
        Swedish,
        Thai,
        Turkish
    }

    public class IxnelixSdk
    {
        private static IxnelixSdk _instance;
        public static IxnelixSdk Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IxnelixSdk();
                }
                return _instance;
            }
        }

        /// <summary>Each language set, in order.</summary>
        public readonly List<IxnelixLanguage> Records = new List<IxnelixLanguage>();

        public void setGameLanguage(IxnelixLanguage language)
        {
            Records.Add(language);
            Debug.Log("[Ixnelix] game language " + language);
        }
    }
}

namespace Ixnelix.Internal
{
    public static class IxnelixSettings
    {
        public static string Environment = "production";
    }
}
