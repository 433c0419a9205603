/*
 * Each frame, sets the scroll pane's content length to the panel count times the absolute spacing,
 * but only when that value changes. For example, 3 panels at -120 give 360.
 */
using UnityEngine;
using Windows.Mail.Panel;

namespace Windows.Mail
{
    public class MailMessagesGroupWithScroll : MailMessagesGroup
    {
        [SerializeField] private GUIScrollPane _scrollPane;

        private void Update()
        {
            var length = _panels.Count * Mathf.Abs(_distanceBetweenPanels);
            if (length != _scrollPane.ContentLength)
            {
                _scrollPane.ContentLength = length;
            }
        }
    }
}
