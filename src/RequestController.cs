/*
 * Queues outgoing requests and runs them one at a time. AddRequest stores the data, and when
 * nothing is in flight it spawns a RequestObject from the view's prefab and sends the most
 * recently added pending entry. When that object reports a result, the entry is removed, its own
 * Callback runs and then OnRequestFinished fires, and the next pending entry starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class RequestController : IInitializable
{
    
	private readonly RequestView _view;

	/// <summary>
	/// Created on the first AddRequest, it holds the pending entries plus the one in flight until
	/// it finishes.
	/// </summary>
	private List<ManagedRequestData> _list;
	
	private RequestObject _currentRequest;
	private ManagedRequestData _currentData;
	public event Action<ManagedRequestData, string> OnRequestFinished;

	public RequestController(RequestView view)
	{
		_view = view;
	}

	public void Initialize()
	{
		
	}

	public void AddRequest(ManagedRequestData data)
	{
		if( _list == null)
		{
			_list = new List<ManagedRequestData>();
		}
		
		_list.Add(data);
		StartNextRequest();
	}

	private void StartRequest(ManagedRequestData data)
	{
		var go = UnityEngine.Object.Instantiate<GameObject>( _view.RequestPrefab);
		_currentRequest = go.GetComponent<RequestObject>();
		
		_currentData = data;
		_currentRequest.Send(data.Request, OnCurrentRequestFinished);
	}

	private void StartNextRequest()
	{
		if( _currentRequest == null)
		{
			if( _list != null && _list.Count >0)
			{
				// This takes the last entry, so if A and then B are queued while busy, B runs
				// before A.
				StartRequest(_list[_list.Count - 1]);
			}
		}
	}

	private void OnCurrentRequestFinished(string result)
	{
		_list.Remove(_currentData);
		
		if(_currentData.Callback!=null)
		{
			_currentData.Callback(result);
		}
		
		if(OnRequestFinished!=null)
		{
			OnRequestFinished(_currentData, result);
		}
		
		// If Send fails at once, this handler runs inside StartRequest, so the next entry starts
		// recursively from there.
		_currentRequest = null;
		StartNextRequest();
	}

}

public class ManagedRequestData
{
    public RequestObjectData Request;
    public Action<string> Callback;

    public ManagedRequestData()
    {
        Request = new RequestObjectData();
    }
}
