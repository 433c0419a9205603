// The game's own code, written from its callers: FbAdapter reads the Graph API's profile and friends
// replies and the SDK's app-request result through these, and adds each profile to the friends or the
// cached profile as a SocialProfile.
using JsonObject;
using SocialNetworks.Adapters.SocialUtils;

namespace SocialNetworks.Adapters
{
    /// <summary>
    /// The SDK's raw app-request result: a non-empty request id marks the request as sent.
    /// </summary>
    public class FacebookRequestResponse
    {
        public string Request;

        public void ReadFromJson(string json)
        {
            Request = new JSON(json).ToString("request");
        }
    }

    /// <summary>
    /// A Graph API user; the location "City, Country" is split at its comma.
    /// </summary>
    public class FacebookSocialProfile
    {
        public string Id;
        public string Name;
        public string FirstName;
        public string LastName;
        public string Gender;
        public string Birthday;
        public string PictureUrl;
        public string City;
        public string Country;
        public bool Installed;

        public void ReadFromJson(JSON json)
        {
            Id = json.ToString("id");
            Name = json.ToString("name");
            FirstName = json.ToString("first_name");
            LastName = json.ToString("last_name");
            Gender = json.ToString("gender");
            Birthday = json.ToString("birthday");
            Installed = json.ToBoolean("installed");
            var picture = json.ToJSON("picture");
            var pictureData = picture != null ? picture.ToJSON("data") : null;
            PictureUrl = pictureData != null ? pictureData.ToString("url") : null;
            var location = json.ToJSON("location");
            var locationName = location != null ? location.ToString("name") : null;
            if (!string.IsNullOrEmpty(locationName))
            {
                var parts = locationName.Split(',');
                if (parts.Length > 1)
                {
                    City = parts[0].Trim();
                    Country = parts[1].Trim();
                }
            }
        }

        public static implicit operator SocialProfile(FacebookSocialProfile profile)
        {
            return new SocialProfile
            {
                Uid = profile.Id,
                Name = profile.Name,
                PictureUrl = profile.PictureUrl,
                FirstName = profile.FirstName,
                LastName = profile.LastName,
                Sex = SocialProfile.SexFromGender(profile.Gender),
                // Facebook birthdays put the month first.
                Age = SocialProfile.AgeFromBirthday(profile.Birthday, "MM/dd/yyyy"),
                City = profile.City,
                Country = profile.Country
            };
        }
    }

    /// <summary>
    /// A Graph API list of users under "data".
    /// </summary>
    public class FacebookProfileList
    {
        public FacebookSocialProfile[] Data;

        public void ReadFromJson(JSON json)
        {
            var profiles = json.ToArray<JSON>("data") ?? new JSON[0];
            Data = new FacebookSocialProfile[profiles.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                Data[i] = new FacebookSocialProfile();
                Data[i].ReadFromJson(profiles[i]);
            }
        }
    }
}
