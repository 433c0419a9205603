using Zenject;

namespace Modules.ApplicationPauses.Signals
{
    /// <summary>
    /// Fired when the app comes back, after ModelHasBeenUpdatedAfterPause.
    /// </summary>
    public class ApplicationHasBeenUnpaused : Signal<ApplicationHasBeenUnpaused>
    {
    }
}
