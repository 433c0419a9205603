/*
 * Extends the social button with a badge showing how many message types are not empty. The badge
 * refreshes after a successful server sync and after each accepted message, and a click publishes
 * MailButtonClickEvent.
 */
using BottomPanel.Events;
using UnityEngine;

namespace BottomPanel
{
  public class MailButton : BaseSocialButton
  {
    [SerializeField] private TextMeshController _messagesCount;
    [SerializeField] private GameObject _messagesCountGroup;

    public override void UpdateState()
    {
      base.UpdateState();

      // The badge is updated only while the base state is active, and the group is hidden when the
      // count is zero.
      if (_isActive)
      {
        var notEmptyMessagesTypesCount = _socialController.GetTotalNotEmptyMessagesTypes();
        _messagesCount.SetText(notEmptyMessagesTypesCount.ToString());
        _messagesCountGroup.SetActive(notEmptyMessagesTypesCount > 0);
      }
    }

    protected override void OnClick()
    {
      EventPublisher.Publish(new MailButtonClickEvent());
    }

    protected override void Start()
    {
      base.Start();
      // These handlers are added in Start and removed in OnDestroy, so the controller keeps no
      // handler for a destroyed button.
      _socialController.OnServerSyncFinished += OnSyncFinished;
      _socialController.OnMessageAccepted += OnMessageAccepted;
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      _socialController.OnServerSyncFinished -= OnSyncFinished;
      _socialController.OnMessageAccepted -= OnMessageAccepted;
    }

    private void OnSyncFinished(bool result)
    {
      if (result)
        UpdateState();
    }

    private void OnMessageAccepted(Social.InviteData data, PostMessageType type, bool isRequest, bool isSuccess)
    {
      UpdateState();
    }
  }
}
