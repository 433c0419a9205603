/*
 * Window for asking friends for lives or moves. Initialize shows only the group matching the
 * params type and gives it type-specific params. For moves it passes OnMovesRequestSended, and
 * OnClose reports the resulting flag to the callback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Windows_Legacy.Request
{
	public class RequestWindow : BaseWindow
	{
		private RequestWindowParams _params;

		/// <summary>
		/// Set by the moves group after a successful request. It stays false if the window closes
		/// without one.
		/// </summary>
		bool _isMovesRequestSended;

		[SerializeField] private List<GroupData> _groups = new List<GroupData>();

		[System.Serializable]
		private class GroupData
		{
			public RequestWindowType Type;
			public RequestGroup Group;
		}

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as RequestWindowParams;
			
			_groups.ForEach(c => c.Group.gameObject.SetActive(c.Type == _params.Type));

			var group = _groups.FirstOrDefault(c => c.Type == _params.Type);
			// The lives case requires the params to be RequestWindowLivesParams, because the call
			// reason is read from them.
			switch (group.Type)
			{
				//отображаем группу с соответствующей особенностью для каждого окна
				case RequestWindowType.Lives: group.Group.Initialize(new LivesRequestGroupParams((_params as RequestWindowLivesParams).CallReason)); break;
				case RequestWindowType.Moves: group.Group.Initialize(new MovesRequestGroupParams(OnMovesRequestSended)); break;

				default:
					Debug.LogError("No implementation for " + group.Type);
					break;
			}
		}

		public override void OnClose()
		{
			base.OnClose();
			
			if (_params.Callback != null)
			{
				// Only the moves type invokes the callback, so a lives window closes without
				// calling it.
				switch (_params.Type)
				{
					//для ходов
					case RequestWindowType.Moves: _params.Callback(_isMovesRequestSended); break; 
				}

				
			}
		}

		protected override void CloseButtonClick()
		{
			WindowsManager.CloseWindow(WindowType, true);
		}

		private void OnMovesRequestSended()
		{
			_isMovesRequestSended = true;
		}
	}
}
