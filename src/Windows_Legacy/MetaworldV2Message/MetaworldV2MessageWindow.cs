/*
 * Message window whose text is chosen from the message type in its params, then plays its Default
 * animation.
 */
namespace Windows_Legacy.MetaworldV2Message {
    using Languages;
    using UnityEngine;

    public class MetaworldV2MessageWindow : BaseWindow {
        [SerializeField] private TextMeshController _message;
        private MetaworldV2MessageWindowParams _params;

        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);
            // The params must be MetaworldV2MessageWindowParams; any other type gives null here,
            // and reading Type then throws.
            _params = @params as MetaworldV2MessageWindowParams;

            // Only NotEnoughCrystals sets text; any other type leaves the message as it is in the
            // scene.
            switch(_params.Type) {
                case MetaworldV2MessageWindowType.NotEnoughCrystals:
                    _message.SetText(LocalizationStringId.MetaworldV2MessageNotEnoughCrystals);
                    break;    
            }

            GetAnimator().Play("Default");
        }
    }
}
