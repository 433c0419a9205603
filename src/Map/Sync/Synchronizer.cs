/*
 * Starts server syncs and turns their results into events. Initialize subscribes the login,
 * unpause and sync-finished handlers, listens for the social controller's sync results and syncs
 * once immediately; Dispose undoes each subscription. A successful result is held back until the
 * map is no longer changing season and is then published as SyncFinished.
 */
using System;
using System.Collections;
using Map.MapMoving;
using Map.Sync.EventHandlers;
using Map.Sync.Events;
using Social;
using Zenject;

namespace Map.Sync {
    public class Synchronizer : IInitializable, IDisposable {
        readonly ISocialController _socialController;
        readonly IMapMover _mapMover;

        #region Mono

        public Synchronizer(ISocialController socialController, IMapMover mapMover) {
            _socialController = socialController;
            _mapMover = mapMover;
        }

        public void Initialize() {
            EventSubscriptions.Add<HandleSyncFinished>();
            EventSubscriptions.Add<HandleSocialLoginFinished>();
            EventSubscriptions.Add<SyncAfterUnpause>();
            _socialController.OnServerSyncFinished += OnSyncFinished;
            
            Syncronize();
        }

        public void Dispose() {
            EventSubscriptions.Remove<HandleSyncFinished>();
            EventSubscriptions.Remove<HandleSocialLoginFinished>();
            EventSubscriptions.Remove<SyncAfterUnpause>();
            _socialController.OnServerSyncFinished -= OnSyncFinished;
        }

        #endregion

        public void Syncronize() {
            // Skips when there is no internet, the user has never logged in, or a sync is already
            // running, so repeated triggers do not start overlapping syncs.
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable ||
                !_socialController.WasLoginedBefore() || _socialController.IsSyncStarted()) return;
            _socialController.StartSync();
        }
        
        void OnSyncFinished(bool isSuccess) {
            // Failures are dropped here, so this class publishes SyncFinished only with true.
            if (isSuccess)
                CoroutineExtensions.Execute(PublishAfterSceneChanged(isSuccess));
        }
        
        IEnumerator PublishAfterSceneChanged(bool isSuccess) {
            while (_mapMover.IsSeasonChanging)
                yield return new UnityEngine.WaitForEndOfFrame();
            EventPublisher.Publish(new SyncFinished(isSuccess));
        }
    }
}
