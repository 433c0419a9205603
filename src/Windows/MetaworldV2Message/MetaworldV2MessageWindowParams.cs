/*
 * Window parameters that tell MetaworldV2MessageWindow which message to show.
 */
namespace Windows.MetaworldV2Message
{
    public class MetaworldV2MessageWindowParams : BaseWindowParams
    {
        public MetaworldV2MessageWindowType Type;

        public MetaworldV2MessageWindowParams(MetaworldV2MessageWindowType type)
        {
            this.Type = type;
        }
    }
}
