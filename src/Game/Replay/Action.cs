/*
 * Base replay action that holds only its type. It round-trips through JSON as the enum's integer
 * under action_type, and subclasses add their own keys.
 */
using System;

namespace Game.Replay {
    public class Action {
        public ActionType ActionType;

        public Action(ActionType actionType) {
            ActionType = actionType;
        }

        public Action(JsonObject.JSON json) {
            ActionType = (ActionType)json.ToInt("action_type");
        }

        public virtual JsonObject.JSON ToJson() {
            var json = new JsonObject.JSON();
            json.fields.Add("action_type", (int)ActionType);
            return json;
        }
    }
}
