// The game's own event (no file of the project held it), written from its publisher LanguageButton.
using Language;

namespace Windows.Events
{
    /// <summary>
    /// The player picked a language in the language window.
    /// </summary>
    public class SwitchLanguageRequested
    {
        public readonly LangType Language;

        public SwitchLanguageRequested(LangType language)
        {
            Language = language;
        }
    }
}
