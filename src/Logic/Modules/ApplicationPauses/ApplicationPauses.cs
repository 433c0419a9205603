// The rewrite's pause module (no file of the project held it), written from the readers of its signals.
using Modules.ApplicationPauses.Signals;
using UnityEngine;
using Zenject;

namespace Modules.ApplicationPauses
{
    /// <summary>
    /// Turns the engine's pause messages into the pause signals.
    /// </summary>
    public class ApplicationPauses : MonoBehaviour
    {
        [Inject] private ModelHasBeenUpdatedBeforePause _modelHasBeenUpdatedBeforePause;
        [Inject] private ModelHasBeenUpdatedAfterPause _modelHasBeenUpdatedAfterPause;
        [Inject] private ApplicationHasBeenUnpaused _applicationHasBeenUnpaused;

        private void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                _modelHasBeenUpdatedBeforePause.Fire();
                return;
            }
            _modelHasBeenUpdatedAfterPause.Fire();
            _applicationHasBeenUnpaused.Fire();
        }
    }
}
