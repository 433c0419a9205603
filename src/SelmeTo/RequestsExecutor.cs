/*
 * Runs managed requests one at a time in the order they were added. Each new request is queued,
 * and the next one starts only after the current one's callback has run.
 */
using System.Collections.Generic;

namespace SelmeTo
{
    public class RequestsExecutor
    {
        private readonly List<ManagedRequest> _requests = new List<ManagedRequest>();
        private ManagedRequest _currentRequest;

        public void AddRequest(ManagedRequest request)
        {
            _requests.Add(request);
            StartNextRequest();
        }

        private void StartRequest(ManagedRequest managedRequest)
        {
            // Set before sending because Send can call back synchronously, and
            // OnCurrentRequestFinished reads this field.
            _currentRequest = managedRequest;
            new Request().Send(managedRequest.RequestParams, OnCurrentRequestFinished);
        }

        private void StartNextRequest()
        {
            if (_currentRequest != null)
            {
                return;
            }
            if (_requests.Count > 0)
            {
                StartRequest(_requests[0]);
            }
        }

        private void OnCurrentRequestFinished(string result)
        {
            _requests.Remove(_currentRequest);
            if (_currentRequest.Callback != null)
            {
                _currentRequest.Callback(result);
            }
            // Cleared only after the callback, so a request added from inside that callback waits
            // in the queue and is started by the call below.
            _currentRequest = null;
            StartNextRequest();
        }
    }
}
