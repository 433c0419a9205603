/*
 * Shows only the message group laid out for the current number of non-empty message types and
 * hides the rest. With no exact match the last configured group is used, so at least one must be
 * set. For example, a count of 3 with groups for 1 and 2 picks the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Windows
{
	public class MailWindow : BaseWindow
	{
		[SerializeField]
		private List<MessageCountData> _groups = new List<MessageCountData>();

		[Inject] 
		private ISocialController _socialController;
		
		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			var count = _socialController.GetTotalNotEmptyMessagesTypes();
			var group = _groups.FirstOrDefault( c => c.Count == count );
			var viewGroup = group == null ? _groups[_groups.Count - 1].Group : group.Group;
			_groups.ForEach( c => c.Group.gameObject.SetActive( c.Group == viewGroup ) );
			viewGroup.Initialize();
		}
		
		public override void OnClose()
		{
			base.OnClose();
		}

		[Serializable]
		private class MessageCountData
		{
			public int Count;
			public MailMessagesGroup Group;
		}	
	}
}
