// The game's own code, written from its callers: VkAdapter reads the VK API's users.get, upload-server
// and saved-photo replies through these, and adds each user to the friends or the cached profile as a
// SocialProfile.
using JsonObject;
using SocialNetworks.Adapters.SocialUtils;

namespace SocialNetworks.Adapters.ConcreteAdapters.Vk
{
    /// <summary>
    /// A VK user; city and country arrive as objects of which the title is kept.
    /// </summary>
    public class VkSocialProfile
    {
        public int Uid;
        public string FirstName;
        public string LastName;
        public string PhotoMedium;
        public string Birthday;
        public int Sex;
        public string City;
        public string Country;

        public void ReadFromJson(JSON json)
        {
            Uid = json.ToInt("id");
            FirstName = json.ToString("first_name");
            LastName = json.ToString("last_name");
            PhotoMedium = json.ToString("photo_medium");
            Birthday = json.ToString("bdate");
            Sex = json.ToInt("sex");
            var city = json.ToJSON("city");
            City = city != null ? city.ToString("title") : null;
            var country = json.ToJSON("country");
            Country = country != null ? country.ToString("title") : null;
        }

        public static implicit operator SocialProfile(VkSocialProfile profile)
        {
            return new SocialProfile
            {
                Uid = profile.Uid.ToString(),
                FirstName = profile.FirstName,
                LastName = profile.LastName,
                Name = profile.FirstName + " " + profile.LastName,
                PictureUrl = profile.PhotoMedium,
                Sex = profile.Sex,
                Age = SocialProfile.AgeFromBirthday(profile.Birthday, "dd.MM.yyyy"),
                City = profile.City,
                Country = profile.Country
            };
        }
    }

    /// <summary>
    /// The users of a users.get reply, in order, from its "response" array.
    /// </summary>
    public class VkPesonResponce
    {
        public VkSocialProfile[] Response;

        public void ReadFromJson(JSON json)
        {
            var items = json.ToArray<JSON>("response") ?? new JSON[0];
            Response = new VkSocialProfile[items.Length];
            for (int i = 0; i < Response.Length; i++)
            {
                Response[i] = new VkSocialProfile();
                Response[i].ReadFromJson(items[i]);
            }
        }
    }

    public class VkUploadServer
    {
        public string UploadUrl;

        public void ReadFromJson(JSON json)
        {
            UploadUrl = json.ToString("upload_url");
        }
    }

    /// <summary>
    /// The wall upload server under "response".
    /// </summary>
    public class VkUploadServerRoot
    {
        public VkUploadServer Response;

        public void ReadFromJson(JSON json)
        {
            Response = new VkUploadServer();
            Response.ReadFromJson(json.ToJSON("response") ?? new JSON());
        }
    }

    public class VkPhoto
    {
        public string Id;

        public void ReadFromJson(JSON json)
        {
            Id = json.ToString("id");
        }
    }

    /// <summary>
    /// The saved photos of a photos.saveWallPhoto reply, from its "response" array.
    /// </summary>
    public class VkPhotoRoot
    {
        public VkPhoto[] Response;

        public void ReadFromJson(JSON json)
        {
            var items = json.ToArray<JSON>("response") ?? new JSON[0];
            Response = new VkPhoto[items.Length];
            for (int i = 0; i < Response.Length; i++)
            {
                Response[i] = new VkPhoto();
                Response[i].ReadFromJson(items[i]);
            }
        }
    }
}
