/*
 * Runs a perforator booster's effect on a hit. In the default context it highlights, drills the
 * column under it through the view while damaging each cell, and removes itself when the drill
 * ends. In any other context it removes itself at once without drilling.
 */
using System;
using Digger.Events;

namespace Digger
{
    public class PerforatorModel : BoosterModel
    {
        public override void TakeDamage(int value = 1, DamageContext damageContext = DamageContext.Default)
        {
            if (IsActivated) return;
            IsActivated = true;

            if (damageContext == DamageContext.Default)
            {
                Action callback = () =>
                {
                    var cellModels = _groundModel.GetColumnUnder(Coords, 3);

                    Action<CellModel> cellCallback = (cellModel) =>
                    {
                        cellModel.TakeDamage(3, 2);
                    };
                    
                    Action viewCallback = () =>
                    {
                        IsActivated = false;
                        base.TakeDamage(value);
                    };

                    _view.CoDrill(cellModels, cellCallback, viewCallback).Execute(_view);
                };

                CoroutineExtensions.Execute(_view.CoHighlight(callback), _view);
            }
            else
            {
                // Cleared before removal so that the flag does not stay set.
                IsActivated = false;
                base.TakeDamage(value);
            }
        }
    }
}
