using Zenject;

namespace Modules.ApplicationPauses.Signals
{
    /// <summary>
    /// Fired when the app comes back, so views whose values depend on the time refresh.
    /// </summary>
    public class ModelHasBeenUpdatedAfterPause : Signal<ModelHasBeenUpdatedAfterPause>
    {
    }
}
