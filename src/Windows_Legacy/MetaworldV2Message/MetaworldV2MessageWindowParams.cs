/*
 * Window parameters holding the message type that MetaworldV2MessageWindow switches on.
 */
namespace Windows_Legacy.MetaworldV2Message {
    public class MetaworldV2MessageWindowParams : BaseWindowParams {
        public MetaworldV2MessageWindowType Type;

        public MetaworldV2MessageWindowParams(MetaworldV2MessageWindowType type) {
            Type = type;
        }
    }
}
