/*
 * Builds the mail list from the social controller: one panel per message type with a non-empty id
 * list, requests first and then responses, each spaced by _distanceBetweenPanels times its slot
 * index. A panel click sends AcceptPost for that panel's type, direction and ids and puts the
 * panel into Executing. The controller's message-accepted event, subscribed in Start and removed
 * in OnDestroy, then sets every matching panel to Success or back to Default.
 */
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.Mail.Panel;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Mail
{
    public class MailMessagesGroup : MonoBehaviour
    {
        [Inject]
        protected readonly IInstantiator _instantiator;

        [Inject]
        protected readonly ISocialController _socialController;

        [Inject]
        protected readonly IWindowsController _windowsController = null;

        [SerializeField]
        protected GameObject _panelPrefab;

        [SerializeField]
        protected Transform _panelsParent;

        [SerializeField]
        protected int _distanceBetweenPanels;

        protected List<MailWindowPanel> _panels = new List<MailWindowPanel>();

        public void Initialize()
        {
            // Counts only panels actually created, so skipped empty lists leave no gaps: with
            // requests {LivesGift: 2 ids, other: 0} and responses {LivesGift: 1}, panels land at
            // slots 0 and 1.
            int index = 0;

            foreach (KeyValuePair<PostMessageType, List<string>> pair in _socialController.Requests)
            {
                if (pair.Value.Count == 0)
                {
                    continue;
                }
                
                MailWindowPanel panel = CreatePanel(index);

                panel.Initialize(pair.Key, PostMessageExchangeType.Request, pair.Value, OnPanelClick);
                
                index += 1;
            }
            
            foreach (KeyValuePair<PostMessageType, List<string>> pair in _socialController.Responses)
            {
                if (pair.Value.Count == 0)
                {
                    continue;
                }
                
                MailWindowPanel panel = CreatePanel(index);

                panel.Initialize(pair.Key, PostMessageExchangeType.Response, pair.Value, OnPanelClick);
                
                index += 1;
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
        
        private void OnMessageAccepted(InviteData data, PostMessageType type, bool isRequest, bool isSuccess)
        {
            PostMessageExchangeType exchangeType = isRequest ? PostMessageExchangeType.Request : PostMessageExchangeType.Response;

            foreach (MailWindowPanel panel in _panels)
            {
                // Unity reports a destroyed panel as null, so panels removed elsewhere are skipped
                // instead of touched.
                if (panel == null)
                {
                    continue;
                }
                
                // Every panel sharing both the type and the direction is updated, not just the
                // first.
                if (panel.MessageType == type && panel.ExchangeType == exchangeType)
                {
                    panel.SwitchState(isSuccess ? MailWindowPanelState.Success : MailWindowPanelState.Default);
                }
            }
        }
        
        private void OnPanelClick(PostMessageType messageType, PostMessageExchangeType exchangeType, 
            MailWindowPanel panel, List<string> ids)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            bool isRequest = exchangeType == PostMessageExchangeType.Request;

            // LivesGift requests get the lifeForYou text, LivesGift responses the thanksForLife
            // text, and every other case the playWithFriends1 text.
            string message = LanguageController.GetText(LangElement.playWithFriends1);
            
            if (isRequest && messageType == PostMessageType.LivesGift)
            {
                message = LanguageController.GetText(LangElement.lifeForYou);
            }
            
            if (!isRequest && messageType == PostMessageType.LivesGift)
            {
                message = LanguageController.GetText(LangElement.thanksForLife);
            }
            
            InviteData data = new InviteData(message, "https://app-page.example/play");
            data.UserIds = ids.ToArray();
            _socialController.AcceptPost(data, messageType, isRequest);
            
            // Set after AcceptPost so the button stays hidden until OnMessageAccepted reports the
            // outcome.
            panel.SwitchState(MailWindowPanelState.Executing);
        }
        
        private MailWindowPanel CreatePanel(int index)
        {
            // Instantiated through Zenject so the panel's [Inject] fields are filled before
            // Initialize.
            GameObject panelGameObject = _instantiator.InstantiatePrefab(_panelPrefab);
            // Assigning transform.parent keeps world scale and position, so the local values are
            // reset right after to match the parent's space.
            panelGameObject.transform.parent = _panelsParent;
            panelGameObject.transform.localScale = Vector3.one;
            panelGameObject.transform.localPosition = Vector3.zero.AddY(_distanceBetweenPanels * index);

            MailWindowPanel panel = panelGameObject.GetComponent<MailWindowPanel>(); 
            _panels.Add(panel);
            
            return panel;
        }
    }
}
