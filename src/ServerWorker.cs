/*
 * Sends game requests to a server through a serialized connector and hands parsed JSON replies
 * back through callbacks. A long session value taken from authentication replies marks the worker
 * as authorized. When none is held, Sync, PostMessage and AcceptPost first authorize through
 * TryReconnect, then send their message carrying that session. Each reply is screened by
 * CheckResponse for error marker strings; CheckResponseSession then chooses between returning a
 * parsed response, reauthorizing and resending once, or returning null. GetBestFriends instead
 * needs a session beforehand and keeps its callback in a field until the reply arrives. With
 * DebugMode on, outgoing messages and replies are logged in 500-character pieces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServerWorker : MonoBehaviour
{
    [SerializeField]
    private ServerConnector _connector;

    /// <summary>
    /// Zero means no session, and that is all IsAuthorized checks. CheckResponseSession replaces
    /// the value only with a positive one, while TryReconnect copies whatever the auth reply holds.
    /// So a success reply with session 0 there leaves the worker unauthorized.
    /// </summary>
    private long _session = 0;

    public bool IsAuthorized()
    {
        return _session != 0;
    }

    /// <summary>
    /// Result of CheckResponseSession: Simple for a reply marked successful, Reconnect for a
    /// failure whose error id equals SESSION_ERROR_CODE, and Exit for every other failure.
    /// </summary>
    public enum SessionCheckResult
    {
        Simple,
        Reconnect,
        Exit
    }

    private const int SESSION_ERROR_CODE = 2;

    private Action<ServerDataModel.AuthResponse> _authCallback;

    /// <summary>
    /// Returns false only when the reply exactly equals one of the four marker strings. Anything
    /// else, including null or an empty string, counts as usable and goes on to JSON parsing in the
    /// callers.
    /// </summary>
    private bool CheckResponse(string response)
    {
        if (response == "server-error" ||
            response == "no-connection" ||
            response == "timeout" ||
            response == "unknown-error")
        {
            return false;
        }
    
        return true;
    }

    /// <summary>
    /// Copies the request Id into the message's ppid; every send path here calls it before adding
    /// its own fields.
    /// </summary>
    private void PrepareBaseMessage(BaseServerMessage severMessage, BaseRequestData requestData)
    {
        severMessage.ppid = requestData.Id;
    }

    private bool CheckServerResponse(ServerDataModel.BaseServerResponse response)
    {
        return response.success;
    }

    /// <summary>
    /// Builds an authentication message from the request's profile fields and token and sends it.
    /// The raw reply goes straight to the callback unchecked, so TryReconnect does the screening
    /// and parsing.
    /// </summary>
    private void AuthorizeImpl(AuthRequestData data, Action<string> callback)
    {
        var message = new AuthenticationMessage();
        PrepareBaseMessage(message, data);
        message.@params.first_name = data.FirstName;
        message.@params.last_name = data.LastName;
        message.@params.ppid = data.Id;
        message.@params.friends = data.Friends;
        message.@params.sex = data.sex;
        message.@params.access_token = data.AccessToken;
        // Maps the network type to its short code; a type outside these three cases leaves
        // params.type at whatever the message started with.
        switch (data.type)
        {
            case Social.SocialNetworkType.Facebook:
                message.@params.type = "fb";
                break;
            case Social.SocialNetworkType.OK:
                message.@params.type = "ok";
                break;
            case Social.SocialNetworkType.VK:
                message.@params.type = "vk";
                break;
        }

        var _request = message.ToJsonString();
        WriteLog("auth_message", _request);
        _connector.Send(message.ToJsonString(), callback);
    }

    /// <summary>
    /// Starts from Exit and reads the reply's success flag. A successful reply also updates
    /// _session as a side effect, so a caller that gets Simple already holds any new session before
    /// it parses the rest.
    /// </summary>
    private SessionCheckResult CheckResponseSession(string response)
    {
        var result = SessionCheckResult.Exit;
        var json = new JsonObject.JSON(response);
        var serverResponse = new ServerDataModel.BaseServerResponse();
        serverResponse.ReadFromJson(json);
        if (serverResponse.success)
        {
            var authResponse = new ServerDataModel.AuthResponse();
            authResponse.ReadFromJson(json);
            // Only positive values replace the stored session: a success reply carrying 0 keeps
            // the current one.
            if (authResponse.data.player.session > 0)
            {
                _session = authResponse.data.player.session;
            }

            result = SessionCheckResult.Simple;
        }
        else
        {
            var errorResponse = new ServerDataModel.ErrorResponse();
            errorResponse.ReadFromJson(json);
            Log.Info(json.serialized);
            Log.Info(errorResponse.error.id.ToString());
            // Reconnect needs a non-empty error block whose id is 2; a failure with id 5, for
            // example, stays Exit.
            if (!errorResponse.error.IsEmpty() && errorResponse.error.id == SESSION_ERROR_CODE)
            {
                result = SessionCheckResult.Reconnect;
            }
        }

        return result;
    }
    
    /// <summary>
    /// Sends a fresh authorization with the same request data and reports true only when the reply
    /// passes CheckResponse and is marked successful. It stores the reply's session first, so the
    /// retried request carries it.
    /// </summary>
    private void TryReconnect(AuthRequestData data, Action<bool> callback)
    {
        AuthorizeImpl(data, (response) =>
        {
            WriteLog("auth_response", response);
            if (CheckResponse(response))
            {
                var json = new JsonObject.JSON(response);
                var serverResponse = new ServerDataModel.BaseServerResponse();
                serverResponse.ReadFromJson(json);
                if (serverResponse.success)
                {
                    var authResponse = new ServerDataModel.AuthResponse();
                    authResponse.ReadFromJson(json);
                    // Stored without the positive check used in CheckResponseSession, so a success
                    // with session 0 still reports true while IsAuthorized stays false.
                    _session = authResponse.data.player.session;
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

    // Sync
    public void Sync(AuthRequestData data, Action<ServerDataModel.SyncResponse> callback)
    {
        // Without a session, authorizes first and sends the sync only on success; a failed
        // authorization ends with a null response.
        if (!IsAuthorized())
        {
            TryReconnect(data, (success) =>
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
    /// reconnect allows one reauthorization after a session error. The retry passes false, so a
    /// second session error in a row ends with null instead of looping.
    /// </summary>
    private void SyncImpl(AuthRequestData data, Action<ServerDataModel.SyncResponse> callback, bool reconnect = true)
    {
        var message = new SyncMessage();
        PrepareBaseMessage(message, data);
        message.session = _session;
        // The params object goes through UserDataHolder.PrepareMessage before serialization, so
        // whatever it sets there is sent with this sync.
        UserDataHolder.PrepareMessage(message.@params);
        var _request = message.ToJsonString();
        WriteLog("sync_message", _request);
        _connector.Send(_request, (response) =>
        {
            WriteLog("sync_response", response);
            if (!CheckResponse(response))
            {
                callback(null);
            }
            else
            {
                var sessionResult = CheckResponseSession(response);
                switch (sessionResult)
                {
                    case SessionCheckResult.Simple:
                        var syncResponse = new ServerDataModel.SyncResponse();
                        syncResponse.ReadFromJson(new JsonObject.JSON(response));
                        callback(syncResponse);
                        break;
                    case SessionCheckResult.Reconnect:
                        if (reconnect)
                        {
                            TryReconnect(data, (success) =>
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
    }

    // PostMessage
    public void PostMessage(PostRequestData data, Action<ServerDataModel.BaseServerResponse> callback)
    {
        // Same gate as Sync: without a session, authorization runs first, and its failure yields a
        // null response.
        if (!IsAuthorized())
        {
            TryReconnect(data, (success) =>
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
    /// Implementation of posting message.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callback"></param>
    private void PostMessageImpl(PostRequestData data, Action<ServerDataModel.BaseServerResponse> callback, bool reconnect = true)
    {
        var message = new PostServerMessage(data.requestType);
        PrepareBaseMessage(message, data);
        // data.PrepareMessage runs before params.ppid and session are assigned, so those two
        // values override anything it wrote to them.
        data.PrepareMessage(message);
        message.@params.ppid = data.Id;
        message.session = _session;
        var _request = message.ToJsonString();
        WriteLog("post_message", _request);
		
        _connector.Send(_request, (response) =>
        {
			// Logged through Log.Info on every reply, whether or not DebugMode is on.
			Log.Info(response);
            WriteLog("post_responce", response);
            if (!CheckResponse(response))
            {
                callback(null);
            }
            else
            {
                var sessionResult = CheckResponseSession(response);
                switch (sessionResult)
                {
                    case SessionCheckResult.Simple:
                        var serverResponse = new ServerDataModel.BaseServerResponse();
                        serverResponse.ReadFromJson(new JsonObject.JSON(response));
                        callback(serverResponse);
                        break;
                    case SessionCheckResult.Reconnect:
                        if (reconnect)
                        {
                            TryReconnect(data, (success) =>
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
    /// Only one callback is held: OnBestFreindsFinished always calls the one stored by the latest
    /// GetBestFriendsImpl call.
    /// </summary>
    private Action<ServerDataModel.BestScoreResponse> _bestScoreCallback;

    // BestFriends
    public void GetBestFriends(BestScoreRequestData data, Action<ServerDataModel.BestScoreResponse> callback)
    {
        // No reauthorization here: without a session the callback gets null at once and nothing is
        // sent.
        if (IsAuthorized())
        {   
            GetBestFriendsImpl(data, callback);
        }
        else
        {
			callback(null);
        }        
    }

    private void GetBestFriendsImpl(BestScoreRequestData data, Action<ServerDataModel.BestScoreResponse> callback)
    {
        _bestScoreCallback = callback;
        var message = new BestScoreMessage();
        PrepareBaseMessage(message, data);
        message.session = _session;
        data.PrepareMessage(message);
        var request = message.ToJsonString();
        WriteLog("bestfriends_message", request);
        // The reply goes to a named method rather than a closure, which is why the callback has to
        // be kept in a field.
        _connector.Send(request, OnBestFreindsFinished);
    }

    /// <summary>
    /// Only the marker check runs here; the success flag and session errors are not examined, so a
    /// failed server reply is still parsed into a BestScoreResponse.
    /// </summary>
    private void OnBestFreindsFinished(string response)
    {
        WriteLog("bestfriends_response", response);
        if (CheckResponse(response))
        {
            var _response = new ServerDataModel.BestScoreResponse();
            _response.ReadFromJson(new JsonObject.JSON(response));
            _bestScoreCallback(_response);
        }
        else
        {
            _bestScoreCallback(null);
        }
    }

    /// <summary>
    /// Accepts data
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callback"></param>
    public void AcceptPost(AcceptRequestData data, Action<ServerDataModel.BaseServerResponse> callback)
    {
        // Same gate as Sync and PostMessage: a failed authorization yields null and nothing is
        // sent.
        if (!IsAuthorized())
        {
            TryReconnect(data, (success) =>
            {
                if (success)
                {
                    AcceptPostImpl(data, callback, true);
                }
                else
                {
					callback(null);
                }
            });
        }
        else
        {
            AcceptPostImpl(data, callback, true);
        }
    }

    /// <summary>
    /// reconnect defaults to false; AcceptPost passes true so one retry follows a session error,
    /// and the retry inside passes the default so a second session error ends with null.
    /// </summary>
    public void AcceptPostImpl(AcceptRequestData data, Action<ServerDataModel.BaseServerResponse> callback, bool reconnect = false)
    {
        AcceptServerMessage message = new AcceptServerMessage();
        message = new AcceptServerMessage();
        PrepareBaseMessage(message, data);
        message.session = _session;
        // Unlike PostMessageImpl, the request data fills the message after session is set, so
        // anything it writes to session is what gets sent.
        data.PrepareMessage(message);

        var request = message.ToJsonString();

        WriteLog("accept_request_message", request);
        _connector.Send(request, (response) =>
        {
            WriteLog("accept_request_response", response);
            if (!CheckResponse(response))
            {
                callback(null);
            }
            else
            {
                var result = CheckResponseSession(response);
                if (result == SessionCheckResult.Simple)
                {
                    var serverResponse = new ServerDataModel.BaseServerResponse();
                    serverResponse.ReadFromJson(new JsonObject.JSON(response));
                    callback(serverResponse);
                }
                else if (result == SessionCheckResult.Reconnect)
                {
                    if (reconnect)
                    {
                        TryReconnect(data, (success) =>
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
                        callback(null);
                    }
                }
                else
                {
                    callback(null);
                }
            }
        });
    }

    /// <summary>
    /// Public, so Unity serializes it and it can be set in the inspector; it gates only WriteLog.
    /// </summary>
    public bool DebugMode;

    /// <summary>
    /// Formats the text as name:data and logs it between log-start and log-end lines in
    /// 500-character pieces, so long JSON is spread over several entries.
    /// </summary>
    private void WriteLog(string name, string data)
    {
        if (DebugMode)
        {
            var view = String.Format("{0}:{1}", name, data);
            var testList = chunkMyStr(view, 500);
            Log.Info("log-start");
            foreach (var s in testList)
            {
                Log.Info(s);
            }
            Log.Info("log-end");
        }
    }

    /// <summary>
    /// Splits str into consecutive offSet-long pieces, the last holding the remainder, and an empty
    /// string gives an empty list. offSet must be positive: 0 never advances y, and a negative
    /// value makes Substring throw.
    /// </summary>
    private List<string> chunkMyStr(string str, int offSet)
    {
        List<string> testsList = new List<string>();

        for (int y = 0; y < str.Length; y += offSet)
        {
            // Takes the smaller of offSet and the characters left: 1,200 characters in 500s give
            // pieces starting at 0, 500 and 1000, the last one 200 long.
            string test_string = str.Substring(y, str.Length - y > offSet ? offSet : str.Length - y);
            testsList.Add(test_string);
        }

        return testsList;
    }
}
