/*
 * Plate tile that takes several hits. The model's Level is how many hits remain. Each Damage
 * lowers it, plays a Spine break animation and a sound, and reports the hit. The static sprite
 * stays hidden while the break animation plays. A coroutine swaps back to the sprite for the new
 * level once ANIMATION_DURATION has passed, unless no levels remain. Hits from neighbours report
 * but never harm the plate.
 */
using DG.Tweening;
using Game_Legacy.GameField.Events;
using Game_Legacy.Signals;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Sounds;
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Game_Legacy
{
    public class Plate : BaseItem, ITargetable, IItemProperty
    {
        #region Constants

        /// <summary>
        /// Wait before the sprite comes back after a break animation; the final hit also passes it
        /// with its damage signal.
        /// </summary>
        private const float ANIMATION_DURATION = 0.50150377f;

        #endregion

        #region Inspector variables

        [SerializeField]
        private SkeletonAnimation _animator = null;
        [SerializeField]
        private tk2dSprite _sprite = null;

        #endregion

        #region Private variables

        /// <summary>
        /// Hits left; both the sprite name and the break animation name are built from it.
        /// </summary>
        private int _level = 0;

        #region Components

        private DefaultTargetComponent _targetComponent = null;

        #endregion

        #region Coroutines

        private Coroutine _waitingCoroutine = null;

        #endregion

        #endregion

        #region Overriden methods

        public override void Initialize(Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, itemModel, parent, initializationType);

            _level = itemModel["Level"].ToInt();

            // Shows the sprite for the loaded level, e.g. Level 3 selects "Plate3", and hides the
            // animator object.
            SwitchState(false);
        }

        public override void Damage()
        {
            DecreaseLevel();
        }

        public override void DamageAsNear()
        {
            // A neighbouring hit never lowers the level; only the plain false, zero signal is
            // fired.
            _itemDamagedSignal.Fire(this, false, 0);
        }

        #endregion

        #region Public methods

        public int Level()
        {
            return _level;
        }

        #endregion

        #region Private methods

        #region InitializeComponents

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _targetComponent = GetComponent<DefaultTargetComponent>();
            _targetComponent.Initialize();

            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>()
            {
                { ItemPropertyIds.Targetable, gameObject.GetInterface<ITargetable>() }
            };
        }

        #endregion

        #region DecreaseLevel

        private void DecreaseLevel()
        {
            // Decremented first so the animation, sound and signal all use the new value.
            _level--;

            SwitchState(true);

            // The animation name counts hits taken from three: level 2 after the hit gives
            // "Break01", level 0 gives "Break03".
            _animator.state.SetAnimation(0, "Break0" + (3 - _level), false);
            // A pending swap back from an earlier hit is stopped so it cannot show the sprite in
            // the middle of this hit's animation.
            if(_waitingCoroutine != null)
            {
                _waitingCoroutine.StopExecuting(this);
            }
            _waitingCoroutine = WaitForAnimationFinishedAndEnableSprite().Execute(this);

            PlayDamageSound();
            TryToCompleteTask();

            // A plate with levels left reports a plain hit; the last hit passes true with the
            // animation length instead.
            if (_level > 0)
            {
                _itemDamagedSignal.Fire(this, false, 0);
            }
            else
            {
                _itemDamagedSignal.Fire(this, true, ANIMATION_DURATION);
            }
        }

        private void PlayDamageSound()
        {
            // Keyed on the level after the decrement, so the first of three hits plays
            // PlateDestroy3 and the last plays PlateDestroy1; any other level plays nothing.
            switch (_level)
            {
                case 2:
                    SoundsPlayer.Play(Sounds.SoundId.PlateDestroy3);
                    break;
                case 1:
                    SoundsPlayer.Play(Sounds.SoundId.PlateDestroy2);
                    break;
                case 0:
                    SoundsPlayer.Play(Sounds.SoundId.PlateDestroy1);
                    break;
            }
        }

        private IEnumerator WaitForAnimationFinishedAndEnableSprite()
        {
            yield return new WaitForSeconds(ANIMATION_DURATION);
            // At level 0 the sprite stays hidden, so the finished break animation is what remains
            // on screen.
            if (_level > 0)
            {
                SwitchState(false);
            }
        }

        #endregion

        #region Switch between sprite and animation

        private void SwitchState(bool isAnimation)
        {
            // The sprite name is refreshed only when the sprite is about to be shown.
            if (isAnimation == false)
            {
                _sprite.SetSprite("Plate" + _level);
            }

            _sprite.gameObject.SetActive(isAnimation == false);
            _animator.gameObject.SetActive(isAnimation);
        }
        #endregion

        #endregion
    }
}
