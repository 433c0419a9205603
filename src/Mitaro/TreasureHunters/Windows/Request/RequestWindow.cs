/*
 * Hosts the lives or moves request panel. Initialize activates only the panel that matches the
 * requested type and gives it type-specific parameters. For moves it passes OnMovesRequestSended,
 * so a successful send sets a flag. On close, a moves window reports that flag to the caller's
 * callback, while lives windows call no callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Mitaro.TreasureHunters.Language;

namespace Mitaro.TreasureHunters.Windows.Request
{
	public class RequestWindow : BaseWindow
	{
		private RequestWindowParams _params;
		private bool _isMovesRequestSended;


		[SerializeField] private List<GroupData> _groups = new List<GroupData>();



		#region implemented abstract members of BaseWindow

		public override void Initialize (BaseWindowParams @params)
		{
			base.Initialize (@params);

			_params = @params as RequestWindowParams;

			_groups.ForEach(c => 
			                {
				c.Group.gameObject.SetActive(c.Type == _params.Type);
			                });

			// Requires a configured entry for the requested type; lives requests also require the
			// params to be RequestWindowLivesParams for the cast below.
			GroupData groupData = _groups.FirstOrDefault(c => c.Type == _params.Type);
			switch (groupData.Type)
			{
			case RequestWindowType.Lives:
				groupData.Group.Initialize(new LivesRequestGroupParams((_params as RequestWindowLivesParams).CallReason));
				break;
			
			case RequestWindowType.Moves:
				groupData.Group.Initialize(new MovesRequestGroupParams(OnMovesRequestSended));
				break;

			default:
				Debug.LogError("No implementation for " + groupData.Type);
				break;
			}
		}

		public override void OnClose()
		{
			base.OnClose();

			if(_params.Callback != null)
			{
				switch (_params.Type)
				{
				case RequestWindowType.Moves:
					_params.Callback(_isMovesRequestSended);
					break;
				default:

					break;
				}
			}
		}

		#endregion

		#region override
		protected override void CloseButtonClick()
		{
			_windowsController.CloseWindow(WindowType, true, true);
		}
		#endregion


		private void OnMovesRequestSended()
		{
			_isMovesRequestSended = true;
		}

		/// <summary>
		/// Serializable so that type-to-panel pairs can be set in the inspector.
		/// </summary>
		[Serializable]
		private class GroupData
		{
			public RequestWindowType Type;
			public RequestGroup Group;
		}
	}
}
