using Zenject;

namespace Localizations.Signals
{
    /// <summary>
    /// Fired with the new language once the player has switched it.
    /// </summary>
    public class LanguageHasBeenChanged : Signal<LanguageHasBeenChanged, LanguageId>
    {
    }
}
