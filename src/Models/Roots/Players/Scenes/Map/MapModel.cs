/*
 * Map scene state: the saved window rotation model, plus a current season number that is never
 * serialized.
 */
namespace Models.Roots.Players.Scenes.Map
{
    using Models.Roots.Players.Other;
    using Newtonsoft.Json;

    public class MapModel
    {
        [JsonProperty("windows_rotation")]
        public WindowsRotationModel WindowsRotation = new WindowsRotationModel();

        [JsonIgnore]
        public int CurrentSeason;
    }
}
