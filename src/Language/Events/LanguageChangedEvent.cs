// The game's own event (no file of the project held it), written from its handler FixLogoPositionWhenLangChanged.
namespace Language.Events
{
    /// <summary>
    /// Published by LanguageController.SetLanguage once the new language is in use.
    /// </summary>
    public class LanguageChangedEvent
    {
    }
}
