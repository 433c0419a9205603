using System;

namespace Match3.Models.Seasons.Levels.Drops.Chancable.Spirits
{
    /// <summary>
    /// Spirits: the colour by chance, and the moves a spirit waits before it moves on.
    /// </summary>
    [Serializable]
    public class SpiritDropModel : ChancableDropModel
    {
        private const string SPIRIT_MOVES_KEY = "spiritMoves";

        public int Moves;

        public override void ReadFromJson(JsonObject.JSON json)
        {
            base.ReadFromJson(json);
            if (json != null)
                Moves = json.ToInt(SPIRIT_MOVES_KEY);
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();
            json.fields.Add(SPIRIT_MOVES_KEY, Moves);
            return json;
        }
    }
}
