using System.Collections;
using System.Collections.Generic;
using Match3.Fields;
using Match3.Items;
using Match3.Items.Properties;
using Scenes.Match3.Items.Components.Supers;
using UnityEngine;

namespace Match3.Damage.Patterns.Patterns.MoveToCenter
{
    using IColorable = global::Match3.Items.Properties.IColorable;
    using ISuperable = global::Match3.Items.Properties.ISuperable;

    public class MoveToCenterPatternParams : PatternParams
    {
        public readonly List<DamageNode> Nodes;
        public readonly IItem Center;

        public MoveToCenterPatternParams(List<DamageNode> nodes, IItem center)
        {
            Nodes = nodes;
            Center = center;
        }
    }

    /// <summary>
    /// A match that makes a super: the other pieces slide into the new super's cell, then every
    /// node is damaged. If any piece can't slide (a group node, a piece under a blocker, a super, a
    /// piece that doesn't slide), none does and the nodes are damaged at once.
    /// </summary>
    public class MoveToCenterPattern : Pattern
    {
        private readonly Field _field;
        private readonly Damager _damager;

        private int _movingItemsCount;

        public MoveToCenterPattern(Field field, Damager damager)
        {
            _field = field;
            _damager = damager;
        }

        public override IEnumerator CoDealDamage(PatternParams @params)
        {
            var moveParams = (MoveToCenterPatternParams) @params;
            _movingItemsCount = 0;

            if (moveParams.Center != null && moveParams.Nodes.TrueForAll(CanMoveToCenter))
            {
                foreach (var node in moveParams.Nodes)
                {
                    var item = node.Cell.Item;
                    if (item == moveParams.Center)
                        continue;

                    _movingItemsCount++;
                    item.MoveItemToCenterOfMatch(moveParams.Center.Coords, () => _movingItemsCount--);
                }
            }

            while (_movingItemsCount != 0)
                yield return new WaitForEndOfFrame();

            moveParams.Nodes.ForEach(_damager.DealDamageToNode);
        }

        private bool CanMoveToCenter(DamageNode node)
        {
            if (node.NodeType != DamageNodeType.Cell || node.Cell.Item == null)
                return false;

            var item = node.Cell.Item;
            if (_field.GetCell(item.Coords).IsUnderBlockers())
                return false;

            var superable = item as ISuperable;
            if (superable != null && superable.SuperId != SuperId.Simple)
                return false;

            var colorable = item as IColorable;
            return colorable == null || colorable.WillBeDestroyedInMatch && colorable.CanMoveToCenterOfMatch;
        }
    }
}
