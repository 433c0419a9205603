/*
 * Shows the app-update prompt with the current and new version numbers, the change notes and a
 * localized title, all read from the update controller. The prompt can close on its own once the
 * player has gone to the store and then comes back to the app. Initialize must run before any
 * button or frame callback, because they all read _params.
 */
using UnityEngine;
using Zenject;
using ApplicationUpdate;
using Analytics.Main;
using Language;
namespace Windows.ApplicationUpdate
{
	public class ApplicationUpdateWindow : BaseWindow 
	{
		[Inject]
		private IMainAnalyticsController _mainAnalyticsController;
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

		/// <summary>
		/// Set in Initialize by casting the incoming params; the later handlers rely on it being
		/// this type.
		/// </summary>
		private ApplicationUpdateWindowParams _params;
        /// <summary>
        /// Set only after the store has been opened; OnApplicationPause reads it so that returning
        /// to the app closes the window.
        /// </summary>
        private bool _isPlayerClickedUpdateButton;

		#region implemented abstract members of BaseWindow
		public override void Initialize (BaseWindowParams @params)
		{
		    base.Initialize(@params);
			_params = @params as ApplicationUpdateWindowParams;

			_currentVersionText.SetText(
				string.Format(
					LanguageController.GetText(LangElement.UpdateWindowCurrentVersion), 
					_applicationUpdateController.CurrentVersion));
			_updateToVersionText.SetText(
				string.Format(
					LanguageController.GetText(LangElement.UpdateWindowUpdateTo), 
					_applicationUpdateController.NewVersion));
			_updateMessage.SetText(_applicationUpdateController.ChangesMessage);
            _updateTitle.SetText(
                string.Format(LanguageController.GetText(LangElement.UpdateWindowUpdateTitle), _applicationUpdateController.NewVersion));

			// The analytics event carries the call reason, so every path that opens the window is
			// reported separately.
			_mainAnalyticsController.SendUpdateWindowScreenViewEvent(_params.CallReason);

		    // Only an opening from the map window counts toward the auto-show total; openings for
		    // any other reason leave that count unchanged.
		    if (_params.CallReason == ApplicationUpdateCallReason.FromMapWindow)
		    {
                _applicationUpdateController.IncreaseAutoShowsCount();
		    }
		}

		public override void OnClose ()
		{
		    base.OnClose();

			// Runs after base.OnClose, and it is skipped when no callback was supplied.
			if (_params.Callback != null)
			{
				_params.Callback();
			}
		}

		protected override void CloseButtonClick ()
		{
			_windowsController.CloseWindow(WindowType.ApplicationUpdate, true, true);
		}
		#endregion

		/// <summary>
		/// Runs every frame, so the scroll pane stays in step with the change-notes text whenever
		/// its rendered size changes.
		/// </summary>
		private void Update()
		{
			// Extents hold half the size, so doubling gives the full height; for example, an
			// extents.y of 1.5 gives a content length of 3.
			float contentLength = _updateMessageRenderer.bounds.extents.y * 2;
			// The pane is only written when the length changes, so frames with a steady text size
			// leave it alone.
			if (_scrollPane.ContentLength == contentLength)
			{
				return;
			}

			_scrollPane.ContentLength = contentLength;
		}

		private void UpdateButtonClick()
		{
			_mainAnalyticsController.SendUpdateWindowClick(_params.CallReason);
            _applicationUpdateController.OpenMarket(_params.CallReason);
		    // Set after the store has been opened, so a later resume is read as the player coming
		    // back from the store.
		    _isPlayerClickedUpdateButton = true;
		}

        private void OnApplicationPause(bool isPaused)
        {
            // A resume (isPaused false) closes the window only if the update button was pressed
            // first; resumes before that leave it open.
            if (!isPaused && _isPlayerClickedUpdateButton)
            {
                CloseButtonClick();
            }
        }
	}
}
