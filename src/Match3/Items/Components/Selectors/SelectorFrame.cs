/*
 * A single selection frame whose visuals live on a child object and are hidden at start. SetActive
 * is overridden to toggle only that child, so this component's own object is left as it is and
 * keeps its subscriptions. While the field blackout is shown, the frame and all its children move
 * to the Tutorial layer, and back to SceneContent when the blackout is hidden. The handlers hooked
 * in Initialize are removed in Dispose.
 */
using Scenes.Match3.Fields.Blackouts.Signals;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.Layers;
using Zenject;

namespace Match3.Items.Components.Selectors
{
    public class SelectorFrame : MonoBeh
    {
        [Inject] private FieldBlackoutHasBeenShown _fieldBlackoutHasBeenShown;
        [Inject] private FieldBlackoutHasBeenHided _fieldBlackoutHasBeenHided;
        
        [SerializeField] private GameObject _frameGameObject;
        
        public override void SetActive(bool value)
        {
            _frameGameObject.SetActive(value);
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            _fieldBlackoutHasBeenShown += OnFieldBlackoutHasBeenShown;
            _fieldBlackoutHasBeenHided += OnFieldBlackoutHasBeenHided;
            
            SetActive(false);
        }

        protected override void Dispose()
        {
            base.Dispose();
            
            _fieldBlackoutHasBeenShown -= OnFieldBlackoutHasBeenShown;
            _fieldBlackoutHasBeenHided -= OnFieldBlackoutHasBeenHided;
        }

        private void OnFieldBlackoutHasBeenShown()
        {
            gameObject.SetLayerRecursively(LayerId.Tutorial);
        }

        private void OnFieldBlackoutHasBeenHided()
        {
            gameObject.SetLayerRecursively(LayerId.SceneContent);
        }
    }
}
