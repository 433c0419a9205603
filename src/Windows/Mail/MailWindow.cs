/*
 * Mail window that chooses one of its serialized message groups by how many message types
 * currently have messages, then shows and initializes only that group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Windows.Mail
{
    public class MailWindow : BaseWindow
    {
        [Inject] private Social.ISocialController _socialController;
        
        [SerializeField] private List<MessageCountData> _groups = new List<MessageCountData>();

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            var count = _socialController.GetTotalNotEmptyMessagesTypes();
            // If the count is 2 and the entries are for 1, 2 and 3, the Count 2 entry wins. With
            // no match the last entry is used, so _groups must not be empty.
            var data = _groups.FirstOrDefault(c => c.Count == count);
            var group = data != null ? data.Group : _groups[_groups.Count - 1].Group;
            // Every other listed group is deactivated, so only the chosen group's panels are built
            // and shown.
            _groups.ForEach(c => c.Group.gameObject.SetActive(c.Group == group));
            group.Initialize();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        protected override void CloseButtonClick()
        {
            _windowsController.CloseWindow(WindowType, true, true);
        }

        /// <summary>
        /// Inspector-edited pairing of a message-type count with the group layout that handles it.
        /// </summary>
        [Serializable]
        private class MessageCountData
        {
            public int Count;
            public MailMessagesGroup Group;
        }
    }
}
