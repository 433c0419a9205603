/*
 * Opens the mail window by choosing which prepared message group to show from the number of
 * non-empty message types. It hides the rest and builds panels only in the chosen group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.Request;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Mail
{
    public class MailWindow : BaseWindow
    {

        [Inject]
        private ISocialController _socialController;

        [SerializeField]
        private List<MessageCountData> _groups = new List<MessageCountData>();

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            
            int count = _socialController.GetTotalNotEmptyMessagesTypes();
            // Looks for an exact match on Count and otherwise uses the last listed group. With
            // groups for 1, 2 and 3, a count of 2 picks the second and a count of 5 the third. At
            // least one group must be configured.
            MessageCountData data = _groups.FirstOrDefault(c => c.Count == count);
            MailMessagesGroup group = null;

            if (data != null)
            {
                group = data.Group;
            }
            else
            {
                group = _groups[_groups.Count - 1].Group;
            }
            
            _groups.ForEach(c =>
            {
                c.Group.gameObject.SetActive(c.Group == group);
            });
            
            group.Initialize();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        #region Buttons

        protected override void CloseButtonClick()
        {
            _windowsController.CloseWindow(WindowType, true, true);
        }

        #endregion

        [System.Serializable]
        private class MessageCountData
        {
            public int Count;
            public MailMessagesGroup Group;
        }
    }
}
