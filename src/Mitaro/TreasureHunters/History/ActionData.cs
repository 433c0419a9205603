/*
 * One history entry: an action type and an optional text value. ToString prints the type and
 * appends the value in angle brackets only when it is non-empty; for example, value "5" gives
 * ButtonClick <5>.
 */
namespace History
{
    public class ActionData
    {
        public ActionType ActionType;
        public string Value;

        public ActionData(ActionType actionType, string value)
        {
            this.ActionType = actionType;
            Value = value;
        }

        public override string ToString()
        {
            string result = ActionType.ToString();
            if(!string.IsNullOrEmpty(Value))
            {
                result += " <" + Value + ">";
            }
            return result;
        }
    }
}
