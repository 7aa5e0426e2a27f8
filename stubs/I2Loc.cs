// Stand-in for the I2 Localization library (I2.Loc): a small working replacement, not the
// library. Terms are the game's data, src/Resources/Localization/terms.json (term -> text),
// read once through Resources.Load; a term it does not hold reads as the term itself.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static Dictionary<string, string> _terms;

        /// <summary>Kept for the game to read back; the shipped terms are one language (English).</summary>
        public static string CurrentLanguageCode { get; set; } = "en";

        internal static string GetTranslation(string term)
        {
            if (_terms == null)
            {
                TextAsset asset = Resources.Load<TextAsset>("Localization/terms");
                if (asset == null)
                {
                    return term;
                }
                _terms = JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text);
            }
            string text;
            if (term != null && _terms.TryGetValue(term, out text))
            {
                return text;
            }
            return term;
        }
    }

    public static class ScriptLocalization
    {
        /// <summary>fixForRTL is accepted and unused: the shipped terms hold no right-to-left text.</summary>
        public static string Get(string term, bool fixForRTL = true)
        {
            return LocalizationManager.GetTranslation(term);
        }

        /// <summary>The term's text with {0}, {1}, ... replaced by contents in order.</summary>
        public static string GetWithMultyContents(string term, bool fixForRTL, string[] contents)
        {
            string text = Get(term, fixForRTL);
            if (contents != null)
            {
                for (int i = 0; i < contents.Length; i++)
                {
                    text = text.Replace("{" + i + "}", contents[i]);
                }
            }
            return text;
        }
    }
}
