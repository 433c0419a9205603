/*
 * Requests a server sync when data is refreshed after unpausing, except while the metaworld
 * tutorial is active, so a sync is not started in the middle of it.
 */
using EventHandlers;
using Map.Metaworld;
using Pause.Events;

namespace Map.Sync.EventHandlers {
    public class SyncAfterUnpause : IEventHandler<OnDataUpdatedAfterUnpause> {
        readonly MetaworldTutorialController _metaworldTutorialController;
        readonly Synchronizer _synchronizer;

        #region Mono

        public SyncAfterUnpause(MetaworldTutorialController metaworldTutorialController, Synchronizer synchronizer) {
            _metaworldTutorialController = metaworldTutorialController;
            _synchronizer = synchronizer;
        }

        #endregion

        public void Handle(OnDataUpdatedAfterUnpause eventMessage) {
            if (_metaworldTutorialController.IsActive) return;
            _synchronizer.Syncronize();
        }
    }
}
