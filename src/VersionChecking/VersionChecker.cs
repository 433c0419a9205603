/*
 * Asks the server for stable and force version numbers once, the first time the internet
 * connection signal arrives. The request body comes from VersionCheckRequest and goes through
 * RequestsExecutor with a 3-second timeout. The reply is parsed by VersionCheckResponse, changed
 * values are written to VersionCheckingModel, and VersionHasBeenChecked is fired with the stored
 * force version.
 */
using System;
using System.Text;
using Models.Roots.Players.Other;
using UnityEngine;
using Zenject;
using SelmeTo;
using VersionChecking.Signals;
using Internets.Signals;

namespace VersionChecking
{
    public class VersionChecker : IInitializable, IDisposable
    {
        private readonly RequestsExecutor _requestsExecutor;
        private readonly VersionCheckingModel _versionCheckingModel;
        private readonly VersionHasBeenChecked _versionHasBeenChecked;
        private InternetHasBeenConnected _internetHasBeenConnected;

        private bool _isRequested;

        public VersionChecker(RequestsExecutor requestsExecutor, VersionCheckingModel versionCheckingModel
            , VersionHasBeenChecked versionHasBeenChecked, InternetHasBeenConnected internetHasBeenConnected
        )
        {
            _requestsExecutor = requestsExecutor;
            _versionCheckingModel = versionCheckingModel;
            _versionHasBeenChecked = versionHasBeenChecked;
            _internetHasBeenConnected = internetHasBeenConnected;
        }

        public void Initialize()
        {
            _internetHasBeenConnected += OnInternetHasBeenConnected;
        }

        public void Dispose()
        {
            _internetHasBeenConnected -= OnInternetHasBeenConnected;
        }

        private void OnInternetHasBeenConnected()
        {
            // The flag is set before sending, so later reconnects send nothing, even when the
            // first request fails.
            if (_isRequested) return;
            _isRequested = true;

            var textForRequest = new VersionCheckRequest(Configs.Config.Platform).Serialize();
            Log.Info("request: " + textForRequest, LogContext.SelmeToServer);

            var request = new ManagedRequest();
            request.RequestParams.PostData = Encoding.UTF8.GetBytes(textForRequest);
            request.RequestParams.Url = Configs.Config.SelmeToServer.GetVersionCheckingUrl();
            request.RequestParams.Timeout = 3f;
            request.Callback = OnRequestFinished;
            _requestsExecutor.AddRequest(request);
        }

        /// <summary>
        /// The signal fires even when the response is unsuccessful. In that case it carries the
        /// force version already stored in the model.
        /// </summary>
        private void OnRequestFinished(string text)
        {
            var response = new VersionCheckResponse(text);
            Log.Info("response: " + text, LogContext.SelmeToServer);
            
            if (response.IsSuccess)
            {
                // The model is marked dirty only when a value actually changed.
                if (response.ForceVersion != _versionCheckingModel.ForceVersion)
                {
                    _versionCheckingModel.ForceVersion = response.ForceVersion;
                    _versionCheckingModel.SetDirty();
                }

                if (response.StableVersion != _versionCheckingModel.StableVersion)
                {
                    _versionCheckingModel.StableVersion = response.StableVersion;
                    _versionCheckingModel.SetDirty();
                }
            }

            _versionHasBeenChecked.Fire(_versionCheckingModel.ForceVersion);
        }
    }
}
