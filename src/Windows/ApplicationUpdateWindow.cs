/*
 * Window asking the player to update the app. Initialize fills the localized version, title and
 * change text from the update controller and reports a screen view. Every frame, Update sizes the
 * scroll pane to the message's rendered height. After the update button is clicked, the window
 * closes itself when the app resumes from a pause. OnClose then invokes the caller's callback.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
    public class ApplicationUpdateWindow : BaseWindow
    {
        [Inject]
        private IAnalyticsController _analyticsController;
        
        [Inject]
        private IApplicationUpdateController _applicationUpdateController;

        [SerializeField]
        private TextMeshController _currentVersionText;

        [SerializeField]
        private TextMeshController _updateToVersionText;

        [SerializeField]
        private TextMeshController _updateMessage;

        [SerializeField]
        private GUIScrollPane _scrollPane;

        [SerializeField]
        private Renderer _updateMessageRenderer;
        
        [SerializeField]
        private TextMeshController _updateTitle;

        private ApplicationUpdateWindowParams _params;

        private bool _isPlayerClickedUpdateButton;
            
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as ApplicationUpdateWindowParams;
            
            _currentVersionText.SetText(string.Format(LanguageController.GetText(LangElement.UpdateWindowCurrentVersion), _applicationUpdateController.CurrentVersion));
            _updateToVersionText.SetText(string.Format(LanguageController.GetText(LangElement.UpdateWindowUpdateTo), _applicationUpdateController.NewVersion));
            _updateMessage.SetText(_applicationUpdateController.ChangesMessage);
            _updateTitle.SetText(string.Format(LanguageController.GetText(LangElement.UpdateWindowUpdateTitle), _applicationUpdateController.NewVersion));
            
            _analyticsController.SendUpdateWindowScreenViewEvent(_params.CallReason);
        }

        public override void OnClose()
        {
            base.OnClose();

            // _params is used without a null check, so Initialize must have received
            // ApplicationUpdateWindowParams.
            if (_params.Callback != null)
            {
                _params.Callback();
            }
        }

        private void Update()
        {
            // The content length is the full height of the message bounds, twice the half-extent;
            // extents.y of 3 gives 6.
            var newContentLenth = _updateMessageRenderer.bounds.extents.y *2;
            // The pane is written only when the height has changed.
            if (_scrollPane.ContentLength ==  newContentLenth) {return;}
            _scrollPane.ContentLength = newContentLenth;
        }

        private void UpdateButtonClick()
        {
            _analyticsController.SendUpdateWindowClick(_params.CallReason);
            _applicationUpdateController.OpenMarket(_params.CallReason);
            _isPlayerClickedUpdateButton = true;
        }

        /// <summary>
        /// Only a resume that follows an update click closes the window; pauses, and resumes
        /// without a click, do nothing.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            if (!isPaused && _isPlayerClickedUpdateButton)
            {
                _windowsController.CloseWindow(WindowType.ApplicationUpdate, true);
            }
        }
    }
}
