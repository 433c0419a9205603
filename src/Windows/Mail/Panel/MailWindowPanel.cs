/*
 * One row of the mail window. It shows an icon, message text and button, chosen from serialized
 * graphics tables by post type and exchange direction, plus avatars of the related friends.
 * Initialize must run first: it stores the callback that ButtonClick forwards with this panel's
 * type, direction, ids and the panel itself. The owning group then controls the visible state
 * through SwitchState. For lives gifts only the first id of the list is kept.
 */
using System;
using System.Collections.Generic;
using Avatar;
using UnityEngine;
using Zenject;

namespace Windows.Mail.Panel
{
    public class MailWindowPanel : MonoBehaviour
    {
        [Inject] private AvatarController _avatarController;
        [Inject] private Social.ISocialController _socialController;
        [SerializeField] private tk2dSprite _iconSprite;
        [SerializeField] private TextMeshController _message;
        [SerializeField] private TextMeshController _buttonText;
        [SerializeField] private GameObject _buttonGroup;
        [SerializeField] private tk2dSlicedSprite _buttonSprite;
        [SerializeField] private GameObject _executingObject;
        [SerializeField] private GameObject _successObject;

        private PostMessageType _messageType;
        private PostMessageExchangeType _exchangeType;

        public PostMessageType MessageType
        {
            get { return _messageType; }
        }

        public PostMessageExchangeType ExchangeType
        {
            get { return _exchangeType; }
        }

        private Action<bool, PostMessageType, PostMessageExchangeType> _onAnimationFinishedCallback;
        private bool _isSuccess;

        private Action<PostMessageType, PostMessageExchangeType, MailWindowPanel, List<string>> _callback;

        [SerializeField] private List<PanelPostGraphicsData> _panelPostData = new List<PanelPostGraphicsData>();
        [SerializeField] private List<PanelExchangeGraphicsData> _panelExchangeData = new List<PanelExchangeGraphicsData>();

        /// <summary>
        /// The inspector-set slot count caps how many friend avatars a panel can show.
        /// </summary>
        [SerializeField] private List<FriendElement> _friends = new List<FriendElement>();
        private List<string> _ids = new List<string>();

        public void Initialize(PostMessageType messageType, PostMessageExchangeType exchangeType, List<string> ids,
            Action<PostMessageType, PostMessageExchangeType, MailWindowPanel, List<string>> callback)
        {
            _messageType = messageType;
            _exchangeType = exchangeType;
            _callback = callback;
            
            if (messageType == PostMessageType.LivesGift)
            {
                // ids must hold at least one element here. MailMessagesGroup skips empty lists
                // before calling.
                _ids = new List<string>() { ids[0] };
            }
            else
            {
                // Other types keep the caller's list instance itself, not a copy.
                _ids = ids;
            }
            
            // These lookups return null when no entry matches. The inspector tables must therefore
            // cover every type and direction passed in, or the lines below throw.
            var postData = GetPostData(messageType);
            var exchangeData = postData.GetExchangeData(exchangeType);
            // The button look depends only on direction. The icon depends on post type, and the
            // texts depend on both.
            var panelData = GetExchageData(exchangeType);
            
            _iconSprite.SetSprite(postData.IconSpriteName);
            _message.SetText(exchangeData.MessageElement);
            _buttonSprite.SetSprite(panelData.ButtonSpriteName);
            _buttonText.SetEffectColor(panelData.ButtonTitleOutlineColor);
            _buttonText.SetText(exchangeData.ButtonElement);
            
            // Only the button group is re-enabled here. The executing and success objects keep
            // whatever state they had.
            _buttonGroup.SetActive(true);
            for (int i = 0; i < _friends.Count; i++)
            {
                var friendGraphics = _friends[i];
                // Every slot gets the controllers, even those hidden just after.
                friendGraphics.Initialize(_socialController, _avatarController);
                // With 5 slots and 3 ids, slots 0–2 show users and slots 3–4 are hidden. Ids
                // beyond the slot count are not shown.
                var value = i < _ids.Count;
                friendGraphics.gameObject.SetActive(value);
                if (value)
                {
                    friendGraphics.SetUser(_ids[i]);
                }
            }
        }

        public void SwitchState(MailWindowPanelState state)
        {
            // Each of the three states enables just its own object and disables the other two.
            _buttonGroup.SetActive(state == MailWindowPanelState.Default);
            _executingObject.SetActive(state == MailWindowPanelState.Executing);
            _successObject.SetActive(state == MailWindowPanelState.Success);
        }

        /// <summary>
        /// Linear search where the first matching entry wins. Returns null if there is none.
        /// </summary>
        private PanelPostGraphicsData GetPostData(PostMessageType messageType)
        {
            foreach (var item in _panelPostData)
            {
                if (item.MessageType == messageType)
                {
                    return item;
                }
            }

            return null;
        }
        
        private PanelExchangeGraphicsData GetExchageData(PostMessageExchangeType messageType)
        {
            foreach (var item in _panelExchangeData)
            {
                if (item.Type == messageType)
                {
                    return item;
                }
            }

            return null;
        }

        private void ButtonClick()
        {
            // The panel passes itself so the handler can call SwitchState on it. _callback is set
            // only by Initialize.
            _callback.Invoke(_messageType, _exchangeType, this, _ids);
        }

        /// <summary>
        /// Per post type: the icon sprite and the texts for each exchange direction.
        /// </summary>
        [Serializable]
        public class PanelPostGraphicsData
        {
            public PostMessageType MessageType;
            public string IconSpriteName;

            public List<ExchangeData> Exchange = new List<ExchangeData>();

            /// <summary>
            /// The first entry with the given direction wins. Returns null if there is none.
            /// </summary>
            public ExchangeData GetExchangeData(PostMessageExchangeType type)
            {
                foreach (var item in Exchange)
                {
                    if (item.ExchangeType == type)
                    {
                        return item;
                    }
                }

                return null;
            }
            
            [Serializable]
            public class ExchangeData
            {
                public PostMessageExchangeType ExchangeType;
                public LangElement MessageElement;
                public LangElement ButtonElement;
            }
        }
        
        /// <summary>
        /// Per direction: the button sprite and the outline colour of its title.
        /// </summary>
        [Serializable]
        public class PanelExchangeGraphicsData
        {
            public PostMessageExchangeType Type;
            public string ButtonSpriteName;
            public Color ButtonTitleOutlineColor;
        }
    }
}
