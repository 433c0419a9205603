/*
 * A layered board item whose level, held in PlateData, drops by one on each direct hit. Each hit
 * plays a transition animation and a matching sound, fires the task check, and after 0.4 seconds
 * switches back to the static sprite for the new level. The damaged signal passes true only when
 * the level reaches zero. Nearby damage only fires the signal.
 */
using System.Collections;
using Sound;
using UnityEngine;

namespace Game
{
    public class Plate : BaseItem
    {
        [SerializeField] 
        private tk2dSprite _sprite;

        [SerializeField] 
        private tk2dSpriteAnimator _animator;

        private PlateData _plateData;
        
        public Plate()
        {
        }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            _plateData = data as PlateData;
            
            _animator.gameObject.SetActive(false);
            _sprite.gameObject.SetActive(true);
            // Sprite names run one below the level, so a plate at level 3 shows PlateLevel2.
            _sprite.SetSprite($"PlateLevel{_plateData.Level - 1}");
        }

        public override void Damage()
        {
            DecreaseLevel();
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0f);
        }

        public int Level()
        {
            return _plateData.Level;
        }

        private void DecreaseLevel()
        {
            // The level lives on the data object passed to Initialize, so this decrement changes
            // that object as well.
            _plateData.Level--;
            
            _animator.gameObject.SetActive(true);
            _sprite.gameObject.SetActive(false);

            var animationName = string.Empty;

            // Switches on the new level. A hit at level 3 leaves 2 and plays Plate2to1; a hit at
            // level 1 leaves 0 and plays Plate0toDestroy.
            switch (_plateData.Level)
            {
                case 2:
                    animationName = "Plate2to1";
                    break;
                case 1:
                    animationName = "Plate1to0";
                    break;
                case 0:
                    animationName = "Plate0toDestroy";
                    break;
                default:
                    break;
            }
            
            _animator.Play(animationName);
            StartCoroutine(WaitForAnimationFinishedAndEnableSprite());
            PlayDamageSound();
            
            _checkTaskSignal.Fire(this, true);

            // At zero the signal passes true with 0.4, the same length as the wait before the
            // sprite switch.
            if (_plateData.Level > 0)
            {
                _itemDamagedSignal.Fire(this, false, 0f);
            }
            else
            {
                _itemDamagedSignal.Fire(this, true, 0.4f);
            }
        }

        private void PlayDamageSound()
        {
            switch (_plateData.Level)
            {
                case 2:
                    SoundPlayer.Play(SoundType.ClayDestroy3);
                    break;
                case 1:
                    SoundPlayer.Play(SoundType.ClayDestroy2);
                    break;
                case 0:
                    SoundPlayer.Play(SoundType.ClayDestroy1);
                    break;
                default:
                    break;
            }
        }
        
        private IEnumerator WaitForAnimationFinishedAndEnableSprite()
        {
            yield return new WaitForSeconds(0.4f);
            
            _animator.gameObject.SetActive(false);
            _sprite.gameObject.SetActive(true);
            
            // At level zero the animator is hidden but no new sprite is set, so the last sprite
            // that was shown comes back.
            if (_plateData.Level > 0)
            {
                _sprite.SetSprite($"PlateLevel{_plateData.Level - 1}");            
            }
        }
    }
}
