/*
 * A window that asks the player to update the app. On open it fills in the current and new
 * versions, the title and the changes text from the update controller, and sends a screen view
 * tagged with the call reason. It also counts an automatic show when it is opened from the map
 * window. The update button sends a click event and opens the store, and the window closes itself
 * when the app resumes after that click. Closing runs the caller's callback.
 */
using System;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.ApplicationUpdate;
using Mitaro.TreasureHunters.Language;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.ApplicationUpdate
{
  public class ApplicationUpdateWindow : BaseWindow
  {
    [Inject]
    private IMainAnalyticsController _mainAnalyticsController;
    [Inject]
    private IApplicationUpdateController _applicationUpdateController;

    [UnityEngine.SerializeField]
    private TextMeshController _currentVersionText;
    [UnityEngine.SerializeField]
    private TextMeshController _updateToVersionText;
    [UnityEngine.SerializeField]
    private TextMeshController _updateMessage;
    [UnityEngine.SerializeField]
    private GUIScrollPane _scrollPane;
    [UnityEngine.SerializeField]
    private UnityEngine.Renderer _updateMessageRenderer;
    [UnityEngine.SerializeField]
    private TextMeshController _updateTitle;

    private ApplicationUpdateWindowParams _params;
    private Boolean _isPlayerClickedUpdateButton;

    public override void Initialize(BaseWindowParams @params)
    {
      base.Initialize(@params);
      _params = @params as ApplicationUpdateWindowParams;
      // Each localized template takes the version as its format argument.
      _currentVersionText.SetText(string.Format(LanguageController.GetText(LangElement.UpdateWindowCurrentVersion), _applicationUpdateController.CurrentVersion));
      _updateToVersionText.SetText(string.Format(LanguageController.GetText(LangElement.UpdateWindowUpdateTo), _applicationUpdateController.NewVersion));
      _updateMessage.SetText(_applicationUpdateController.ChangesMessage);
      _updateTitle.SetText(string.Format(LanguageController.GetText(LangElement.UpdateWindowUpdateTitle), _applicationUpdateController.NewVersion));
      _mainAnalyticsController.SendUpdateWindowScreenViewEvent(_params.CallReason);
      if (_params.CallReason == ApplicationUpdateCallReason.FromMapWindow)
      {
        _applicationUpdateController.IncreaseAutoShowsCount();
      }
    }

    public override void OnClose()
    {
      base.OnClose();
      if (_params.Callback != null)
      {
        _params.Callback();
      }
    }

    protected override void CloseButtonClick()
    {
      _windowsController.CloseWindow(WindowType.ApplicationUpdate, true, true);
    }
    private void Update()
    {
      // The content length is the rendered message height, which is twice the vertical half-extent
      // of its bounds. It is checked every frame so that scrolling follows text that changes size,
      // and it is reassigned only when it differs.
      var scrollLength = _updateMessageRenderer.bounds.extents.y * 2;
      if (_scrollPane.ContentLength == scrollLength)
      {
        return;
      }
      _scrollPane.ContentLength = scrollLength;
    }

    private void UpdateButtonClick()
    {
      _mainAnalyticsController.SendUpdateWindowClick(_params.CallReason);
      _applicationUpdateController.OpenMarket(_params.CallReason);
      _isPlayerClickedUpdateButton = true;
    }

    /// <summary>
    /// Going to the store pauses the app. On resume (isPaused false) the window closes only if the
    /// update button was clicked, so an ordinary pause and resume leaves it open.
    /// </summary>
    private void OnApplicationPause(Boolean isPaused)
    {
      if (!isPaused && _isPlayerClickedUpdateButton)
      {
        CloseButtonClick();
      }
    }
  }
}
