/*
 * Shows the installed and the available app versions, the change message and a localized title,
 * all taken from the update controller, and logs a screen view tagged with the call reason.
 * Opening from the map window also counts one automatic show. The update button sends analytics,
 * opens the store and sets a flag, so that the window closes itself when the app resumes from
 * pause. Each frame the scroll pane length is synced to the rendered height of the change message,
 * and OnClose runs the caller's callback.
 */
using ApplicationUpdate;
using Analytics_Legacy.Main;
using Languages;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.ApplicationUpdate
{
  public class ApplicationUpdateWindow : BaseWindow
  {
    [Inject] private IMainAnalyticsController _mainAnalyticsController;
    [Inject] private IApplicationUpdateController _applicationUpdateController;
    
    [SerializeField] private TextMeshController _currentVersionText;
    [SerializeField] private TextMeshController _updateToVersionText;
    [SerializeField] private TextMeshController _updateMessage;
    [SerializeField] private GUIScrollPane _scrollPane;
    [SerializeField] private Renderer _updateMessageRenderer;
    [SerializeField] private TextMeshController _updateTitle;

    private ApplicationUpdateWindowParams _params;
    private bool _isPlayerClickedUpdateButton;

    public override void Initialize(BaseWindowParams @params)
    {
      base.Initialize(@params);
      
      _params = @params as ApplicationUpdateWindowParams;
      
      _currentVersionText.SetText(string.Format(Localization.GetText(LocalizationStringId.UpdateWindowCurrentVersion), _applicationUpdateController.CurrentVersion));
      _updateToVersionText.SetText(string.Format(Localization.GetText(LocalizationStringId.UpdateWindowUpdateTo), _applicationUpdateController.NewVersion));
      _updateMessage.SetText(_applicationUpdateController.ChangesMessage);
      _updateTitle.SetText(string.Format(Localization.GetText(LocalizationStringId.UpdateWindowUpdateTitle), _applicationUpdateController.NewVersion));

      _mainAnalyticsController.SendUpdateWindowScreenViewEvent(_params.CallReason);

      if (_params.CallReason == ApplicationUpdateCallReason.FromMapWindow)
      {
        _applicationUpdateController.IncreaseAutoShowsCount();
      }
    }

    public override void OnClose()
    {
      base.OnClose();
      
      // Assumes Initialize received ApplicationUpdateWindowParams; the callback itself may be
      // null.
      _params.Callback?.Invoke();
    }

    protected override void CloseButtonClick()
    {
      WindowsManager.CloseWindow(WindowType.ApplicationUpdate, true, true);
    }

    private void Update()
    {
      // Extents are half the bounds size, so doubling gives the full height; for example, an
      // extents.y of 1.5 gives a content length of 3.
      float contentLength = _updateMessageRenderer.bounds.extents.y * 2;
      
      // Assigns only when the height has changed, so the pane is not reset every frame.
      if(_scrollPane.ContentLength == contentLength)
        return;
      _scrollPane.ContentLength = contentLength;
    }

    private void UpdateButtonClick()
    {
      _mainAnalyticsController.SendUpdateWindowClick(_params.CallReason);
      _applicationUpdateController.OpenMarket(_params.CallReason);
      _isPlayerClickedUpdateButton = true;
    }

    private void OnApplicationPause(bool isPaused)
    {
      // Only a resume after the store was opened closes the window; pauses before the button click
      // are ignored.
      if (!isPaused && _isPlayerClickedUpdateButton)
        CloseButtonClick();
    }
  }
}
