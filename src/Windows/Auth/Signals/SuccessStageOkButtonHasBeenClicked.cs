/*
 * Parameterless signal raised by the Success stage's OK button; the window closes on it.
 */
using Zenject;

namespace Windows.Auth.Signals
{
    public class SuccessStageOkButtonHasBeenClicked : Signal<SuccessStageOkButtonHasBeenClicked>
    {
    }
}
