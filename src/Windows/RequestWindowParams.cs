/*
 * Opening parameters for the request window. The base holds the request type and a callback that
 * takes a result flag, and each subclass adds what its group needs.
 */
using System;
using Windows;

namespace Windows
{
	public abstract class RequestWindowParams : BaseWindowParams
	{
		public RequestWindowType Type;
		public Action<bool> Callback;
		
		public RequestWindowParams(RequestWindowType type, Action<bool> callback)
		{
			Type = type;
			Callback = callback;
		}
	}
	
	public class RequestWindowLivesParams : RequestWindowParams
	{
		/// <summary>
		/// Passed on to the lives request group.
		/// </summary>
		public LivesWindowCallReason CallReason;
		
		public RequestWindowLivesParams(RequestWindowType type, Action<bool> callback, LivesWindowCallReason callReason) : base(type, callback)
		{
			CallReason = callReason;
		}
	}		
	
	public class RequestWindowMovesParams : RequestWindowParams
	{
		public RequestWindowMovesParams(RequestWindowType type, Action<bool> callback) : base(type, callback)
		{			
		}
	}
}
