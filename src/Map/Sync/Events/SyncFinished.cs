/*
 * Immutable event telling subscribers whether a server sync succeeded.
 */
namespace Map.Sync.Events {
    public class SyncFinished {
        public SyncFinished(bool isSuccess) {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; private set; }
    }
}
