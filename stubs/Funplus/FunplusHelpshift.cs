// Stand-in for the Funplus SDK's help desk (Helpshift): not rebuilt. It shows nothing; it
// records which page was asked for and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Funplus
{
    public class FunplusHelpshift
    {
        private static FunplusHelpshift _instance;
        public static FunplusHelpshift Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FunplusHelpshift();
                }
                return _instance;
            }
        }

        /// <summary>"ShowFAQs" or "ShowConversation", once per call.</summary>
        public readonly List<string> Records = new List<string>();

        public void ShowFAQs()
        {
            Records.Add("ShowFAQs");
            Debug.Log("[FunplusHelpshift] FAQs shown");
        }

        public void ShowConversation()
        {
            Records.Add("ShowConversation");
            Debug.Log("[FunplusHelpshift] conversation shown");
        }
    }
}
