/*
 * Handles a layered plate whose Level falls by one on each direct damage, with a transition clip,
 * sound and event for each step. A separate animator object plays the step clip, then a coroutine
 * restores the static sprite after DestroyPlateAnimationTime. The plate is reported destroyed once
 * Level reaches 0.
 */
using System.Collections;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Plate :
        BaseItem
    {
        /// <summary>
        /// Used both as the wait before the sprite returns and as the delay sent in the destroying
        /// ItemDamagedEvent.
        /// </summary>
        private const float DestroyPlateAnimationTime = 0.4f;

        [SerializeField]
        private tk2dSprite _sprite;
        [SerializeField]
        private tk2dSpriteAnimator _animator;

        private PlateData _plateData;

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
            ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);

            _plateData = data as PlateData;
            _animator.gameObject.SetActive(false);
            _sprite.gameObject.SetActive(true);
            // Sprite names are offset by one from Level, so a level-3 plate shows "PlateLevel2".
            _sprite.SetSprite(string.Format("PlateLevel{0}", _plateData.Level - 1));
        }

        public override void Damage()
        {
            DecreaseLevel();
        }

        public override void DamageAsNear()
        {
            EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
        }

        public int Level()
        {
            return _plateData.Level;
        }

        private void DecreaseLevel()
        {
            // Example: at Level 3 a hit makes it 2, plays "Plate2to1" and ClayDestroy3, and after
            // 0.4 s shows "PlateLevel1". A hit at Level 1 makes it 0 and plays "Plate0toDestroy".
            _plateData.Level--;
            _animator.gameObject.SetActive(true);
            _sprite.gameObject.SetActive(false);

            string animationName = string.Empty;

            // Only Levels 2, 1 and 0, after the decrement, have a clip name; any other value
            // leaves the name empty.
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
            }

            _animator.Play(animationName);
            StartCoroutine(WaitForAnimationFinishedAndEnableSprite());
            PlayDamageSound();

            EventPublisher.Publish(new CheckTaskEvent(this, true));
            // A plate still above 0 is reported as damaged only; at 0 it is reported destroyed,
            // with the animation time as the delay.
            if (_plateData.Level > 0)
            {
                EventPublisher.Publish(new ItemDamagedEvent(this, false, 0));
            }
            else
            {
                EventPublisher.Publish(new ItemDamagedEvent(this, true, DestroyPlateAnimationTime));
            }
        }

        private void PlayDamageSound()
        {
            // Reads the already-decremented Level, so the sound number runs one above it: Level 2
            // plays ClayDestroy3. Other levels play no sound.
            switch (_plateData.Level)
            {
                case 2:
                    SoundController.Play(SoundType.ClayDestroy3);
                    break;
                case 1:
                    SoundController.Play(SoundType.ClayDestroy2);
                    break;
                case 0:
                    SoundController.Play(SoundType.ClayDestroy1);
                    break;
            }
        }

        private IEnumerator WaitForAnimationFinishedAndEnableSprite()
        {
            yield return new WaitForSeconds(DestroyPlateAnimationTime);

            _animator.gameObject.SetActive(false);
            _sprite.gameObject.SetActive(true);

            // At Level 0 no new sprite is set; the sprite object is reactivated still showing its
            // previous image.
            if (_plateData.Level > 0)
            {
                _sprite.SetSprite(string.Format("PlateLevel{0}", _plateData.Level - 1));
            }
        }
    }
}
