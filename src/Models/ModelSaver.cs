/*
 * Keeps the model saved. `Initialize` subscribes to the pause signal for an immediate synchronous
 * `Model.Save`. It also starts a global coroutine that calls `Model.SaveAsync` once per second for
 * as long as it runs.
 */
using System.Collections;
using Modules.ApplicationPauses.Signals;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Models
{
    public class ModelSaver : IInitializable
    {
        [Inject] private ModelHasBeenUpdatedBeforePause _modelHasBeenUpdatedBeforePause;

        public void Initialize()
        {
            _modelHasBeenUpdatedBeforePause += OnModelHasBeenUpdatedBeforePause;
            // `ExecutingSpace.Global` runs the loop outside any scene-bound runner.
            CoLoop().Execute(ExecutingSpace.Global);
        }
        
        private static void OnModelHasBeenUpdatedBeforePause()
        {
            Model.Save();
        }

        private static IEnumerator CoLoop()
        {
            while (true)
            {
                Model.SaveAsync();
                // With a one-second wait, at most one `SaveAsync` call is issued per second.
                yield return new WaitForSeconds(1f);
            }
            // ReSharper disable once IteratorNeverReturns
        }
    }
}
