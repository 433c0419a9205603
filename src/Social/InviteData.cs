/*
 * Invite message and link with per-network overrides, plus the target user ids. GetData returns a
 * network's override when one exists, otherwise the default.
 */
using System.Collections.Generic;

namespace Social
{
	public class InviteData
	{
		public string _defaultLink;
		public string _defaultMessage;

		/// <summary>
		/// Not set by the constructor; callers assign it before sending.
		/// </summary>
		public string[] UserIds;

		public Dictionary<SocialNetworkType,string> LinkSet;
		public Dictionary<SocialNetworkType,string> MessageSet;

		public InviteData(string message,string link)
		{
			_defaultMessage=message;
			_defaultLink=link;

			LinkSet=new Dictionary<SocialNetworkType, string>();
			MessageSet=new Dictionary<SocialNetworkType, string>();

		}

		public void GetData(SocialNetworkType type,out string message,out string link)
		{
			message=_defaultMessage;
			link=_defaultLink;

			if(MessageSet.ContainsKey(type))
				message=MessageSet[type];

			if(LinkSet.ContainsKey(type))
				link=LinkSet[type];
		}
	}
}
