/*
 * A layered substrate that loses one level per direct hit and is destroyed at zero. The starting
 * level comes from the item model, and a static sprite shows the current state. Each hit swaps in
 * a break animation and, if levels remain, schedules the next state sprite for when that animation
 * ends. Every hit fires the task and score signals.
 */
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Substrates.Plates
{
    using System.Collections;
    using SkeletonScripts;
    using Match3;
    using Scenes.Match3;
    using Match3.Damage;
    using Scenes.Match3.Items;
    using Scenes.Match3.Tasks;
    using Sounds;
    using UnityEngine;
    using Utils.Extensions;
    using Utils.Extensions.Coroutines;

    public class Plate : Item
    {
        [SerializeField]
        private SkeletonAnimationWrapper _animator;
        [SerializeField]
        private tk2dSprite _sprite;

        /// <summary>
        /// Remaining hits. The sprite name is "State" + (4 - level), so level 3 shows State1 and
        /// level 1 shows State3.
        /// </summary>
        private int _level;

        private Coroutine _coroutine;

        public override ItemId ItemId
        {
            get
            {
                return ItemId.Plate;
            }
        }

        public override TaskId TaskId
        {
            get
            {
                return TaskId.Plate;
            }
        }

        public override bool CanBeTargetForBonus
        {
            get
            {
                return true;
            }
        }

        public override void NearDamage(System.Action<IItem, bool, float> callback)
        {
            callback.Invoke(this, false, 0f);
        }
        
        public override void DirectDamage(System.Action<IItem, bool, float> callback)
        {
            this.Damage(callback);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);

            _level = _itemModel["Level"].ToInt();

            ShowSprite("State" + (4 - _level), 0).Execute(ExecutingSpace.Local);
        }

        private void Damage(System.Action<IItem, bool, float> callback)
        {
            _level--;

            // After the decrement, level 2 gives Break01, 1 gives Break02 and 0 gives Break03.
            string animationName = string.Format("Break0{0}", 3 - _level);

            // Cancels a sprite swap still pending from the previous hit so it cannot hide the new
            // break animation.
            if(_coroutine != null)
                _coroutine.StopExecuting(ExecutingSpace.Local);

            PlayAnimation(animationName);

            // The last hit schedules no sprite, so the plate stays on its final break animation.
            if(_level > 0)
                _coroutine = ShowSprite("State" + (4 - _level), _animator.GetDuration(animationName)).Execute(ExecutingSpace.Local);

            PlayDamageSound();

            _checkTaskForItem.Fire(this);
            _checkScoreForItem.Fire(this);

            if(_level > 0)
            {
                callback.Invoke(this, false, 0);
            }
            else
            {
                // Reported destroyed only at level 0, with a 0.833 s delay.
                callback.Invoke(this, true, 0.833f);
            }
        }

        private void PlayDamageSound()
        {
            // The sound follows the level after the hit, from 2 (PlateDestroy3) down to 0
            // (PlateDestroy1); other levels play nothing.
            switch(_level)
            {
                case 2:
                    SoundsPlayer.Play(SoundId.PlateDestroy3);
                    break;

                case 1:
                    SoundsPlayer.Play(SoundId.PlateDestroy2);
                    break;

                case 0:
                    SoundsPlayer.Play(SoundId.PlateDestroy1);
                    break;
            }
        }

        private void PlayAnimation(string animationName)
        {
            _sprite.gameObject.SetActive(false);
            _animator.gameObject.SetActive(true);

            _animator.Play(animationName);
        }

        private IEnumerator ShowSprite(string spriteName, float pause)
        {
            yield return new WaitForSeconds(pause);

            _animator.gameObject.SetActive(false);
            _sprite.gameObject.SetActive(true);

            _sprite.SetSprite(spriteName);
        }
    }
}
