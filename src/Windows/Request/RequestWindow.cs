/*
 * Shows a request window whose content is one of several inspector-configured groups, chosen by
 * the Type in the passed RequestWindowParams. Initialize activates the matching group and
 * initializes it with parameters for that type. For moves requests, the group reports back through
 * OnMovesRequestSended, and OnClose later passes that flag to the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Windows.Lives;

namespace Windows.Request
{
    public class RequestWindow : BaseWindow
    {
        /// <summary>
        /// Inspector list pairing each RequestWindowType with its group; Initialize shows the
        /// entries whose Type matches and hides the rest.
        /// </summary>
        [SerializeField]
        private List<GroupData> _groups = new List<GroupData>();

        private RequestWindowParams _params;
        /// <summary>
        /// Starts false; only OnMovesRequestSended sets it, and OnClose reports it to the moves
        /// callback.
        /// </summary>
        private bool _isMovesRequestSended;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as RequestWindowParams;

            _groups.ForEach(c => c.Group.gameObject.SetActive(c.Type == _params.Type));

            var group = _groups.FirstOrDefault(c => c.Type == _params.Type);

            switch (group.Type)
            {
                case RequestWindowType.Lives:
                    // Lives requests need the call reason, so the params must be a
                    // RequestWindowLivesParams here.
                    group.Group.Initialize(
                        new LivesRequestGroupParams((_params as RequestWindowLivesParams).CallReason)
                    );
                    break;

                case RequestWindowType.Moves:
                    group.Group.Initialize(new MovesRequestGroupParams(OnMovesRequestSended));
                    break;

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
                // Only the Moves type invokes the callback; a Lives window closes without calling
                // it even when one was given.
                switch (_params.Type)
                {
                    case RequestWindowType.Moves:
                        _params.Callback(_isMovesRequestSended);
                        break;
                }
            }
        }

        protected override void CloseButtonClick()
        {
            _windowsController.CloseWindow(WindowType, true, true);
        }

        private void OnMovesRequestSended()
        {
            _isMovesRequestSended = true;
        }

        [Serializable]
        private class GroupData
        {
            public RequestWindowType Type;
            public RequestGroup Group;
        }
    }
}
