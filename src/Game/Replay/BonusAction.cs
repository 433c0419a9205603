/*
 * Replay record of a bonus use that holds the bonus type and the target cell. It is written to
 * JSON as bonus_type, i and j alongside the base action_type.
 */
namespace Game.Replay {
    public class BonusAction : Action {
        public BonusType BonusType;
        public ItemCoords Coords;

        public BonusAction(BonusType bonusType, ItemCoords coords) : base(ActionType.Bonus) {
            BonusType = bonusType;
            Coords = coords;
        }

        /// <summary>
        /// The base constructor reads action_type first. These key names must match the ones ToJson
        /// writes.
        /// </summary>
        public BonusAction(JsonObject.JSON json) : base(json) {
            BonusType = (BonusType)json.ToInt("bonus_type");
            Coords = new ItemCoords(json.ToInt("i"), json.ToInt("j"));
        }

        public override JsonObject.JSON ToJson() {
            var json = base.ToJson();
            json.fields.Add("bonus_type", (int)BonusType);
            json.fields.Add("i", Coords.I);
            json.fields.Add("j", Coords.J);
            return json;
        }
    }
}
