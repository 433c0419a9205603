/*
 * Shows one mail entry with an icon, message, action button and up to as many friend avatars as
 * there are friend slots. Initialize takes a content id and an exchange type. It looks up graphics
 * by each of them in the serialized lists and fills the view, then keeps the ids and callback for
 * the button. SwitchState swaps between the button, executing and success objects while a request
 * runs. On click the panel passes its content id, exchange type, itself and its ids to the
 * callback from Initialize, so Initialize must run first.
 */
namespace Windows_Legacy.Mail.Panel {
    using System;
    using System.Collections.Generic;
    using Avatar;
    using UnityEngine;
    using Zenject;
    using Languages;
    using PostMessages;
    using Social_Legacy;

    public class MailWindowPanel : MonoBehaviour {
        [Inject] private AvatarController _avatarController;
        [Inject] private ISocialController _socialController;

        public PostMessageContentId MessageContentId { get { return this._messageContentId; } }
        public PostMessageExchangeType ExchangeType { get { return this._exchangeType; } }

        [SerializeField] private tk2dSprite _iconSprite;
        [SerializeField] private TextMeshController _message;
        [SerializeField] private TextMeshController _buttonText;
        [SerializeField] private GameObject _buttonGroup;
        [SerializeField] private tk2dSlicedSprite _buttonSprite;
        [SerializeField] private List<PanelPostGraphicsData> _panelPostData = new List<PanelPostGraphicsData>();
        [SerializeField] private List<PanelExchangeGraphicsData> _panelExchangeData = new List<PanelExchangeGraphicsData>();
        [SerializeField] private List<FriendElement> _friends = new List<FriendElement>();
        [SerializeField] private GameObject _executingObject;
        [SerializeField] private GameObject _successObject;

        private PostMessageContentId _messageContentId;
        private PostMessageExchangeType _exchangeType;
        private Action<bool, PostMessageContentId, PostMessageExchangeType> _onAnimationFinishedCallback;
        private bool _isSuccess;
        private Action<PostMessageContentId, PostMessageExchangeType, MailWindowPanel, List<string>> _callback;
        private List<string> _ids = new List<string>();


        /// <summary>
        /// Precondition: the serialized lists need entries for this content id and exchange type.
        /// The lookups return null otherwise, and the dereferences below then throw.
        /// </summary>
        public void Initialize(PostMessageContentId messageContentId, PostMessageExchangeType exchangeType, List<string> ids, 
            Action<PostMessageContentId, PostMessageExchangeType, MailWindowPanel, List<string>> callback) {
            _messageContentId = messageContentId;
            _exchangeType = exchangeType;
            _callback = callback;
            // A lives gift keeps only the first id, so the list must hold at least one id. Other
            // content keeps the caller's list by reference, so later edits to it reach the
            // callback.
            if (messageContentId == PostMessageContentId.LivesGift) {
                _ids = new List<string>() { ids[0] };
            } else {
                _ids = ids;
            }

            PanelPostGraphicsData postData = GetPostData(messageContentId);
            PanelPostGraphicsData.ExchangeData exchageData = postData.GetExchangeData(exchangeType);
            PanelExchangeGraphicsData panelExchageData = GetExchageData(exchangeType);

            _iconSprite.SetSprite(postData.IconSpriteName);
            _message.SetText(exchageData.MessageElement);
            _buttonSprite.SetSprite(panelExchageData.ButtonSpriteName);
            _buttonText.SetEffectColor(panelExchageData.ButtonTitleOutlineColor);
            _buttonText.SetText(exchageData.ButtonElement);
            // Only the button group is re-shown here; the executing and success objects are left
            // as they were.
            _buttonGroup.SetActive(true);
            
            // Slot i is shown only while i < _ids.Count. For example, 5 slots and 3 ids show slots
            // 0–2 and hide 3–4. Ids beyond the slot count are not drawn but still go to the
            // callback.
            for (int i = 0; i < _friends.Count; i++) {
                FriendElement friend = _friends[i];
                friend.Initialize(_socialController, _avatarController);
                bool isFriendEnabled = i < _ids.Count;
                friend.gameObject.SetActive(isFriendEnabled);
                if (isFriendEnabled) {
                    friend.SetUser(_ids[i]);
                }
            }
        }

        /// <summary>
        /// Each of the three objects is active only for its own state.
        /// </summary>
        public void SwitchState(MailWindowPanelState state) {
            _buttonGroup.SetActive(state == MailWindowPanelState.Default);
            _executingObject.SetActive(state == MailWindowPanelState.Executing);
            _successObject.SetActive(state == MailWindowPanelState.Success);
        }

        /// <summary>
        /// Linear search that returns the first entry whose content id matches, or null.
        /// </summary>
        private PanelPostGraphicsData GetPostData(PostMessageContentId messageContentId) {
            foreach (PanelPostGraphicsData data in this._panelPostData) {
                if (data.MessageContentId == messageContentId) {
                    return data;
                }
            }
            return null;
        }

        private PanelExchangeGraphicsData GetExchageData(PostMessageExchangeType messageType) {
            foreach (PanelExchangeGraphicsData data in this._panelExchangeData) {
                if (data.Type == messageType) {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Hands this panel back so the receiver can call SwitchState on it.
        /// </summary>
        private void ButtonClick() {
            _callback.Invoke(_messageContentId, _exchangeType, this, _ids);
        }

        [Serializable]
        public class PanelPostGraphicsData {
            public PostMessageContentId MessageContentId;
            public string IconSpriteName;
            public List<ExchangeData> Exchange = new List<ExchangeData>();

            public ExchangeData GetExchangeData(PostMessageExchangeType type) {
                foreach (ExchangeData data in this.Exchange) {
                    if (data.ExchangeType == type) {
                        return data;
                    }
                }
                return null;
            }

            [Serializable]
            public class ExchangeData {
                public PostMessageExchangeType ExchangeType;
                public LocalizationStringId MessageElement;
                public LocalizationStringId ButtonElement;
            }
        }

        [Serializable]
        public class PanelExchangeGraphicsData {
            public PostMessageExchangeType Type;
            public string ButtonSpriteName;
            public Color ButtonTitleOutlineColor;
        }
    }
}
