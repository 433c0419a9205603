/*
 * Runs a first aid kit booster's effect on a hit, after the highlight when the context is the
 * default. The effect announces the kit, adds five moves through MovesController, plays its sound
 * and removes the kit through the base booster path.
 */
using System;
using Digger.Events;
using Digger.Moves;
using Digger.Sound;
using Zenject;
using Sound;

namespace Digger
{
    public class FirstAidKitModel : BoosterModel
    {
        /// <summary>
        /// Filled by injection, so the model must be created through the container, as
        /// ObjectModelFactory does.
        /// </summary>
        [Inject] private readonly MovesController _movesController;
        
        public override void TakeDamage(int value = 1, DamageContext damageContext = DamageContext.Default)
        {
            if (IsActivated) return;
            IsActivated = true;

            var callback = new Action(() =>
            {
                IsActivated = false;
                EventPublisher.Publish(new FirstAidKitWillBeDestroyedRightNow(_view));
                // SetMoves leaves UsedMoves unchanged, so 12 moves become 17 with no spent-move
                // change.
                _movesController.SetMoves(_movesController.Moves + 5);
                SoundPlayer.Play(SoundType.DiggerFirstAidKit);
                base.TakeDamage(value);
            });

            if (damageContext == DamageContext.Default)
            {
                CoroutineExtensions.Execute(_view.CoHighlight(callback), _view);
            }
            else
            {
                callback.Invoke();
            }
        }
    }
}
