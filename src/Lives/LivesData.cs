// The game's own code, written from the callers of ILivesController: the saved state of LivesController.

namespace Lives
{
    /// <summary>
    /// Lives count, when the next life comes back and when the unlimited period ends, as UTC times in
    /// LivesController.TIME_FORMAT (empty when there is none).
    /// </summary>
    [JsonField(JsonSaveOption.SaveInJson)]
    public class LivesData : IPlayerPrefsData
    {
        [JsonField(JsonSaveOption.SaveInJson)]
        public int Lives;

        [JsonField(JsonSaveOption.SaveInJson)]
        public string NextLifeTime;

        [JsonField(JsonSaveOption.SaveInJson)]
        public string UnlimitedEndTime;

        public LivesData()
        {
            Lives = LivesController.MAX_LIVES;
            NextLifeTime = string.Empty;
            UnlimitedEndTime = string.Empty;
        }
    }
}
