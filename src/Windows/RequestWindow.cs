/*
 * Opens the request group matching the requested type, hides the rest, and configures it from the
 * typed parameters. For moves requests it records whether the group reported a sent request and
 * hands that flag to the caller's callback when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Windows;

namespace Windows
{
	public class RequestWindow : BaseWindow
	{		
		[Serializable]
		private class GroupData
		{
			 public RequestWindowType Type;
			 public RequestGroup Group;
			
		}

		private RequestWindowParams _params;

		[SerializeField]
		private List<GroupData> _groups = new List<GroupData>();

		private bool _isMovesRequestSended;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			
			_params = @params as RequestWindowParams;
			
			_groups.ForEach(c =>
			{
				c.Group.gameObject.SetActive(c.Type == _params.Type);
			});
			
			// _groups needs an entry for the requested type, and a Lives request needs
			// RequestWindowLivesParams for the cast below.
			var group = _groups.FirstOrDefault(c => c.Type == _params.Type);
			
			switch (group.Type)
			{
				case RequestWindowType.Lives:							
					group.Group.Initialize(new LivesRequestGroupParams((_params as RequestWindowLivesParams).CallReason));
					break;
				case RequestWindowType.Moves:
					group.Group.Initialize(new MovesRequestGroupParams(OnMovesRequestSended));
					break;
				default:
					Debug.LogError("No implementation for " + group.Type);
					break;
			}
		}

		public override void OnClose()
		{			
			 base.OnClose();
			
			 // Only the Moves type invokes the callback; other types close without calling it.
			 if(_params.Callback == null) return;
			
			 switch (_params.Type)
			 {
				 case RequestWindowType.Moves:
					 _params.Callback(_isMovesRequestSended);
					 break;
			 }
		}
		
		 private void OnMovesRequestSended()
		 {
			 _isMovesRequestSended = true;
		 }	
	}
}
