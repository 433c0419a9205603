/*
 * Builds one panel for each non-empty request or response list held by the social controller and
 * lets the player answer each one with a tap. A click sends AcceptPost for that panel's ids and
 * puts the panel in Executing. The controller's OnMessageAccepted event then moves every panel of
 * that message type and direction to Success, or back to Default. Initialize must run once after
 * injection; the event is hooked in Start and unhooked in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;
using Social;
using Language;

namespace Windows
{
	public class MailMessagesGroup : MonoBehaviour
	{
		[Inject]
		protected readonly IInstantiator _instantiator;
		[Inject]
		protected readonly ISocialController	_socialController;
		[Inject]
		protected readonly IWindowsController _windowsController;
		
		[SerializeField] 
		protected GameObject _panelPrefab;
		
		[SerializeField] 
		protected Transform _panelsParent;
		
		[SerializeField] 
		protected int _distanceBetweenPanels;

		protected List<MailWindowPanel> _panels = new List<MailWindowPanel>();

		public void Initialize()
		{
			// Requests are laid out before responses. Empty lists are skipped without taking an
			// index, so the panels stack with no gaps.
			var index = 0;
			
			foreach ( var kvp in _socialController.Requests )
			{
				if ( kvp.Value.Count == 0 )
				{
					continue;
				}
				
				var panel = CreatePanel( index );
				panel.Initialize( kvp.Key, PostMessageExchangeType.Request, kvp.Value, OnPanelClick );
				index++;
			}
			
			foreach ( var kvp in _socialController.Responses )
			{
				if ( kvp.Value.Count == 0 )
				{
					continue;
				}
				
				var panel = CreatePanel( index );
				panel.Initialize( kvp.Key, PostMessageExchangeType.Response, kvp.Value, OnPanelClick );
				index++;
			}
		}

		private void Start()
		{
			_socialController.OnMessageAccepted += OnMessageAccepted;
		}

		private void OnDestroy()
		{
			_socialController.OnMessageAccepted -= OnMessageAccepted;
		}

		/// <summary>
		/// Updates every panel of the same message type and direction: Success on success, or
		/// back to Default so the player can retry.
		/// </summary>
		private void OnMessageAccepted(InviteData data, PostMessageType type, bool isRequest, bool isSuccess)
		{
			var exchangeType = isRequest ? PostMessageExchangeType.Request : PostMessageExchangeType.Response;
			
			foreach ( MailWindowPanel panel in _panels )
			{
				// A destroyed panel compares equal to null and is skipped.
				if ( panel == null )
				{
					continue;
				}
				
				if ( panel.MessageType == type && panel.ExchangeType == exchangeType )
				{
					var state = isSuccess ? MailWindowPanelState.Success : MailWindowPanelState.Default;
					panel.SwitchState( state );
				}
			}
		}
		
		private void OnPanelClick(PostMessageType messageType, PostMessageExchangeType exchangeType,
			MailWindowPanel panel, List<string> ids)
		{
			if ( Application.internetReachability == NetworkReachability.NotReachable )
			{
				_windowsController.OpenWindow( WindowType.NoInternet );
				return;
			}
			
			var isRequest = exchangeType == PostMessageExchangeType.Request;
			// This is the default text for every case; only LivesGift swaps it, with one text for
			// requests and another for replies.
			var message = LanguageController.GetText( LangElement.playWithFriends1 );

			if ( isRequest && messageType == PostMessageType.LivesGift )
			{
				message = LanguageController.GetText(LangElement.lifeForYou);
			}

			if (!isRequest && messageType == PostMessageType.LivesGift)
			{
				message = LanguageController.GetText(LangElement.thanksForLife);
			}
			
			var data = new InviteData( message, "https://game.example/fb" );
			data.UserIds = ids.ToArray();
			
			_socialController.AcceptPost( data, messageType, isRequest );
			// Executing lasts until OnMessageAccepted reports back.
			panel.SwitchState( MailWindowPanelState.Executing );
		}

		private MailWindowPanel CreatePanel(int index)
		{
			var panelObj = _instantiator.InstantiatePrefab(_panelPrefab);
			panelObj.transform.parent = _panelsParent;
			panelObj.transform.localScale = Vector3.one;
			// Panels are offset by index: with a spacing of -120, the third panel (index 2) gets
			// -240.
			panelObj.transform.localPosition = Vector3.zero.AddY( _distanceBetweenPanels * index );

			var panel = panelObj.GetComponent<MailWindowPanel>();
			// Kept so that OnMessageAccepted and the scrolling subclass can reach every panel.
			_panels.Add( panel );
			return panel;
		}
	}
}
