/*
 * Runs a pepper booster's effect on a hit, after the highlight when the context is the default.
 * The effect runs the view's pepper animation over cells picked by GroundModel.GetCellsForPepper,
 * damages each cell through a callback and finally removes the booster. Unlike the perforator, it
 * runs the effect in every damage context.
 */
using System;
using Digger.Events;

namespace Digger
{
    public class PepperModel : BoosterModel
    {
        public override void TakeDamage(int value = 1, DamageContext damageContext = DamageContext.Default)
        {
            if (IsActivated) return;
            IsActivated = true;

            Action callback = () =>
            {
                var cellModels = _groundModel.GetCellsForPepper(Coords, 3);

                var viewCallback = new Action(() =>
                {
                    IsActivated = false;
                    // Clearing IsActivated before removal lets the booster react to hits again.
                    base.TakeDamage(value, damageContext);
                });

                Action<CellModel> cellCallback = (cellModel) =>
                {
                    // Called by the view for each affected cell.
                    cellModel.TakeDamage(3, 2);
                };
                
                _view.CoPepper(cellModels, cellCallback, viewCallback).Execute(_view);
            };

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
