/*
 * Builds the mail window's message panels from the social controller. Requests come first, then
 * Responses, with one panel per entry whose id list is not empty, stacked at a fixed spacing.
 * Clicking a panel sends AcceptPost with a localized message and puts the panel into Executing.
 * The controller's OnMessageAccepted event then sets every panel with the same message type and
 * direction to Success or back to Default. _panels is shared with subclasses, such as the scroll
 * variant, which sizes its pane from the panel count.
 */
using System.Collections.Generic;
using UnityEngine;
using Windows.Mail.Panel;
using Zenject;

namespace Windows.Mail
{
    public class MailMessagesGroup : MonoBehaviour
    {
        [Inject] protected readonly IInstantiator _instantiator;
        [Inject] protected readonly Social.ISocialController _socialController;
        [Inject] protected readonly IWindowsController _windowsController;
        [SerializeField] protected GameObject _panelPrefab;
        [SerializeField] protected Transform _panelsParent;
        [SerializeField] protected int _distanceBetweenPanels;

        /// <summary>
        /// CreatePanel appends to this list in creation order. Entries whose objects have been
        /// destroyed are skipped where the list is walked.
        /// </summary>
        protected List<MailWindowPanel> _panels = new List<MailWindowPanel>();

        public void Initialize()
        {
            // index counts only created panels, so empty entries leave no gaps. For example, if
            // request lists have sizes 2, 0 and 1, those panels get indices 0 and 1, and the first
            // response panel gets index 2.
            int index = 0;
            foreach (var request in _socialController.Requests)
            {
                if (request.Value.Count == 0) continue;
                var panel = CreatePanel(index);
                // The dictionary key is passed as the panel's PostMessageType, and the id list
                // goes with it unchanged.
                panel.Initialize(request.Key, PostMessageExchangeType.Request, request.Value, OnPanelClick);
                ++index;
            }

            foreach (var response in _socialController.Responses)
            {
                if (response.Value.Count == 0) continue;
                var panel = CreatePanel(index);
                panel.Initialize(response.Key, PostMessageExchangeType.Response, response.Value, OnPanelClick);
                ++index;
            }
        }

        private void Start()
        {
            // The subscription is made in Start and removed in OnDestroy, independent of when
            // Initialize is called.
            _socialController.OnMessageAccepted += OnMessageAccepted;
        }

        private void OnDestroy()
        {
            _socialController.OnMessageAccepted -= OnMessageAccepted;
        }

        private void OnMessageAccepted(Social.InviteData data, PostMessageType type, bool isRequest, bool isSuccess)
        {
            var exchangeType = isRequest
                ? PostMessageExchangeType.Request
                : PostMessageExchangeType.Response;
            foreach (var panel in _panels)
            {
                // A destroyed Unity object compares equal to null, so panels removed from the
                // scene are skipped.
                if (panel == null) continue;
                // The event data is not used to pick a panel, so every panel matching both type
                // and direction changes state.
                if (panel.MessageType == type && panel.ExchangeType == exchangeType)
                {
                    panel.SwitchState(isSuccess
                        ? MailWindowPanelState.Success
                        : MailWindowPanelState.Default);
                }
            }
        }

        private void OnPanelClick(PostMessageType messageType, PostMessageExchangeType exchangeType,
            MailWindowPanel panel, List<string> ids)
        {
            // When offline, the panel stays in its current state and nothing is sent.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }
            var isRequest = exchangeType == PostMessageExchangeType.Request;
            // This is the default text for any message type other than LivesGift, in both
            // directions.
            var message = Language.LanguageController.GetText(LangElement.playWithFriends1);
            if (isRequest)
            {
                switch (messageType)
                {
                    case PostMessageType.LivesGift:
                        message = Language.LanguageController.GetText(LangElement.lifeForYou);
                        break;
                }
            }
            else
            {
                switch (messageType)
                {
                    case PostMessageType.LivesGift:
                        message = Language.LanguageController.GetText(LangElement.thanksForLife);
                        break;
                }
            }

            // Only the message and the id array are filled in here. messageType and isRequest
            // travel as separate AcceptPost arguments.
            var inviteData = new Social.InviteData(message, "https://facebook.example/game");
            inviteData.UserIds = ids.ToArray();
            _socialController.AcceptPost(inviteData, messageType, isRequest);
            panel.SwitchState(MailWindowPanelState.Executing);
        }

        private MailWindowPanel CreatePanel(int index)
        {
            var panel = _instantiator.InstantiatePrefab(_panelPrefab);
            // Scale and position are set after parenting, so they are local to _panelsParent. The
            // y offset is _distanceBetweenPanels × index; for example, -120 and index 2 give -240.
            panel.transform.parent = _panelsParent;
            panel.transform.localScale = Vector3.one;
            panel.transform.localPosition = Vector3.zero.AddY(_distanceBetweenPanels * index);
            var panelScript = panel.GetComponent<MailWindowPanel>();
            _panels.Add(panelScript);
            return panelScript;
        }
    }
}
