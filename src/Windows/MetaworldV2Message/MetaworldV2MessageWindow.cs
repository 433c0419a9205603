/*
 * Message window for metaworld V2 that picks its text from the message type in its params, then
 * plays the Default animation. Only NotEnoughCrystals sets text; other types leave the serialized
 * text unchanged.
 */
using UnityEngine;

namespace Windows.MetaworldV2Message
{
    public class MetaworldV2MessageWindow : BaseWindow
    {
        [SerializeField] private TextMeshController _message;

        private MetaworldV2MessageWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            // params must be MetaworldV2MessageWindowParams. Otherwise the as cast yields null and
            // reading Type throws.
            _params = @params as MetaworldV2MessageWindowParams;
            switch (_params.Type)
            {
                case MetaworldV2MessageWindowType.NotEnoughCrystals:
                    _message.SetText(LangElement.MetaworldV2MessageNotEnoughCrystals);
                    break;
            }
            
            GetAnimator().Play("Default");
        }
    }
}
