/*
 * Sends one HTTP request with Unity's WWW inside a coroutine in the global executing space. It
 * reports the result through one string callback: the reply body on success, or a fixed error
 * string for no connection, a missing URL, an HTTP error or a timeout. The callback is cleared
 * after its first call, and any exception it throws is logged and not passed on.
 */
using System;
using System.Collections;
using Internets;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Object = UnityEngine.Object;

namespace SelmeTo
{
    public class Request
    {
        private const string TIMEOUT_RESPONSE = "timeout";
        private const string NO_CONNECTION_RESPONSE = "no-connection";
        private const string HTTP_ERROR_RESPONSE = "server-error";
        private const string UNKNOWN_ERROR_RESPONSE = "unknown-error";
        private Action<string> _callback;
        private WWW _request;

        public void Send(RequestParams @params, Action<string> callback = null)
        {
            // Stored before any check so that the failure paths, which call back synchronously
            // inside Send, can report through it too.
            _callback = callback;
            if (Internet.IsConnected())
            {
                if (string.IsNullOrEmpty(@params.Url))
                {
                    OnRequestFailed(UNKNOWN_ERROR_RESPONSE);
                    return;
                }
                CoExecuteRequest(@params.Url, @params.PostData, @params.Timeout).Execute(ExecutingSpace.Global);
            }
            else
            {
                _request = null;
                OnRequestFailed(NO_CONNECTION_RESPONSE);
            }
        }

        private IEnumerator CoExecuteRequest(string url, byte[] postData, float timeout)
        {
            _request = postData != null ? new WWW(url, postData) : new WWW(url);
            var timer = timeout;
            // Polls once per frame and subtracts the frame time from the budget, so the default 20
            // seconds at 60 fps gives up after about 1200 frames.
            while (!_request.isDone && timer >= 0f)
            {
                yield return new WaitForEndOfFrame();
                timer -= Time.deltaTime;
            }
            // A request that finished just as the budget ran out still counts as done and not as a
            // timeout.
            if (_request.isDone)
            {
                if (!string.IsNullOrEmpty(_request.error))
                {
                    Log.Info(string.Format("{0} {1}",_request.url, _request.error), LogContext.Default);
                    OnRequestFailed(HTTP_ERROR_RESPONSE);
                }
                else
                {
                    try
                    {
                        if (_callback != null)
                        {
                            _callback(_request.text);
                            _callback = null;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                    CloseRequest();
                }
            }
            else
            {
                OnRequestFailed(TIMEOUT_RESPONSE);
            }
        }

        private void CloseRequest()
        {
            if (_request == null)
            {
                return;
            }
            _request.Dispose();
            _request = null;
        }

        private void OnRequestFailed(string error)
        {
            try
            {
                if (_callback != null)
                {
                    _callback(error);
                    _callback = null;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            CloseRequest();
        }
    }
}
