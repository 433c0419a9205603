/*
 * Keeps the scroll pane's content length equal to the panel count times the absolute spacing, and
 * writes it only when it changes.
 */
using UnityEngine;

namespace Windows
{
	public class MailMessagesGroupWithScroll : MailMessagesGroup
	{
		[SerializeField] private GUIScrollPane _scrollPane;
		private void Update()
		{
			var contentLength = _panels.Count * Mathf.Abs( _distanceBetweenPanels );

			if ( contentLength != _scrollPane.ContentLength )
			{
				_scrollPane.ContentLength = contentLength;
			}
		}
	}
}
