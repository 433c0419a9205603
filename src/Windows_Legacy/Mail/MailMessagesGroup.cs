/*
 * Builds and drives the mail list. Initialize, called by MailWindow, creates one panel per
 * non-empty request type and then one per non-empty response type, stacking them at a fixed step.
 * Clicking a panel accepts its messages through the social controller with a localized reply and
 * marks the panel Executing. The OnMessageAccepted event, subscribed in Start and removed in
 * OnDestroy, then moves every matching panel to Success or back to Default. The _panels list is
 * shared with MailMessagesGroupWithScroll, which sizes its scroll area from it.
 */
using UnityEngine;
using System.Collections.Generic;
using Windows_Legacy.Mail.Panel;
using Zenject;
using Social_Legacy;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using Utils.Extensions;

namespace Windows_Legacy.Mail
{
    public class MailMessagesGroup : MonoBehaviour
    {
        /// <summary>
        /// Panels are created through the Zenject instantiator so their injected fields are filled.
        /// </summary>
        [Inject] protected readonly IInstantiator _instantiator = null;
        [Inject] protected readonly ISocialController _socialController = null;

        [SerializeField] protected GameObject _panelPrefab;
        [SerializeField] protected Transform _panelsParent;
        /// <summary>
        /// Vertical step between panels in local units. Its sign sets the stacking direction; the
        /// scroll subclass uses its absolute value.
        /// </summary>
        [SerializeField] protected int _distanceBetweenPanels;

        protected List<MailWindowPanel> _panels = new List<MailWindowPanel>();

        public void Initialize()
        {
            // i counts only created panels, so skipped empty types leave no gaps. With a step of
            // -100, two non-empty request types and one response type land at 0, -100 and -200.
            int i = 0;

            foreach (var c in _socialController.Requests)
            {
                if (c.Value.Count == 0)
                {
                    continue;
                }

                MailWindowPanel panel = CreatePanel(i);
                panel.Initialize(c.Key, PostMessageExchangeType.Request, c.Value, OnPanelClick);
                i++;
            }

            foreach (var c in _socialController.Responses)
            {
                if (c.Value.Count == 0)
                {
                    continue;
                }

                MailWindowPanel panel = CreatePanel(i);
                panel.Initialize(c.Key, PostMessageExchangeType.Response, c.Value, OnPanelClick);
                i++;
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

        private void OnMessageAccepted(InviteData data, PostMessages.PostMessageContentId contentId, bool isRequest, bool isSuccess)
        {
            var type = isRequest ? PostMessageExchangeType.Request : PostMessageExchangeType.Response;

            foreach (MailWindowPanel item in _panels)
            {
                // Skips entries whose panel object has been destroyed, which Unity's overloaded
                // null check reports as null.
                if (item == null)
                {
                    continue;
                }

                if (item.MessageContentId == contentId && item.ExchangeType == type)
                {
                    item.SwitchState(isSuccess ? MailWindowPanelState.Success : MailWindowPanelState.Default);
                }
            }
        }

        private void OnPanelClick(PostMessages.PostMessageContentId messageContentId, PostMessageExchangeType exchangeType, MailWindowPanel panel, List<string> ids)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }

            bool isRequest = exchangeType == PostMessageExchangeType.Request;

            // The reply text defaults to playWithFriends1. For LivesGift, a request is answered
            // with lifeForYou and a response with thanksForLife; other content ids keep the
            // default.
            var message = Languages.Localization.GetText(LocalizationStringId.playWithFriends1);

            if (isRequest)
            {
                switch (messageContentId)
                {
                    case PostMessages.PostMessageContentId.LivesGift:
                        message = Languages.Localization.GetText(LocalizationStringId.lifeForYou);
                        break;
                }
            }
            else
            {
                switch (messageContentId)
                {
                    case PostMessages.PostMessageContentId.LivesGift:
                        message = Languages.Localization.GetText(LocalizationStringId.thanksForLife);
                        break;
                }
            }

            var data = new InviteData(message, "https://apps.example/game");
            data.UserIds = ids.ToArray();

            _socialController.AcceptPost(data, messageContentId, isRequest);
            // Marked Executing right away; OnMessageAccepted later moves it to Success or back to
            // Default.
            panel.SwitchState(MailWindowPanelState.Executing);
        }

        private MailWindowPanel CreatePanel(int index)
        {
            GameObject panelObject = _instantiator.InstantiatePrefab(_panelPrefab);

            panelObject.transform.parent = _panelsParent;
            panelObject.transform.localScale = Vector3.one;
            // Scale is reset after reparenting, and the panel is placed index steps along Y from
            // the parent's origin.
            panelObject.transform.localPosition = Vector3.zero.AddY(_distanceBetweenPanels * index);

            MailWindowPanel panel = panelObject.GetComponent<MailWindowPanel>();

            _panels.Add(panel);

            return panel;
        }
    }
}
