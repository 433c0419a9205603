using Zenject;

namespace Modules.ApplicationPauses.Signals
{
    /// <summary>
    /// Fired when the app goes to the background, so the model is saved before it may be killed.
    /// </summary>
    public class ModelHasBeenUpdatedBeforePause : Signal<ModelHasBeenUpdatedBeforePause>
    {
    }
}
