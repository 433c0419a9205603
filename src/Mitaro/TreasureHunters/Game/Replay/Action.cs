/*
 * Base replay record holding only an action type. The JSON constructor and ToJson read and write
 * it as the integer field action_type, and SwapAction and BonusAction extend both.
 */
namespace Mitaro.TreasureHunters.Game.Replay
{
    public class Action
    {
        public ActionType ActionType;

        public Action(ActionType actionType)
        {
            ActionType = actionType;
        }

        public Action(JsonObject.JSON json)
        {
            ActionType = (ActionType) json.ToInt("action_type");
        }

        public virtual JsonObject.JSON ToJson()
        {
            return new JsonObject.JSON
            {
                fields = 
                {
                    {"action_type", (int)ActionType}
                }
            };
        }
    }
}
