/*
 * Reacts only to successful syncs, publishing AceInTheHoleDataUpdated and then firing
 * SyncFinishedSignal with true in that order; a failed sync produces neither.
 */
using EventHandlers;
using Map.Sync.Events;
using Map.Sync.Signals;
using RegularOffers.AceInTheHole.Events;

namespace Map.Sync.EventHandlers {
    public class HandleSyncFinished : IEventHandler<SyncFinished> {
        readonly SyncFinishedSignal.Trigger _syncFinishedSignal;

        #region Mono

        public HandleSyncFinished(SyncFinishedSignal.Trigger syncFinishedSignal) {
            _syncFinishedSignal = syncFinishedSignal;
        }

        #endregion

        public void Handle(SyncFinished eventMessage) {
            if (eventMessage.IsSuccess) {
                EventPublisher.Publish(new AceInTheHoleDataUpdated());
                _syncFinishedSignal.Fire(true);
            }
        }
    }
}
