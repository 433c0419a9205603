/*
 * Runs a bomb booster's effect on a hit. With the default context it first plays the highlight and
 * then the effect; with any other context it runs the effect at once. The effect publishes the
 * bomb's own destruction, damages the cells around it and then signals BoosterActionFinished.
 */
using System;
using Digger.Events;

namespace Digger
{
    public class BombModel : BoosterModel
    {
        public override void TakeDamage(int value = 1, DamageContext damageContext = DamageContext.Default)
        {
            // Repeat hits are ignored while the highlight is still running.
            if (IsActivated) return;
            IsActivated = true;

            var callback = new Action(() =>
            {
                // The explosion effect plays only for default-context hits.
                if (damageContext == DamageContext.Default)
                {
                    _view.Explosion();
                }

                IsActivated = false;
                EventPublisher.Publish(new ObjectViewDestroyed(_view));
                EventPublisher.Publish(new ObjectModelDestroyed(this));
                
                // Neighbours are damaged after both destruction events are published and after
                // IsActivated has been cleared.
                var cellModels = _groundModel.GetSquareWithoutCenter(Coords);
                cellModels.ForEach(s => s.TakeDamage(1, 1));

                EventPublisher.Publish(new BoosterActionFinished());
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
