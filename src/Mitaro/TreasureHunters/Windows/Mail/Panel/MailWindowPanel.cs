/*
 * Draws one mail entry for a message type and direction. The type's graphics entry gives the icon
 * and message text, the direction's entry gives the button sprite, outline color and title, and
 * the panel's ids give the avatars. SwitchState toggles between the button, an executing indicator
 * and a success mark. A button click hands type, direction, this panel and the stored ids to the
 * owner's callback so the owner can change the panel's state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Mitaro.TreasureHunters.Avatar;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Mail.Panel
{
    public class MailWindowPanel : MonoBehaviour
    {
        [Inject] 
        private AvatarController _avatarController = null;
        
        [Inject]
        private ISocialController _socialController = null;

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
        
        private PostMessageType _messageType;
        
        private PostMessageExchangeType _exchangeType;
        
        private Action<bool, PostMessageType, PostMessageExchangeType> _onAnimationFinishedCallback;

        private bool _isSuccess;

        private Action<PostMessageType, PostMessageExchangeType, MailWindowPanel, List<string>> _callback;

        [SerializeField]
        private List<PanelPostGraphicsData> _panelPostData = new List<PanelPostGraphicsData>();

        [SerializeField]
        private List<PanelExchangeGraphicsData> _panelExchangeData = new List<PanelExchangeGraphicsData>();

        [SerializeField]
        private List<FriendElement> _friends = new List<FriendElement>();

        private List<string> _ids = new List<string>();

        public PostMessageType MessageType => _messageType;
        public PostMessageExchangeType ExchangeType => _exchangeType;

        public void Initialize(
            PostMessageType messageType,
            PostMessageExchangeType exchangeType, 
            List<string> ids,
            Action<PostMessageType, PostMessageExchangeType, MailWindowPanel, List<string>> callback)
        {
            _messageType = messageType;
            _exchangeType = exchangeType;
            _callback = callback;
            
            // A LivesGift panel handles one sender at a time and keeps only ids[0], which requires
            // a non-empty list. Other types keep the caller's list reference, so later changes to
            // it show up in what ButtonClick sends.
            if (messageType == PostMessageType.LivesGift)
            {
                _ids = new List<string>{ ids[0] };
            }
            else
            {
                _ids = ids;
            }
            
            // Both lookups return null when the inspector lists lack an entry for this type or
            // direction, and the dereferences below then throw; every type and direction in use
            // needs an entry.
            PanelPostGraphicsData data = GetPostData(messageType);
            PanelPostGraphicsData.ExchangeData exchangeData = data.GetExchangeData(exchangeType);
            
            PanelExchangeGraphicsData exchageGraphicData = GetExchageData(exchangeType);
            
            _iconSprite.SetSprite(data.IconSpriteName);
            _message.SetText(exchangeData.MessageElement);
            
            _buttonSprite.SetSprite(exchageGraphicData.ButtonSpriteName);
            _buttonText.SetEffectColor(exchageGraphicData.ButtonTitleOutlineColor);
            _buttonText.SetText(exchangeData.ButtonElement);
            
            // Initialize always leaves the button visible as in Default, but it leaves the
            // executing and success objects as they are.
            _buttonGroup.SetActive(true);

            // Shows the first min(_friends.Count, _ids.Count) avatar slots: with 5 slots and 3
            // ids, slots 0-2 get users and slots 3-4 are hidden.
            for (int i = 0; i < _friends.Count; i++)
            {
                FriendElement element = _friends[i];
                element.Initialize(_socialController, _avatarController);
                
                bool isActive = i < _ids.Count;
                element.gameObject.SetActive(isActive);

                if (isActive)
                {
                    element.SetUser(_ids[i]);
                }
            }
        }

        public void SwitchState(MailWindowPanelState state)
        {
            // For Default, Executing and Success, exactly one of the three objects is active.
            _buttonGroup.SetActive(state == MailWindowPanelState.Default);
            _executingObject.SetActive(state == MailWindowPanelState.Executing);
            _successObject.SetActive(state == MailWindowPanelState.Success);
        }
        
        /// <summary>
        /// Linear search returning the first entry for the type, or null.
        /// </summary>
        private PanelPostGraphicsData GetPostData(PostMessageType messageType)
        {
            foreach (PanelPostGraphicsData data in _panelPostData)
            {
                if (data.MessageType == messageType)
                {
                    return data;
                }
            }

            return null;
        }

        private PanelExchangeGraphicsData GetExchageData(PostMessageExchangeType messageType)
        {
            foreach (PanelExchangeGraphicsData data in _panelExchangeData)
            {
                if (data.Type == messageType)
                {
                    return data;
                }
            }

            return null;
        }
        
        private void ButtonClick()
        {
            // Passes itself so the owner can call SwitchState on this panel, as MailMessagesGroup
            // does.
            _callback(_messageType, _exchangeType, this, _ids);
        }

        /// <summary>
        /// Per message type: the icon sprite and, for each direction, the message and button texts.
        /// </summary>
        [System.Serializable]
        public class PanelPostGraphicsData
        {
            public PostMessageType MessageType;
            public string IconSpriteName;
            public List<ExchangeData> Exchange = new List<ExchangeData>();

            public ExchangeData GetExchangeData(PostMessageExchangeType type)
            {
                foreach (ExchangeData data in Exchange)
                {
                    if (data.ExchangeType == type)
                    {
                        return data;
                    }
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
        
        /// <summary>
        /// Per direction: the button sprite and title outline color, shared by every message type.
        /// </summary>
        [System.Serializable]
        public class PanelExchangeGraphicsData
        {
            public PostMessageExchangeType Type;
            public string ButtonSpriteName;
            public Color ButtonTitleOutlineColor;
        }
    }
}
