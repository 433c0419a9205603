using System;

namespace Match3.Models.Seasons.Levels.Drops.Chancable.Bombs
{
    /// <summary>
    /// Bombs: the colour by chance, and the moves a dropped bomb has before it explodes.
    /// </summary>
    [Serializable]
    public class BombDropModel : ChancableDropModel
    {
        private const string PETARD_MOVES_KEY = "petardMoves";

        public int Timer;

        public override void ReadFromJson(JsonObject.JSON json)
        {
            base.ReadFromJson(json);
            if (json != null)
                Timer = json.ToInt(PETARD_MOVES_KEY);
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();
            json.fields.Add(PETARD_MOVES_KEY, Timer);
            return json;
        }
    }
}
