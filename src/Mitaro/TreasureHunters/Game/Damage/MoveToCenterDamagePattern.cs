/*
 * Slides a combination's items to a centre item, waits until every move reports finished, then
 * fires the damage signal for every node. The move runs only when a centre is given and every node
 * passes CanMoveToCenter; otherwise the signals fire on the first step. _countOfMovingItems links
 * the wait loop to the move callbacks. It goes up once for each move started and down once in each
 * OnItemMoveFinished.
 */
using Mitaro.TreasureHunters.Game.Damage.Signals;
using Mitaro.TreasureHunters.Game.Field;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class MoveToCenterDamagePattern : BaseDamagePattern
    {
        #region Properties.

        private readonly IFieldModel _fieldModel;
        private readonly DamageNodeSignal.Trigger _damageNodeSignal;
        private MoveToCenterDamagePatternParams _params;

        private int _countOfMovingItems;

        #endregion

        #region Methods.

        public MoveToCenterDamagePattern(IFieldModel fieldModel, DamageNodeSignal.Trigger damageNodeSignal)
        {
            _fieldModel = fieldModel;
            _damageNodeSignal = damageNodeSignal;
        }

        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as MoveToCenterDamagePatternParams;
            // Reset at the start of each run; the wait below depends on it returning to zero.
            _countOfMovingItems = 0;

            if (CanMoveToCenter(_params.Nodes) && _params.Center != null)
            {
                StartMovingItemsToCenter(_params.Nodes, _params.Center);
            }

            // Each move that was started must call OnItemMoveFinished exactly once for this loop
            // to end.
            while (_countOfMovingItems != 0)
            {
                yield return new WaitForEndOfFrame();
            }

            _params.Nodes.ForEach(x =>
            {
                _damageNodeSignal.Fire(x, DestroyGroupType.MoveToCenter);
            });
        }

        /// <summary>
        /// One failing node cancels the move for all nodes. A node fails if its Group is set or if
        /// its item fails the item checks.
        /// </summary>
        private bool CanMoveToCenter(List<DestroyNode> nodes)
        {
            foreach (var node in nodes)
            {
                if (node.Group != null)
                    return false;

                if (!CanMoveToCenter(node.Item))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Items under blockers stay in place, and so do items whose SuperType is not None and
        /// colourable items that cannot be destroyed in combination. Items that lack the superable
        /// or colourable property pass those checks.
        /// </summary>
        private bool CanMoveToCenter(BaseItem item)
        {
            if (_fieldModel.GetCell(item.Coords).IsUnderBlockers())
            {
                return false;
            }

            ISuperable superableProperty = item.GetSuperableProperty();
            if (superableProperty != null && superableProperty.SuperType != SuperItemType.None)
            {
                return false;
            }

            IColorable colorableProperty = item.GetColorableProperty();
            if (colorableProperty != null && !colorableProperty.CanBeDestroyedInCombination)
            {
                return false;
            }

            return true;
        }

        private void StartMovingItemsToCenter(List<DestroyNode> nodes, BaseItem center)
        {
            foreach (var node in nodes)
            {
                // The count is raised before the move starts, so a callback that arrives at once
                // cannot bring it below zero.
                _countOfMovingItems++;
                node.Item.MoveItemToCenterOfCombination(center.Coords, OnItemMoveFinished);
                node.Item.SetDamageSource(DamageSource.PartOfAnimatedCombination);
            }
        }

        private void OnItemMoveFinished()
        {
            _countOfMovingItems--;
        }

        #endregion
    }
}
