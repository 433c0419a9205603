/*
 * Carries the message type that MetaworldV2MessageWindow uses to pick its text.
 */
namespace Mitaro.TreasureHunters.Windows.MetaworldV2Message
{
    public class MetaworldV2MessageWindowParams : BaseWindowParams
    {
        public MetaworldV2MessageWindowType Type;

        public MetaworldV2MessageWindowParams(MetaworldV2MessageWindowType type)
        {
            Type = type;
        }
    }
}
