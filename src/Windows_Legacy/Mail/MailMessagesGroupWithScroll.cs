/*
 * Keeps the scroll pane's content length equal to the stacked height of the created mail panels,
 * checked every frame. For example, 3 panels at a step of -100 give 300.
 */
using Utils.Extensions;
using UnityEngine;

namespace Windows_Legacy.Mail
{
    public class MailMessagesGroupWithScroll : MailMessagesGroup
    {
        [SerializeField] private GUIScrollPane _scrollPane;

        private void Update()
        {
            int length = _panels.Count * Mathf.Abs(_distanceBetweenPanels);

            if (length != _scrollPane.ContentLength)
            {
                _scrollPane.ContentLength = length;
            }
        }
    }
}
