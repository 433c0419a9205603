/*
 * Client for the game server that sends JSON requests and keeps the session they need. Every
 * request goes through SendRequest as a UTF-8 POST queued on RequestsExecutor, and the response
 * string comes back to a callback. _session holds the server session: zero means not authorized, a
 * login or a successful response sets it, and the logout signal clears it once Initialize has
 * subscribed. Sync, PostMessage and AcceptPost log in first when there is no session; if the
 * server later reports a session error they log in again and retry once. GetBestFriends never logs
 * in and answers null without a session.
 */
using System;
using Analytics;
using Analytics.Main.Events.Alpha;
using Configs;
using JsonObject;
using Scenes;
using Scenes.Match3.Blocks;
using Scenes.Match3.Bonuses;
using Scenes.Match3.Configs;
using Scenes.Match3.Fields;
using SocialNetworks;
using SocialNetworks.Signals;
using UniRx;
using Utils.Extensions;
using Zenject;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Resources.Coins;
using Models.Roots.Players.Scenes;
using Scenes.Match3.Levels;
using Models.Roots.Players.Resources.Bonuses;

namespace SelmeTo
{
    public class SelmeToServer : ISelmeToServer, IInitializable, IDisposable
    {
        /// <summary>
        /// Error id that CheckResponseSession treats as a lost session, which triggers one
        /// reauthentication and retry.
        /// </summary>
        private const int SESSION_ERROR_CODE = 2;

        private readonly MainProgressModel _mainProgress;
        private readonly RequestsExecutor _requestsExecutor;
        private readonly IAnalyticsSender _analyticsSender;
        private readonly CoinsModel _coinsModel;
        private readonly BonusesModel _bonusesModel;
        private readonly ScenesModel _scenesModel;

        /// <summary>
        /// Callback of the latest GetBestFriends call; OnBestFreindsFinished invokes whatever is
        /// stored here when a response arrives.
        /// </summary>
        private Action<BestScoreResponse> _bestScoreCallback;
        private LogoutProcessHasBeenFinished _logoutProcessHasBeenFinished;

        /// <summary>
        /// Zero until a login succeeds, and zero again after logout; IsAuthorized reads only this.
        /// </summary>
        private long _session;

        public SelmeToServer(
            MainProgressModel mainProgress,
            RequestsExecutor requestsExecutor,
            LogoutProcessHasBeenFinished logoutProcessHasBeenFinished,
            IAnalyticsSender analyticsSender,
            CoinsModel coinsModel,
            BonusesModel bonusesModel,
            ScenesModel scenesModel)
        {
            _mainProgress = mainProgress;
            _requestsExecutor = requestsExecutor;
            _logoutProcessHasBeenFinished = logoutProcessHasBeenFinished;
            _analyticsSender = analyticsSender;
            _coinsModel = coinsModel;
            _bonusesModel = bonusesModel;
            _scenesModel = scenesModel;
        }

        /// <summary>
        /// Example: with no session, TryReconnect logs in using data. On success the sync is sent;
        /// on failure the callback gets null and nothing is sent.
        /// </summary>
        public void Sync(AuthRequestData data, Action<SyncResponse> callback)
        {
            if (!IsAuthorized())
            {
                TryReconnect(data, success =>
                {
                    if (success)
                    {
                        SyncImpl(data, callback);
                    }
                    else
                    {
                        callback(null);
                    }
                });
            }
            else
            {
                SyncImpl(data, callback);
            }
        }

        /// <summary>
        /// PostRequestData is passed to TryReconnect, so its own login details are used to renew
        /// the session.
        /// </summary>
        public void PostMessage(PostRequestData data, Action<ServerResponse> callback)
        {
            if (!IsAuthorized())
            {
                TryReconnect(data, success =>
                {
                    if (success)
                    {
                        PostMessageImpl(data, callback);
                    }
                    else
                    {
                        callback(null);
                    }
                });
            }
            else
            {
                PostMessageImpl(data, callback);
            }
        }

        /// <summary>
        /// Unlike the other entry points, this never logs in; without a session the callback runs
        /// synchronously with null.
        /// </summary>
        public void GetBestFriends(BestScoreRequestData data, Action<BestScoreResponse> callback)
        {
            if (IsAuthorized())
            {
                GetBestFriendsImpl(data, callback);
            }
            else
            {
                callback(null);
            }
        }

        /// <summary>
        /// AcceptRequestData carries the login details that TryReconnect uses here.
        /// </summary>
        public void AcceptPost(AcceptRequestData data, Action<ServerResponse> callback)
        {
            if (!IsAuthorized())
            {
                TryReconnect(data, success =>
                {
                    if (success)
                    {
                        AcceptPostImpl(data, callback);
                    }
                    else
                    {
                        callback(null);
                    }
                });
            }
            else
            {
                AcceptPostImpl(data, callback);
            }
        }

        /// <summary>
        /// Pairs with Initialize; the logout handler is attached only between the two calls.
        /// </summary>
        public void Dispose()
        {
            _logoutProcessHasBeenFinished -= OnLogoutProcessHasBeenFinished;
        }

        public void Initialize()
        {
            _logoutProcessHasBeenFinished += OnLogoutProcessHasBeenFinished;
        }

        /// <summary>
        /// Authorization means only that a nonzero session is held; it is not checked against the
        /// server.
        /// </summary>
        public bool IsAuthorized()
        {
            return _session != 0;
        }

        private void OnLogoutProcessHasBeenFinished()
        {
            _session = 0;
        }

        /// <summary>
        /// These four strings mark a transport failure rather than a server body. Any other string,
        /// including an error JSON, passes and is parsed.
        /// </summary>
        private bool CheckResponse(string response)
        {
            return response != "server-error" && response != "no-connection" && response != "timeout" && response != "unknown-error";
        }

        /// <summary>
        /// Each message's ppid is the request data's Id.
        /// </summary>
        private void PrepareBaseMessage(BaseServerMessage severMessage, BaseRequestData requestData)
        {
            severMessage.Ppid = requestData.Id;
        }

        /// <summary>
        /// Builds and sends the login message. A NetworkId other than Fb, Ok or Vk leaves Type
        /// unset. Only the method and ppid are logged, not the full message.
        /// </summary>
        private void AuthorizeImpl(AuthRequestData data, Action<string> callback)
        {
            AuthenticationMessage message = new AuthenticationMessage();
            PrepareBaseMessage(message, data);

            message.Params.FirstName = data.FirstName;
            message.Params.LastName = data.LastName;
            message.Params.Ppid = data.Id;
            message.Params.Friends = data.Friends;
            message.Params.Sex = data.Sex;
            message.Params.AccessToken = data.AccessToken;

            switch (data.NetworkId)
            {
                case SocialNetworkId.Fb:
                message.Params.Type = "fb";
                    break;
                    
                case SocialNetworkId.Ok:
                message.Params.Type = "ok";
                    break;
                    
                case SocialNetworkId.Vk:
                message.Params.Type = "vk";
                    break;
            }
            var str = message.ToJsonString();
            Log.Info(message.Method + " " + message.Ppid, LogContext.SelmeToServer);
            SendRequest(str, callback);
        }

        /// <summary>
        /// Outcome of a parsed response: Simple for success, Reconnect for a session error, Exit
        /// for any other failure.
        /// </summary>
        private enum SessionCheckResult
        {
            Simple,
            Reconnect,
            Exit
        }

        /// <summary>
        /// Parses the response twice: first as a generic ServerResponse for the success flag, then
        /// as AuthResponse or ErrorResponse. A successful response with a positive session
        /// refreshes _session, and a zero or negative value keeps the current one. On failure, an
        /// empty error gives Exit, error id 2 gives Reconnect, and any other id gives Exit.
        /// Example: a failed response with error id 5 yields Exit, and the caller gets null.
        /// </summary>
        private SessionCheckResult CheckResponseSession(string response)
        {
            var result = SessionCheckResult.Exit;
            
            JSON json = new JSON(response);
            ServerResponse serverResponse = new ServerResponse();
            serverResponse.ReadFromJson(json);
            if (serverResponse.Success)
            {
                AuthResponse authResponse = new AuthResponse();
                authResponse.ReadFromJson(json);
                if (authResponse.Data.Player.Session > 0)
                {
                    _session = authResponse.Data.Player.Session;
                }

                result = SessionCheckResult.Simple;
            }
            else
            {
                ErrorResponse errorResponse = new ErrorResponse();
                errorResponse.ReadFromJson(json);

                Log.Info(errorResponse.Error.Id + " " + json.serialized, LogContext.SelmeToServer);
                
                if (errorResponse.Error.IsEmpty())
                {
                    return result;
                }

                if (errorResponse.Error.Id == SESSION_ERROR_CODE)
                {
                    result = SessionCheckResult.Reconnect;
                }
            }
            return result;
        }

        /// <summary>
        /// Logs in with data and reports whether the login succeeded. A transport failure or an
        /// unsuccessful reply gives false. On success, the session is assigned without the positive
        /// check that CheckResponseSession applies, an analytics event is queued, and then true is
        /// passed on.
        /// </summary>
        private void TryReconnect(AuthRequestData data, Action<bool> callback)
        {
            AuthorizeImpl(data, response =>
            {
                Log.Info(response, LogContext.SelmeToServer);
                if (CheckResponse(response))
                {
                    JSON json = new JSON(response);
                    ServerResponse serverResponse = new ServerResponse();
                    serverResponse.ReadFromJson(json);
                    if (serverResponse.Success)
                    {
                        AuthResponse authResponse = new AuthResponse();
                        authResponse.ReadFromJson(json);
                        _session = authResponse.Data.Player.Session;
                        _analyticsSender.SendEventAsync(() => new GetUserDataEvent());
                        callback(true);
                    }
                    else
                    {
                        callback(false);
                    }
                }
                else
                {
                    callback(false);
                }
            });            
        }

        /// <summary>
        /// reconnect allows one reauthenticate-and-retry; the retry passes false, so a second
        /// session error ends with null instead of looping. When sync is disabled in config,
        /// callers get a SyncResponse with Success false, not null, and nothing is sent.
        /// </summary>
        private void SyncImpl(AuthRequestData data, Action<SyncResponse> callback, bool reconnect = true)
        {
            if (!Config.IsSelmeToServerSyncEnabled)
            {
                callback(new SyncResponse
                {
                    Success = false
                });

                return;
            }

            var message = new SyncMessage();
            PrepareBaseMessage(message, data);
            // The session is captured now, so a login that finishes while the payload is being
            // built does not change this message.
            message.Session = _session;

            // Filling progress and serializing run inside Observable.Start, and
            // ObserveOnMainThread returns the string to the main thread before the request is
            // queued.
            Observable.Start(() =>
            {
                _mainProgress.PrepareMessageForSync(message.Params);
                
                JSON jsonMessage = message.ToJson();
                
                // On Gameroom outside the menu scene, coins and three booster counts are added to
                // params. Example: 120 coins with 2 Mixer, 0 Single and 1 Line bonuses adds coins:
                // 120 and boosters {pot: 2, wand: 0, hat: 1}.
                if (Config.Platform == Configs.Platform.Gameroom && _scenesModel.CurrentSceneId != SceneId.Menu)
                {
                    var paramsJson = jsonMessage.ToJSON("params");
                    paramsJson.fields.Add("coins", _coinsModel.CoinsCount);
                    JSON boosters = new JSON();
                    boosters.fields.Add("pot", _bonusesModel.GetBonusCount(BonusId.Mixer));
                    boosters.fields.Add("wand", _bonusesModel.GetBonusCount(BonusId.Single));
                    boosters.fields.Add("hat", _bonusesModel.GetBonusCount(BonusId.Line));
                    paramsJson.fields.Add("boosters", boosters);
                    // The params entry is reassigned with the extended object, so the added fields
                    // appear in the serialized output.
                    jsonMessage.fields["params"] = paramsJson;
                }
                
                return jsonMessage.serialized;
            }).ObserveOnMainThread().Subscribe(jsonString =>
            {
                Log.Info("request: " + jsonString, LogContext.SelmeToServer);
                SendRequest(jsonString, response =>
                {
                    Log.Info("response: " + response, LogContext.SelmeToServer);
                    if (!CheckResponse(response))
                    {
                        callback(null);
                    }
                    else
                    {
                        // CheckResponseSession also refreshes _session from a successful reply
                        // before the body is read as a SyncResponse.
                        switch (CheckResponseSession(response))
                        {
                            case SessionCheckResult.Simple:
                                SyncResponse syncResponse = new SyncResponse();
                                JSON json = new JSON(response);
                                syncResponse.ReadFromJson(json);
                                callback(syncResponse);
                                break;
                                
                            case SessionCheckResult.Reconnect:
                                if (reconnect)
                                {
                                    TryReconnect(data, success =>
                                    {
                                        if (success)
                                        {
                                            SyncImpl(data, callback, false);
                                        }
                                        else
                                        {
                                            callback(null);
                                        }
                                    });
                                }
                                else
                                {
                                    callback(null);
                                }
                                break;
                                
                            case SessionCheckResult.Exit:
                                callback(null);
                                break;
                        }
                    }

                });
            });
        }

        /// <summary>
        /// Same session and retry flow as SyncImpl, but built synchronously. The content id picks
        /// the list key, and data.PrepareMessage fills the rest. Params.Ppid is set to the request
        /// Id after PrepareMessage, so that value wins.
        /// </summary>
        private void PostMessageImpl(PostRequestData data, Action<ServerResponse> callback, bool reconnect = true)
        {
            var message = new PostServerMessage(data.RequestContentId);
            PrepareBaseMessage(message, data);
            data.PrepareMessage(message);
            message.Params.Ppid = data.Id;
            message.Session = _session;
            var jsonString = message.ToJsonString();

            Log.Info(jsonString, LogContext.SelmeToServer);
            
            SendRequest(jsonString, response =>
            {
                Log.Info(response, LogContext.SelmeToServer);

                if (!CheckResponse(response))
                {
                    callback(null);
                }
                else
                {
                    switch (CheckResponseSession(response))
                    {
                        case SessionCheckResult.Simple:
                            ServerResponse resp = new ServerResponse();
                            resp.ReadFromJson(new JSON(response));
                            callback(resp);
                            break;
                            
                        case SessionCheckResult.Reconnect:
                            if (reconnect)
                            {
                                TryReconnect(data, success =>
                                {
                                    if (success)
                                    {
                                        PostMessageImpl(data, callback, false);
                                    }
                                    else
                                    {
                                        callback(null);
                                    }
                                });
                            }
                            else
                            {
                                callback(null);
                            }
                            break;
                        
                        case SessionCheckResult.Exit:
                            callback(null);
                            break;
                    }
                }                
            });
        }

        /// <summary>
        /// Keeps the callback in a field because the response handler is a method, not a closure.
        /// The request carries the current session.
        /// </summary>
        private void GetBestFriendsImpl(BestScoreRequestData data, Action<BestScoreResponse> callback)
        {
            _bestScoreCallback = callback;
            
            var message = new BestScoreMessage();
            PrepareBaseMessage(message, data);
            message.Session = _session;
            data.PrepareMessage(message);

            var jsonString = message.ToJsonString();
            Log.Info(jsonString, LogContext.SelmeToServer);

            SendRequest(jsonString, OnBestFreindsFinished);
        }

        /// <summary>
        /// No session check happens here: a session error is not retried and does not refresh or
        /// clear _session. Only the four transport-failure strings give null; any other body is
        /// parsed as a BestScoreResponse.
        /// </summary>
        private void OnBestFreindsFinished(string response)
        {
            Log.Info(response, LogContext.SelmeToServer);
            
            if (CheckResponse(response))
            {
                BestScoreResponse responseObject = new BestScoreResponse();
                responseObject.ReadFromJson(new JSON(response));
                _bestScoreCallback(responseObject);
            }
            else
            {
                _bestScoreCallback(null);
            }
        }

        /// <summary>
        /// Same retry flow as PostMessageImpl; the default case handles Exit.
        /// </summary>
        private void AcceptPostImpl(AcceptRequestData data, Action<ServerResponse> callback, bool reconnect = true)
        {
            var message = new AcceptServerMessage();
            PrepareBaseMessage(message, data);
            message.Session = _session;
            data.PrepareMessage(message);
            
            var jsonString = message.ToJsonString();
            Log.Info(jsonString, LogContext.SelmeToServer);
            SendRequest(jsonString, response =>
            {
                Log.Info(response, LogContext.SelmeToServer);
                if (!CheckResponse(response))
                {
                    callback(null);
                }
                else
                {
                    switch (CheckResponseSession(response))
                    {
                        case SessionCheckResult.Simple:
                            ServerResponse resp = new ServerResponse();
                            resp.ReadFromJson(new JSON(response));
                            callback(resp);
                            break;
                            
                        case SessionCheckResult.Reconnect:
                            if (reconnect)
                            {
                                TryReconnect(data, success =>
                                {
                                    if (success)
                                    {
                                        AcceptPostImpl(data, callback, false);
                                    }
                                    else
                                    {
                                        callback(null);
                                    }
                                });
                            }
                            else
                            {
                                callback(null);
                            }
                            break;
                        
                        default:
                            callback(null);
                            break;
                    }
                }        
            });
        }

        /// <summary>
        /// Every message goes to the same auth URL from config as a UTF-8 POST body. The executor
        /// queues the request and later passes the response text to callback.
        /// </summary>
        private void SendRequest(string message, Action<string> callback)
        {
            var request = new ManagedRequest
            {
                RequestParams =
                {
                    Url = Config.SelmeToServer.GetAuthUrl(),
                },
                Callback = callback
            };

            request.RequestParams.PostData = System.Text.Encoding.UTF8.GetBytes(message);
            _requestsExecutor.AddRequest(request);
        }
    }
}
