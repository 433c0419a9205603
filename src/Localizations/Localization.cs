// The rewrite's localization (no file of the project held it), written from its callers: GetString(id),
// GetString(language, id) and ChooseDefaultLanguage(systemLanguage) for the options' first language. As with the
// primary's LanguageController, the project ships no localized strings (no text table is in the tree), so a string
// is its key's own name in every language.
using UnityEngine;

namespace Localizations
{
    public static class Localization
    {
        public static string GetString(LocalizationStringId id)
        {
            return id.ToString();
        }

        public static string GetString(LanguageId languageId, LocalizationStringId id)
        {
            return id.ToString();
        }

        /// <summary>
        /// Russian for the languages that get the Russian panel (Constants.LANGUAGES_FOR_RUSSIAN_PANEL), English
        /// for the others.
        /// </summary>
        public static LanguageId ChooseDefaultLanguage(SystemLanguage systemLanguage)
        {
            return Constants.LANGUAGES_FOR_RUSSIAN_PANEL.Contains(systemLanguage) ? LanguageId.Ru : LanguageId.En;
        }
    }
}
