/*
 * Builds JSON messages for authentication, sync, posts, best-friend scores and accepts, sends them
 * through ServerConnector, and parses the replies into ServerDataModel responses. The session id
 * from authentication is kept in _session and attached to later messages. Sync, PostMessage and
 * AcceptPost authenticate first when there is no session. When the server answers with error id
 * SESSION_ERROR_CODE, they re-authenticate and resend with reconnect false, so each call retries
 * at most once. Callbacks receive null on transport errors, failed authentication, or server
 * errors they don't retry.
 */
using System;
using System.Collections.Generic;

public class ServerController
{
	private readonly ServerView _view;
	private readonly ServerConnector _serverConnector;

	/// <summary>
	/// Zero means there is no session; IsAuthorized tests for this, and ResetSession restores it.
	/// </summary>
	private long _session;
	/// <summary>
	/// The server error id that CheckResponseSession maps to Reconnect.
	/// </summary>
	private const int SESSION_ERROR_CODE = 2;

	/// <summary>
	/// Holds the callback from the latest GetBestFriendsImpl call, which OnBestFreindsFinished then
	/// invokes.
	/// </summary>
	private Action<ServerDataModel.BestScoreResponse> _bestScoreCallback;

	/// <summary>
	/// The result of CheckResponseSession: use the reply, re-authenticate and retry, or give up.
	/// </summary>
	public enum SessionCheckResult
	{
		Simple = 0,
		Reconnect = 1,
		Exit = 2,
	}

	public ServerController(ServerView view, ServerConnector serverConnector)
	{
		_view = view;
		_serverConnector = serverConnector;
	}

	public bool IsAuthorized()
	{
		return _session != 0;
	}

	public void ResetSession()
	{
		_session = 0;
	}

	/// <summary>
	/// Returns false when the string is one of RequestObject's error constants, which means no
	/// server body arrived.
	/// </summary>
	private bool CheckResponse(string response)
	{
		if (response == RequestObject.HTTP_ERROR_RESPONSE
			|| response == RequestObject.NO_CONNECTION_RESPONSE
			|| response == RequestObject.TIMEOUT_RESPONSE
			|| response == RequestObject.UNKNOWN_ERROR_RESPONSE)
		{
			return false;
		}
		return true;
	}

	private void PrepareBaseMessage(BaseServerMessage serverMessage, BaseRequestData requestData)
	{
		serverMessage.ppid = requestData.Id;
	}

	private bool CheckServerResponse(ServerDataModel.BaseServerResponse response)
	{
		return response.success;
	}

	private void AuthorizeImpl(AuthRequestData data, Action<string> callback)
	{
		var message = new AuthenticationMessage();
		PrepareBaseMessage(message, data);
		message.@params.first_name = data.FirstName;
		message.@params.last_name = data.LastName;
		message.@params.ppid = data.Id;
		message.@params.friends = data.Friends;
		message.@params.sex = data.sex;
		// Network types other than these three leave params.type untouched.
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

		// The log is written before access_token is assigned, so the logged JSON carries no access
		// token.
		WriteLog("auth_message", message.ToJsonString());
		message.@params.access_token = data.AccessToken;
		_serverConnector.Send(message.ToJsonString(), callback);
	}

	private SessionCheckResult CheckResponseSession(string response)
	{
		// Starts as Exit, so any failure other than the session error ends the call.
		var result = SessionCheckResult.Exit;
		var json = new JsonObject.JSON(response);
		var baseResponse = new ServerDataModel.BaseServerResponse();
		baseResponse.ReadFromJson(json);
		if (baseResponse.success)
		{
			var authResponse = new ServerDataModel.AuthResponse();
			authResponse.ReadFromJson(json);
			// A success reply without a positive session id keeps the current one.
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
			Log.Info(errorResponse.error.id + " " + json.serialized);
			// For example, error id 2 gives Reconnect, while id 5 or an empty error gives Exit.
			if (!errorResponse.error.IsEmpty() && errorResponse.error.id == SESSION_ERROR_CODE)
			{
				result = SessionCheckResult.Reconnect;
			}
		}
		return result;
	}

	private void TryReconnect(AuthRequestData data, Action<bool> callback)
	{
		// Sends a fresh authentication and passes true only when the reply is a server success,
		// after storing the session id it carries.
		AuthorizeImpl(data, response =>
		{
			WriteLog("auth_response", response);
			if (!CheckResponse(response))
			{
				callback(false);
				return;
			}

			var json = new JsonObject.JSON(response);
			var baseResponse = new ServerDataModel.BaseServerResponse();
			baseResponse.ReadFromJson(json);
			if (baseResponse.success)
			{
				var authResponse = new ServerDataModel.AuthResponse();
				authResponse.ReadFromJson(json);
				_session = authResponse.data.player.session;
				callback(true);
			}
			else
			{
				callback(false);
			}
		});
	}

	public void Sync(AuthRequestData data, Action<ServerDataModel.SyncResponse> callback)
	{
		if (IsAuthorized())
		{
			SyncImpl(data, callback, true);
			return;
		}

		// With no session yet, this authenticates first and then syncs with one retry still
		// allowed.
		TryReconnect(data, success =>
		{
			if (success)
			{
				SyncImpl(data, callback, true);
			}
			else
			{
				callback(null);
			}
		});
	}

	/// <summary>
	/// When reconnect is true, one re-authentication is allowed on a session error. The retry
	/// passes false, so a second session error ends with null.
	/// </summary>
	private void SyncImpl(AuthRequestData data, Action<ServerDataModel.SyncResponse> callback, bool reconnect = true)
	{
		var message = new SyncMessage();
		PrepareBaseMessage(message, data);
		message.session = _session;
		// UserDataHolder fills the sync payload.
		UserDataHolder.PrepareMessage(message.@params);
		var json = message.ToJsonString();
		WriteLog("sync_message", json);
		_serverConnector.Send(json, response =>
		{
			WriteLog("sync_response", response);
			if (!CheckResponse(response))
			{
				callback(null);
				return;
			}

			switch (CheckResponseSession(response))
			{
				case SessionCheckResult.Simple:
				{
					var syncResponse = new ServerDataModel.SyncResponse();
					syncResponse.ReadFromJson(new JsonObject.JSON(response));
					callback(syncResponse);
					break;
				}
				case SessionCheckResult.Reconnect:
				{
					if (!reconnect)
					{
						callback(null);
						break;
					}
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
					break;
				}
				case SessionCheckResult.Exit:
				{
					callback(null);
					break;
				}
			}
		});
	}

	public void PostMessage(PostRequestData data, Action<ServerDataModel.BaseServerResponse> callback)
	{
		if (IsAuthorized())
		{
			PostMessageImpl(data, callback, true);
			return;
		}

		TryReconnect(data, success =>
		{
			if (success)
			{
				PostMessageImpl(data, callback, true);
			}
			else
			{
				callback(null);
			}
		});
	}

	private void PostMessageImpl(PostRequestData data, Action<ServerDataModel.BaseServerResponse> callback, bool reconnect = true)
	{
		var message = new PostServerMessage(data.requestType);
		PrepareBaseMessage(message, data);
		data.PrepareMessage(message);
		// Sets ppid inside params as well as on the base message.
		message.@params.ppid = data.Id;
		message.session = _session;
		var json = message.ToJsonString();
		WriteLog("post_message", json);
		_serverConnector.Send(json, response =>
		{
			Log.Info(response);
			WriteLog("post_responce", response);
			if (!CheckResponse(response))
			{
				callback(null);
				return;
			}

			// Uses the same three-way handling as SyncImpl, but the success reply is parsed as a
			// BaseServerResponse.
			switch (CheckResponseSession(response))
			{
				case SessionCheckResult.Simple:
				{
					var serverResponse = new ServerDataModel.BaseServerResponse();
					serverResponse.ReadFromJson(new JsonObject.JSON(response));
					callback(serverResponse);
					break;
				}
				case SessionCheckResult.Reconnect:
				{
					if (!reconnect)
					{
						callback(null);
						break;
					}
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
					break;
				}
				case SessionCheckResult.Exit:
				{
					callback(null);
					break;
				}
			}
		});
	}

	public void GetBestFriends(BestScoreRequestData data, Action<ServerDataModel.BestScoreResponse> callback)
	{
		// Unlike the other calls, this attempts no authentication and never retries after a
		// session error.
		if (!IsAuthorized())
		{
			callback(null);
			return;
		}
		GetBestFriendsImpl(data, callback);
	}

	private void GetBestFriendsImpl(BestScoreRequestData data, Action<ServerDataModel.BestScoreResponse> callback)
	{
		_bestScoreCallback = callback;
		var message = new BestScoreMessage();
		PrepareBaseMessage(message, data);
		message.session = _session;
		data.PrepareMessage(message);
		var json = message.ToJsonString();
		WriteLog("bestfriends_message", json);
		Log.Info(json);
		_serverConnector.Send(json, OnBestFreindsFinished);
	}

	private void OnBestFreindsFinished(string response)
	{
		WriteLog("bestfriends_response", response);
		// There is no session or success check here: any server body is parsed as a
		// BestScoreResponse and handed to the caller.
		if (!CheckResponse(response))
		{
			_bestScoreCallback(null);
			return;
		}

		var bestScoreResponse = new ServerDataModel.BestScoreResponse();
		bestScoreResponse.ReadFromJson(new JsonObject.JSON(response));
		_bestScoreCallback(bestScoreResponse);
	}

	/// <summary>
	/// Passes reconnect true, so a session error is followed by one re-authentication and retry.
	/// </summary>
	public void AcceptPost(AcceptRequestData data, Action<ServerDataModel.BaseServerResponse> callback)
	{
		if (IsAuthorized())
		{
			AcceptPostImpl(data, callback, true);
			return;
		}

		TryReconnect(data, success =>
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

	/// <summary>
	/// It is public and defaults to reconnect false, so a direct call gets no retry on a session
	/// error.
	/// </summary>
	public void AcceptPostImpl(AcceptRequestData data, Action<ServerDataModel.BaseServerResponse> callback, bool reconnect = false)
	{
		var message = new AcceptServerMessage();
		PrepareBaseMessage(message, data);
		message.session = _session;
		data.PrepareMessage(message);
		var json = message.ToJsonString();
		WriteLog("accept_request_message", json);
		_serverConnector.Send(json, response =>
		{
			WriteLog("accept_request_response", response);
			if (!CheckResponse(response))
			{
				callback(null);
				return;
			}

			var sessionResult = CheckResponseSession(response);
			if (sessionResult == SessionCheckResult.Simple)
			{
				var serverResponse = new ServerDataModel.BaseServerResponse();
				serverResponse.ReadFromJson(new JsonObject.JSON(response));
				callback(serverResponse);
			}
			else if (sessionResult == SessionCheckResult.Reconnect && reconnect)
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
				// Reached for Exit, and for Reconnect when reconnect is false.
				callback(null);
			}
		});
	}

	private void WriteLog(string name, string data)
	{
		// Logging happens only when the view's DebugMode is set.
		if (!_view.DebugMode)
		{
			return;
		}

		var text = string.Format("{0}:{1}", name, data);
		// The text is split into 500-character pieces between the log-start and log-end markers.
		// For example, 1,200 characters give pieces of 500, 500 and 200.
		var chunks = chunkMyStr(text, 500);
		Log.Info("log-start");
		foreach (var chunk in chunks)
		{
			Log.Info(chunk);
		}
		Log.Info("log-end");
	}

	private List<string> chunkMyStr(string str, int offSet)
	{
		var chunks = new List<string>();
		for (int start = 0; start < str.Length; start += offSet)
		{
			// Math.Min trims the final piece: at start 1000 of 1,200 characters it takes 200. An
			// empty string gives no pieces.
			int length = Math.Min(offSet, str.Length - start);
			chunks.Add(str.Substring(start, length));
		}
		return chunks;
	}
}
