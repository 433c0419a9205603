/*
 * Holds at most one power-up visual under an item and swaps it as the item's SuperId changes.
 * SetSuperId returns the old visual to its pool, may play a change effect and sound, then takes a
 * new visual for the id. It places that visual under the item at local Z -3 and passes the color
 * to it if it is colored. The explosion methods expect the current visual to be a
 * SuperLongSuperObject, and PlaySuperDestroySound picks its sound from the visual's own SuperId.
 */
using DG.Tweening;
using Match3.Items.Components.Supers.Objects;
using Match3.Items.Components.Supers.Objects.ChangingEffects;
using Match3.Items.Components.Supers.Objects.Pool;
using Scenes.Match3.Items.Components.Supers;
using Sounds;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Match3.Items.Components.Supers
{
    public class Super : MonoBeh
    {
        [Inject] private readonly SuperObjectsPool _superObjectsPool;
        [Inject] private readonly SuperIdChangingEffectsPool _superIdChangingEffectsPool;

        private SuperObject _superObject;

        /// <summary>
        /// Replaces the current power-up look; SuperId.Simple only clears it, and any reason other
        /// than Initialize also plays the change effect and creation sound.
        /// </summary>
        public void SetSuperId(SuperId superId, SuperIdChangingReason superIdChangingReason,
            Scenes.Match3.Items.ItemColor itemColor)
        {
            if (_superObject != null)
            {
                // Released under the visual's own SuperId so it goes back to the pool it came
                // from; clearing the field keeps a later Simple id from leaving a stale reference.
                _superObjectsPool.Release(_superObject, _superObject.SuperId);
                _superObject = null;
            }

            if (superIdChangingReason != SuperIdChangingReason.Initialize)
            {
                // The effect returns itself to its pool when its animation completes, so nothing
                // else has to track it; it sits at Z -50 relative to the item.
                var effect = _superIdChangingEffectsPool.Get();
                effect.transform.position = transform.position.AddZ(-50);
                effect.Play(() => { _superIdChangingEffectsPool.Release(effect); });

                switch (superId)
                {
                    // Only SuperLong has its own change sound; every other id, Simple included,
                    // plays the generic one.
                    case SuperId.SuperLong:
                        SoundsPlayer.Play(SoundId.ChangingSuperIdToSuperLong);
                        break;
                    default:
                        SoundsPlayer.Play(SoundId.ChangingSuperId);
                        break;
                }
            }
            
            // Simple means a plain item with no visual; the old visual has already been released
            // above.
            if (superId == SuperId.Simple)
                return;

            _superObject = _superObjectsPool.Get(superId);
            _superObject.transform.UnderTransform(transform).ToLocalPosition(new Vector3(0,0,-3)).ToOneScale();

            // Only colored visuals, such as the long and cross ones, take the color;
            // SuperLongSuperObject derives straight from SuperObject and skips this.
            if (_superObject is ColoredSuperObject)
            {
                (_superObject as ColoredSuperObject).Initialize(itemColor);
            }
        }

        public void AnimateSuperLongExplosion()
        {
            // The cast throws InvalidCastException if the current visual is another kind, and the
            // call fails on null if there is no visual.
            SoundsPlayer.Play(SoundId.SuperLongExplosion);
            ((SuperLongSuperObject)_superObject).AnimateExplosion();
        }

    
        public void AnimateTwoSuperLongCombination(IItem item)
        {
            // The target is the midpoint between the two items, e.g. from x=0 toward an item at
            // x=2 it ends at x=1; the explosion starts when the 0.4 s move completes.
            var target = transform.position + (item.Position - transform.position) / 2f;
            transform.DOMove(target, 0.4f).SetEase(Ease.InOutCirc).OnComplete(AnimateSuperLongExplosion);
        }

        public void PlaySuperDestroySound()
        {
            // Items without a visual play nothing; ids not listed below, SuperLong among them, are
            // silent here.
            if (_superObject == null)
                return;
            
            switch (_superObject.SuperId)
            {
                case SuperId.LongHorizontal:
                    SoundsPlayer.Play(SoundId.LongHorizontalExplosion);
                    break;
                
                case SuperId.LongVertical:
                    SoundsPlayer.Play(SoundId.LongVerticalExplosion);
                    break;

                case SuperId.Cross:
                    SoundsPlayer.Play(SoundId.CrossExplosion);
                    break;
            }
        }
    }
}
