/*
 * Shows a metaworld message whose text depends on the type in MetaworldV2MessageWindowParams, then
 * plays the Default animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Mitaro.TreasureHunters.Windows.MetaworldV2Message
{
    public class MetaworldV2MessageWindow : BaseWindow
    {
        [SerializeField]
        private TextMeshController _message;

        private MetaworldV2MessageWindowParams _params;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            // Expects MetaworldV2MessageWindowParams; with any other type _params is null and
            // reading Type throws.
            _params = @params as MetaworldV2MessageWindowParams;

            MetaworldV2MessageWindowType type = _params.Type;
            
            // Only NotEnoughCrystals sets a text; other types keep the prefab's text.
            switch (type)
            {
                case MetaworldV2MessageWindowType.NotEnoughCrystals:
                    _message.SetText(LangElement.MetaworldV2MessageNotEnoughCrystals);
                    break;
            }


            GetAnimator().Play("Default");
        }
    }
}
