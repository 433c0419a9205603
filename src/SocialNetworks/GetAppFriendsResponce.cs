/*
 * Reads an integer id list that sits directly under the top-level "response" key, unlike
 * GetFriendsResponse's nested "items".
 */
using System.Linq;
using JsonObject;
using SocialNetworks.Adapters.SocialUtils;

namespace SocialNetworks
{
    public class GetAppFriendsResponce
    {
        public int[] Response;

        public void ReadFromJson(JSON jsonObject)
        {
            this.Response = jsonObject.ToArray<int>("response"); 
        }
    }
}
