/*
 * A mark child item removed by a direct hit: it fires score and task signals and returns itself to
 * the item pool. Neighbouring hits do nothing.
 */
using System;
using Match3.Items.Pool;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Zenject;

namespace Match3.Items.Children.Marks
{
    public class Mark : ChildItem
    {
        [Inject] private readonly ItemsPool _itemsPool = null;

        public override ItemId ItemId => ItemId.Mark;
        public override TaskId TaskId => TaskId.Mark;
        public override bool CanBeTargetForBonus => true;

        /// <summary>
        /// The callback is never invoked here, unlike the other items' damage methods.
        /// </summary>
        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            _checkScoreForItem.Fire(this);
            _checkTaskForItem.Fire(this);
            _itemsPool.Release(this, ItemId.Mark);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
        }
    }
}
