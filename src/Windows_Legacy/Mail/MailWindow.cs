/*
 * Opens the mail window and picks which message group layout to show based on how many message
 * types are non-empty. Only that group is then initialized.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Social_Legacy;
using System;

namespace Windows_Legacy.Mail
{
    public class MailWindow : BaseWindow
    {
        [Zenject.Inject] private ISocialController _socialController = null;

        [SerializeField] private List<MessageCountData> _groups = new List<MessageCountData>();

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            int count = _socialController.GetTotalNotEmptyMessagesTypes();
            // Takes the first group whose Count matches; for example, a count of 2 with Counts 1,
            // 2 and 3 picks the second. With no match the last listed group is used, so _groups
            // must not be empty.
            MessageCountData data = _groups.FirstOrDefault(c => c.Count == count);

            MailMessagesGroup group = data != null ? data.Group : _groups[_groups.Count - 1].Group;

            _groups.ForEach(c => c.Group.gameObject.SetActive(c.Group == group));

            group.Initialize();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        protected override void CloseButtonClick()
        {
            WindowsManager.CloseWindow(WindowType, true, true);
        }

        [Serializable]
        private class MessageCountData
        {
            public int Count;
            public MailMessagesGroup Group;
        }
    }
}
