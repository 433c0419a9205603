/*
 * Chain is a board item with one or two chain layers, shown by Level. Each hit plays the top
 * remaining layer's break clip and sound, raises the damage signal and lowers the level. The
 * damage signal carries true only when the last layer breaks. Each layer animator hides itself
 * when its clip finishes.
 */
using UnityEngine;

namespace Game
{
    public class Chain : BaseItem, ITargetable, IItemProperty
    {
        [SerializeField] private tk2dSpriteAnimator _firstChain;
        [SerializeField] private tk2dSpriteAnimator _secondChain;
        private ITargetComponent _targetComponent;
        private ChainData _data;

        public override void Damage()
        {
            // Level 2 breaks the second chain and passes false. Level 1 breaks the first chain and
            // passes true with 0.5. Any other level plays nothing and raises no signal.
            switch (_data.Level)
            {
                case 2:
                    _secondChain.Play("Chain");
                    Sound.SoundPlayer.Play(Sound.SoundType.DestroyRibbon2);
                    _itemDamagedSignal.Fire(this, false, 0);            
                    break;
                case 1:
                    _firstChain.Play("Chain");
                    Sound.SoundPlayer.Play(Sound.SoundType.DestroyRibbon1);
                    _itemDamagedSignal.Fire(this, true, 0.5f);  
                    break;
            }
            
            // The level drops after the switch on every hit, for example 2 to 1 to 0. Hits at 0 or
            // below keep lowering it with no effect on screen.
            _data.Level--;
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0.0f);
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            _data = data as ChainData;

            // A layer is visible only while the level still covers it. For example, Level 1 shows
            // the first chain and hides the second.
            _firstChain.gameObject.SetActive(_data.Level >= 1);
            _secondChain.gameObject.SetActive(_data.Level >= 2);

            // animation completed callbacks
            _firstChain.AnimationCompleted = OnAnimationFinished;
            // After its break clip, each layer's GameObject is hidden through OnAnimationFinished.
            _secondChain.AnimationCompleted = OnAnimationFinished;
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>
            {
                {(int) ItemPropertyType.Targetable, gameObject.GetInterface<ITargetable>()}
            };
        }
        
        #region private methods
        
        private void OnAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            animator.gameObject.SetActive(false);
        }

        #endregion
    }
}
