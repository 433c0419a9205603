/*
 * Shows one mail entry. Initialize looks up the icon and message by message type, and the button
 * look by exchange type, in inspector lists. It fills one friend slot per id and stores a
 * callback. ButtonClick hands the type, the exchange type, this panel and the ids back to that
 * callback. SwitchState then moves the panel between its button, an executing indicator and a
 * success indicator.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Avatar;
using Social;

namespace Windows
{
	public class MailWindowPanel : MonoBehaviour
	{
		[Inject]
		private AvatarController _avatarController;
		[Inject]
		private ISocialController _socialController;

		[SerializeField]
		private tk2dSprite _iconSprite;
		[SerializeField]
		private TextMeshController _message;
		[SerializeField]
		private TextMeshController _buttonText;
		[SerializeField]
		private GameObject _buttonGroup;
		[SerializeField]
		private tk2dSlicedSprite _buttonSprite;
		[SerializeField]
		private GameObject _executingObject;
		[SerializeField]
		private GameObject _successObject;

		[SerializeField]
		private List<PanelPostGraphicsData> _panelPostData = new List<PanelPostGraphicsData>();
		[SerializeField]
		private List<PanelExchangeGraphicsData> _panelExchangeData = new List<PanelExchangeGraphicsData>();
		[SerializeField]
		private List<FriendElement> _friends = new List<FriendElement>();

		private PostMessageType _messageType;
		private PostMessageExchangeType _exchangeType;
		private System.Action<bool, PostMessageType, PostMessageExchangeType> _onAnimationFinishedCallback;
		private bool _isSuccess;
		private List<string> _ids = new List<string>();
		private System.Action<PostMessageType, PostMessageExchangeType, MailWindowPanel, List<string>> _callback;

		public PostMessageType MessageType { get { return _messageType; } }
		public PostMessageExchangeType ExchangeType { get { return _exchangeType; } }



		public void Initialize(PostMessageType messageType, PostMessageExchangeType exchangeType, List<string> ids, System.Action<PostMessageType, PostMessageExchangeType, MailWindowPanel, List<string>> callback)
		{
			_messageType = messageType;
			_exchangeType = exchangeType;
			_callback = callback;
			// A lives gift keeps only the first id, so just one friend slot shows; ids must hold
			// at least one entry here.
			if(messageType == PostMessageType.LivesGift)
				_ids = new List<string>{ids[0]};
			else
				_ids = ids;

			// The lookups return null when no list entry matches. Every message and exchange type
			// in use must be configured in the inspector, or the member accesses below fail.
			var postData = GetPostData(messageType);
			var exchangeData = postData.GetExchangeData(exchangeType);
			var buttonData = GetExchageData(exchangeType);

			_iconSprite.SetSprite(postData.IconSpriteName);
			_message.SetText(exchangeData.MessageElement);
			_buttonSprite.SetSprite(buttonData.ButtonSpriteName);
			_buttonText.SetEffectColor(buttonData.ButtonTitleOutlineColor);
			_buttonText.SetText(exchangeData.ButtonElement);
			_buttonGroup.SetActive(true);

			// Every slot is initialized, but slot i shows only when id i exists; for example,
			// three slots and two ids hide the third slot.
			for(int i = 0; i < _friends.Count; i++)
			{
				var friend = _friends[i];
				friend.Initialize(_socialController, _avatarController);
				bool isActive = i < _ids.Count;
				friend.gameObject.SetActive(isActive);
				if(isActive)
					friend.SetUser(_ids[i]);
			}
		}

		public void SwitchState(MailWindowPanelState state)
		{
			// Each state enables at most one of the three groups; a value matching none of them
			// hides all three.
			_buttonGroup.SetActive(state == MailWindowPanelState.Default);
			_executingObject.SetActive(state == MailWindowPanelState.Executing);
			_successObject.SetActive(state == MailWindowPanelState.Success);
		}

		/// <summary>
		/// Linear search returning the first entry whose message type matches, or null.
		/// </summary>
		private PanelPostGraphicsData GetPostData(PostMessageType messageType)
		{
			foreach(var data in _panelPostData)
			{
				if(data.MessageType == messageType)
					return data;
			}
			return null;
		}

		private PanelExchangeGraphicsData GetExchageData(PostMessageExchangeType messageType)
		{
			foreach(var data in _panelExchangeData)
			{
				if(data.Type == messageType)
					return data;
			}
			return null;
		}

		private void ButtonClick()
		{
			// Passes the stored ids, which for a lives gift is the one-element list built in
			// Initialize.
			_callback(_messageType, _exchangeType, this, _ids);
		}

		[System.Serializable]
		public class PanelPostGraphicsData
		{
			public PostMessageType MessageType;
			public string IconSpriteName;
			public List<ExchangeData> Exchange = new List<ExchangeData>();

			/// <summary>
			/// First exchange entry for the given type, or null when none matches.
			/// </summary>
			public ExchangeData GetExchangeData(PostMessageExchangeType type)
			{
				foreach(var data in Exchange)
				{
					if(data.ExchangeType == type)
						return data;
				}
				return null;
			}

			[System.Serializable]
			public class ExchangeData
			{
				public PostMessageExchangeType ExchangeType;
				public LangElement MessageElement;
				public LangElement ButtonElement;
			} 
		}

		[System.Serializable]
		public class PanelExchangeGraphicsData
		{
			public PostMessageExchangeType Type;
			public string ButtonSpriteName;
			public Color ButtonTitleOutlineColor;
		}
	}
}
