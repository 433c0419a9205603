/*
 * Runs all mechanics as one coroutine with a finished callback, resets them fully or depending on
 * field changes, and reports whether they are executing or all completed.
 */
using System;
using System.Collections;
using Game_Legacy.GameField;

namespace Game_Legacy.Mechanics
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
