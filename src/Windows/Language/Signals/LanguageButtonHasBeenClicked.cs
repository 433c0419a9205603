/*
 * Zenject signal that carries the LanguageId of the clicked language button.
 */
using Localizations;
using Zenject;

namespace Windows.Language.Signals
{
    public class LanguageButtonHasBeenClicked : Signal<LanguageButtonHasBeenClicked, LanguageId> 
    {

    }
}
