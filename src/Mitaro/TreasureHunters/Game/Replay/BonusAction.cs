/*
 * Replay record of a bonus used on a cell, keeping the bonus type and the target coords.
 */
namespace Mitaro.TreasureHunters.Game.Replay
{
    public class BonusAction : Action
    {
        public BonusType BonusType;
        public ItemCoords Coords;

        public BonusAction(BonusType bonusType, ItemCoords coords) : base(ActionType.Bonus)
        {
            BonusType = bonusType;
            Coords = coords;
        }

        public BonusAction(JsonObject.JSON json) : base(json)
        {
            BonusType = (BonusType) json.ToInt("bonus_type");
            Coords = new ItemCoords(json.ToInt("i"), json.ToInt("j"));
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();
            // Adds bonus_type, i and j to the base action_type, the same keys the JSON constructor
            // reads back, so a saved bonus action round-trips intact.
            json.fields.Add("bonus_type", (int)BonusType);
            json.fields.Add("i", Coords.I);
            json.fields.Add("j", Coords.J);
            return json;
        }
    }
}
