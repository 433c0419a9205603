/*
 * Performs one HTTP request with the WWW class and passes at most one string to its callback:
 * either the response text or one of the four error constants. Send checks reachability and the
 * URL, and StartRequest creates the WWW, as a POST when postData is set. Update then polls each
 * frame for completion, an HTTP error or a timeout. Each outcome ends in CloseRequest, which
 * destroys this object.
 */
using UnityEngine;
using System;

public class RequestObject : MonoBehaviour
{
    public bool disposeRequest = false;

	private Action<string> _callback; 
	
	/// <summary>
	/// Nonzero only while a request is in flight; once CloseRequest resets it to 0, Update does
	/// nothing.
	/// </summary>
	private float sendStartTime = 0;
	
	private WWW request;
	public const string TIMEOUT_RESPONSE = "timeout";
	public const string NO_CONNECTION_RESPONSE = "no-connection";
	public const string HTTP_ERROR_RESPONSE = "server-error";
	public const string UNKNOWN_ERROR_RESPONSE = "unknown-error";
	
	
	/// <summary>
	/// Measured in seconds of real time: with 30, a request still not done 30 seconds after
	/// StartRequest fails with TIMEOUT_RESPONSE.
	/// </summary>
	public float timeOut = 30;
	
	private void Start()
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}
	
	public void Send(RequestObjectData data, Action<string> callback = null)
	{
		_callback = callback;
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(string.IsNullOrEmpty(data.url))
			{
				OnReqeustFailed(UNKNOWN_ERROR_RESPONSE);
			}
			else
			{
				StartRequest(data.url, data.postData);
			}
		}
		else
		{
			request = null;
			OnReqeustFailed( NO_CONNECTION_RESPONSE);
		}
	}

	private void StartRequest(string url, byte[] postData)
	{
		sendStartTime = Time.realtimeSinceStartup;
		if (postData != null)
		{
			request = new WWW(url, postData);
		}
		else
		{
			request = new WWW(url);
		}
	}

	public void CloseRequest()
	{
		sendStartTime = 0;
		if(request != null)
		{
		    // The WWW is disposed only when this flag is set; otherwise the reference is just
		    // dropped.
		    if (disposeRequest)
		    {
		        request.Dispose();
		    }
			request = null;
		}
		GameObject.Destroy(gameObject);
	}
	
	private void Update()
	{
		if (sendStartTime > 0)
		{
			if(request != null)
			{
				if( request.isDone)
				{
					if(!string.IsNullOrEmpty(request.error)) // http error
					{
						Debug.LogError(request.error);
						Log.Info(request.url);
						OnReqeustFailed(HTTP_ERROR_RESPONSE);
					}
					else
					{
						// If the callback throws, the exception is logged and CloseRequest still
						// runs.
						try
						{
							if (_callback != null)
							{
								_callback(request.text);
								// Cleared after the call so that a later failure path cannot
								// report a second result.
								_callback = null;
							}
						}
						catch(Exception e)
						{
							Debug.LogError(e);
						}

						CloseRequest();
					}
				}
				else
				{
					// timeout process
					if (Time.realtimeSinceStartup - sendStartTime >= timeOut)
					{
						OnReqeustFailed(TIMEOUT_RESPONSE);
					}
				}
			}
			else
			{
				OnReqeustFailed( UNKNOWN_ERROR_RESPONSE);
			}
		}
	}
	private void OnReqeustFailed(string error)
	{
		try
		{
			if (_callback != null)
			{
				_callback(error);
				_callback = null;
			}
		}
		catch(Exception e)
		{
			Debug.LogError(e);
		}
		
		CloseRequest();
	}
}
