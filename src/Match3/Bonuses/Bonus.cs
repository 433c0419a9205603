/*
 * Base for match-3 bonuses. Each subclass applies its effect around a chosen cell and passes the
 * completion callback on, with analytics injected for it.
 */
using System;
using Analytics;
using Match3.Fields.Cells;
using Utils;
using Zenject;


namespace Match3.Bonuses
{
    public abstract class Bonus : MonoBeh
    {
        protected const float BONUS_OFFSET = -400;

        [Inject] protected readonly IAnalyticsSender _analyticsSender;
        
        public abstract void Use(Cell cell, Action onComplete);
    }
}
