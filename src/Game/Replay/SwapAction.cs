/*
 * Replay record of a swap between two cells, stored with ActionType.ItemClick. It is serialized as
 * i1 and j1 for the first cell and i2 and j2 for the second.
 */
namespace Game.Replay {
    public class SwapAction : Action {
        public ItemCoords FirstCoords;
        public ItemCoords SecondCoords;

        public SwapAction(ItemCoords firstCoords, ItemCoords secondCoords) : base(ActionType.ItemClick) {
            FirstCoords = firstCoords;
            SecondCoords = secondCoords;
        }

        /// <summary>
        /// These keys must match the ones ToJson writes, or a loaded replay gets the wrong cells.
        /// </summary>
        public SwapAction(JsonObject.JSON json) : base(json) {
            FirstCoords = new ItemCoords(json.ToInt("i1"), json.ToInt("j1"));
            SecondCoords = new ItemCoords(json.ToInt("i2"), json.ToInt("j2"));
        }

        public override JsonObject.JSON ToJson() {
            var json = base.ToJson();
            json.fields.Add("i1", FirstCoords.I);
            json.fields.Add("j1", FirstCoords.J);

            json.fields.Add("i2", SecondCoords.I);
            json.fields.Add("j2", SecondCoords.J);
            return json;
        }
    }
}
