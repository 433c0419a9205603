/*
 * Holds the server number and the photo and hash strings, read from the top-level keys of an
 * upload reply.
 */
using JsonObject;

namespace SocialNetworks.Adapters
{
    public class UploadResult
    {
        public string Hash;
        public string Photo;
        public int Server;

        public void ReadFromJson(JSON jsonObject)
        {
            Server = jsonObject.ToInt("server");
            Photo = jsonObject.ToString("photo");
            Hash = jsonObject.ToString("hash");
        }
    }
}
