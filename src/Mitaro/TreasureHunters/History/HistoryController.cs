/*
 * Keeps the in-memory action history and hands it out compressed. Initialize registers the
 * CreateAction handler and subscribes to CreateActionSignal; each payload is queued in
 * HistoryModel and marks the model dirty. GetCompressedHistory rebuilds the compressed text only
 * when the model is dirty and otherwise returns the cached copy. The first call always builds,
 * because IsDirty starts as true.
 */
using History.Signals;
using Zenject;

namespace History
{
    public class HistoryController : IHistoryController, IInitializable
    {
        private HistoryModel _model;

        private CreateActionSignal _createActionSignal;

        public HistoryController(HistoryModel model, CreateActionSignal createActionSignal)
        {
            _model = model;
            _createActionSignal = createActionSignal;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.CreateAction>();

            _createActionSignal.Event += this.CreateAction;
        }

        public string GetCompressedHistory()
        {
            if(_model.IsDirty)
            {
                _model.IsDirty = false;
                _model.CompressedHistoryCache = new HistoryBuilder(_model.Actions).Compress();
                return _model.CompressedHistoryCache;
            }
            return _model.CompressedHistoryCache;
        }

        private void CreateAction(ActionType actionType, string value)
        {
            ActionData data = new ActionData(actionType, value);
            _model.Actions.Enqueue(data);
            _model.IsDirty = true;
        }
    }
}
