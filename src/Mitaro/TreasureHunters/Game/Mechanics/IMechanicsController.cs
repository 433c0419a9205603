/*
 * Runs the mechanics as one coroutine taking a finish callback, with an IsExecuting flag, an
 * all-completed check and two kinds of reset.
 */
using System.Collections;
using System;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
    public interface IMechanicsController
    {
        bool IsExecuting { get; }
        IEnumerator ExecuteMechanics(Action onMechanicFinished);
        void ResetMechanics();
        bool IsAllMechanicsCompleted();
        void ResetMechanicsDependingOnFieldChanges();
    }
}
