/*
 * Base booster model: it can fall, tracks whether its effect is running, and by default removes
 * itself at once on any hit. Its TakeDamage publishes view destruction, then model destruction,
 * then BoosterActionFinished. Subclasses run their own effect first and end by calling it.
 */
using Digger.Events;
using UnityEngine;

namespace Digger
{
    public class BoosterModel : ObjectModel
    {
        public Type BoosterType;

        public override ObjectType ObjectType => ObjectType.Booster;
        public override bool IsFallable => true;
        /// <summary>
        /// Set by subclasses while a highlight or effect is pending, so a second hit is ignored
        /// until it clears.
        /// </summary>
        public bool IsActivated { get; protected set; }

        /// <summary>
        /// Protected so subclasses can run their highlight and effect coroutines on the view.
        /// </summary>
        protected BoosterView _view;
        
        public enum Type
        {
            Perforator,
            Bomb,
            Pepper,
            FirstAidKit,
        }

        public override void SetParams(ObjectModelParams @params)
        {
            BoosterType = (@params as BoosterModelParams).BoosterType;
        }

        public override void TakeDamage(int value = 1, DamageContext damageContext = DamageContext.Default)
        {
            EventPublisher.Publish(new ObjectViewDestroyed(_view));
            EventPublisher.Publish(new ObjectModelDestroyed(this));
            
            EventPublisher.Publish(new BoosterActionFinished());
        }

        public override TView GetView<TView>()
        {
            return _view as TView;
        }

        public override void SetView<TView>(TView view)
        {
            base.SetView(view);
            _view = view as BoosterView;
        }

        public override void ResetView()
        {
            base.ResetView();
            _view = null;
        }
    }
}
