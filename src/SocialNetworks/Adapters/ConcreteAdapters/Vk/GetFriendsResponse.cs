/*
 * Reads a friend list reply whose integer ids sit in an "items" array inside a "response" object.
 */
using JsonObject;

namespace SocialNetworks.Adapters.ConcreteAdapters.Vk
{
    public class GetFriendsResponse
    {
        public int[] Items;

        public void ReadFromJson(JSON jsonObject)
        {
            JSON responseJson = jsonObject.ToJSON("response");
            Items = responseJson.ToArray<int>("items");
        }
    }
}
