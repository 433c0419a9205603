/*
 * Groups the six drop models of a level and routes each to its own key of the level's drops
 * object. ReadFromJson hands each model its sub-object, and ToJson collects each model's own JSON
 * under the same keys. A read followed by a write therefore keeps the same key layout.
 */
using System;
using Match3.Models.Seasons.Levels.Drops.Chancable.Bombs;
using Match3.Models.Seasons.Levels.Drops.Chancable.DownItems;
using Match3.Models.Seasons.Levels.Drops.Chancable.Medallions;
using Match3.Models.Seasons.Levels.Drops.Chancable.Spirits;

namespace Match3.Models.Seasons.Levels.Drops
{
    /// <summary>
    /// The level's "drops" object: one model a dropping item type, under the keys the level files
    /// use (bag, diamond, petard, spirit, cookie) plus mark.
    /// </summary>
    [Serializable]
    public class DropsModel
    {
        private const string BAG_KEY = "bag";
        /// <summary>
        /// The key names follow the level files, not the field names: runes sit under "diamond",
        /// bombs under "petard" and medallions under "cookie".
        /// </summary>
        private const string GEMS_KEY = "diamond";
        private const string PETARD_KEY = "petard";
        private const string SPIRIT_KEY = "spirit";
        private const string COOKIE_KEY = "cookie";
        private const string MARK_KEY = "mark";

        /// <summary>
        /// The models are created here and only read into afterwards, so a model whose key is
        /// missing keeps its defaults rather than being null.
        /// </summary>
        public DownItemsDropModel DownItemsDrop = new DownItemsDropModel();
        public DropModel RunesDrop = new DropModel();
        public BombDropModel BombsDrop = new BombDropModel();
        public SpiritDropModel SpiritsDrop = new SpiritDropModel();
        public MedallionsDropModel MedallionsDrop = new MedallionsDropModel();
        public DropModel MarksDrop = new DropModel();

        public void ReadFromJson(JsonObject.JSON json)
        {
            // A null drops object leaves all six models as they were.
            if (json == null)
                return;

            // Each sub-object is passed as fetched; DropModel and ChancableDropModel return early
            // on a null one.
            DownItemsDrop.ReadFromJson(json.ToJSON(BAG_KEY));
            RunesDrop.ReadFromJson(json.ToJSON(GEMS_KEY));
            BombsDrop.ReadFromJson(json.ToJSON(PETARD_KEY));
            SpiritsDrop.ReadFromJson(json.ToJSON(SPIRIT_KEY));
            MedallionsDrop.ReadFromJson(json.ToJSON(COOKIE_KEY));
            MarksDrop.ReadFromJson(json.ToJSON(MARK_KEY));
        }

        public JsonObject.JSON ToJson()
        {
            return new JsonObject.JSON
            {
                fields =
                {
                    {BAG_KEY, DownItemsDrop.ToJson()},
                    {GEMS_KEY, RunesDrop.ToJson()},
                    {PETARD_KEY, BombsDrop.ToJson()},
                    {SPIRIT_KEY, SpiritsDrop.ToJson()},
                    {COOKIE_KEY, MedallionsDrop.ToJson()},
                    {MARK_KEY, MarksDrop.ToJson()}
                }
            };
        }
    }
}
