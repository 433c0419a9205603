// The game's own code, written from its callers: the win window builds it with a message, title, link
// and picture; the adapters read GetData and AdditionalData.
using System.Collections.Generic;

namespace SocialNetworks.Adapters.SocialUtils
{
    /// <summary>
    /// A wall post: the message, title, link and picture given to the constructor, which each
    /// social network may replace with its own through the *Set dictionaries.
    /// </summary>
    public class PostWallData
    {
        public readonly Dictionary<SocialNetworkId, string> MessageSet = new Dictionary<SocialNetworkId, string>();
        public readonly Dictionary<SocialNetworkId, string> TitleSet = new Dictionary<SocialNetworkId, string>();
        public readonly Dictionary<SocialNetworkId, string> LinkSet = new Dictionary<SocialNetworkId, string>();
        public readonly Dictionary<SocialNetworkId, string> PictureSet = new Dictionary<SocialNetworkId, string>();
        public readonly Dictionary<AdditionalPostDataType, string> AdditionalData = new Dictionary<AdditionalPostDataType, string>();

        private readonly string _message;
        private readonly string _title;
        private readonly string _link;
        private readonly string _picture;

        public PostWallData(string message, string title = "", string link = "", string picture = "")
        {
            _message = message;
            _title = title;
            _link = link;
            _picture = picture;
        }

        public void GetData(SocialNetworkId id, out string message, out string link, out string picture, out string title)
        {
            message = Get(MessageSet, id, _message);
            link = Get(LinkSet, id, _link);
            picture = Get(PictureSet, id, _picture);
            title = Get(TitleSet, id, _title);
        }

        private static string Get(Dictionary<SocialNetworkId, string> set, SocialNetworkId id, string common)
        {
            string value;
            return set.TryGetValue(id, out value) ? value : common;
        }
    }
}
