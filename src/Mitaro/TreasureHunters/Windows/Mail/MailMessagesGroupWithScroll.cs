/*
 * Each frame, keeps the scroll pane's content length equal to panel count times the absolute
 * spacing; for example, 3 panels at -120 give 360.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.Mail
{
    public class MailMessagesGroupWithScroll : MailMessagesGroup
    {
        [SerializeField]
        private GUIScrollPane _scrollPane;

        void Update()
        {
            int newContentLength = _panels.Count * Mathf.Abs(_distanceBetweenPanels);

            if (newContentLength != _scrollPane.ContentLength)
            {
                _scrollPane.ContentLength = newContentLength;
            }
        }
    }
}
