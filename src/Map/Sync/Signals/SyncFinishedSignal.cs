/*
 * Declares a bool signal and its trigger type used to announce sync completion.
 */
using Zenject.Commands;

namespace Map.Sync.Signals {
    public class SyncFinishedSignal : Signal<bool> {
        public class Trigger : TriggerBase {}
    }
}
