// The game's own language controller (no file of the project held it), written from its callers:
// LanguageController.GetText(LangElement[, LangType]), CurrentLanguage / GetCurrentLanguage(), GetCurrentLanguageISO(),
// the static OnLanguageChanged event and SetImage(GUILocalizedImage). The project ships no localized strings (no
// text table is in the tree), so GetText gives the key's own name in every language.
using System;
using System.Collections.Generic;
using Language.Events;
using UnityEngine;

namespace Language
{
    /// <summary>
    /// Holds the player's language: the one chosen before (kept in PlayerPrefs), else Russian for
    /// the languages that get the Russian panel and English for the others.
    /// </summary>
    public static class LanguageController
    {
        private const string LANGUAGE_KEY = "Language";

        // The languages that get the Russian panel (LANGUAGES_FOR_RUSSIAN_PANEL in src/Constants.cs).
        private static readonly List<SystemLanguage> RussianSystemLanguages = new List<SystemLanguage>
        {
            SystemLanguage.Russian, SystemLanguage.Ukrainian, SystemLanguage.Belarusian
        };

        private static readonly List<GUILocalizedImage> Images = new List<GUILocalizedImage>();
        private static LangType? _currentLanguage;

        public static event Action OnLanguageChanged;

        public static LangType CurrentLanguage
        {
            get
            {
                if (_currentLanguage == null)
                {
                    var saved = PlayerPrefs.GetInt(LANGUAGE_KEY, -1);
                    _currentLanguage = Enum.IsDefined(typeof(LangType), saved)
                        ? (LangType) saved
                        : RussianSystemLanguages.Contains(Application.systemLanguage) ? LangType.RU : LangType.EN;
                }
                return _currentLanguage.Value;
            }
        }

        public static LangType GetCurrentLanguage()
        {
            return CurrentLanguage;
        }

        /// <summary>
        /// The two-letter ISO 639-1 code of the current language, e.g. "ru", "en", "ja".
        /// </summary>
        public static string GetCurrentLanguageISO()
        {
            switch (CurrentLanguage)
            {
                case LangType.KR:
                    return "ko";
                case LangType.JP:
                    return "ja";
                case LangType.CN:
                    return "zh";
                default:
                    return CurrentLanguage.ToString().ToLowerInvariant();
            }
        }

        public static string GetText(LangElement element)
        {
            return GetText(element, CurrentLanguage);
        }

        public static string GetText(LangElement element, LangType language)
        {
            return element.ToString();
        }

        /// <summary>
        /// Shows the image in the current language and switches it along with later changes.
        /// </summary>
        public static void SetImage(GUILocalizedImage image)
        {
            if (!Images.Contains(image))
            {
                Images.Add(image);
            }
            image.ChangeLanguage(CurrentLanguage);
        }

        /// <summary>
        /// Keeps the new language, switches the registered images, then tells OnLanguageChanged
        /// listeners and LanguageChangedEvent handlers.
        /// </summary>
        public static void SetLanguage(LangType language)
        {
            _currentLanguage = language;
            PlayerPrefs.SetInt(LANGUAGE_KEY, (int) language);
            PlayerPrefs.Save();
            Images.RemoveAll(image => image == null);
            foreach (var image in Images)
            {
                image.ChangeLanguage(language);
            }
            if (OnLanguageChanged != null)
            {
                OnLanguageChanged();
            }
            EventPublisher.Publish(new LanguageChangedEvent());
        }
    }
}
