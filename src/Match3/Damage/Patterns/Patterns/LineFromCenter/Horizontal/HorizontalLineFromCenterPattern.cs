/*
 * Pairs the damage nodes of a horizontal line blast by their column distance from the central
 * item, so cells equally far to the left and right form one pair; the overrides give the base
 * class its group type and direction.
 */
using System.Collections.Generic;
using Match3.Damage.Patterns.Patterns;
using Match3.Damage.Patterns.Patterns.LineFromCenter;

namespace Match3.Damage.Patterns.Patterns.LineFromCenter.Horizontal
{
    public class HorizontalLineFromCenterPattern : LineFromCenterPattern
    {
        #region Construct
        public HorizontalLineFromCenterPattern(LineExplosionPool pool, Damager damager)
            : base(pool, damager) { }

        #endregion
        protected override DamageGroupType DamageGroupType
        {
            get { return DamageGroupType.HorizontalLineFromCenter; }
        }

        protected override LineExplosionDirection LineExplosionDirection
        {
            get { return LineExplosionDirection.Horizontal; }
        }

        protected override List<NodesPair> GetPairsFromNodes()
        {
            var pairs = new List<NodesPair>();

            int centerColumn = _params.CentralItem.Coords.Column;

            // Distances 0 to 8 are checked, and at i = 0 both tests match the centre column
            // itself; with centre column 4, i = 2 keeps columns 2 and 6.
            for (int i = 0; i < 9; i++)
            {
                var list = new List<DamageNode>();

                foreach (var node in _params.Nodes)
                {
                    var cell = node.GetCell();

                    if (cell.Coords.Column != (centerColumn - i) &&
                        cell.Coords.Column != (centerColumn + i))
                        continue;

                    list.Add(node);
                }

                // A distance with no nodes adds no pair, so a pair's index in the result need not
                // equal its distance.
                if (list.Count <= 0)
                {
                    continue;
                }

                // Only the first two matches, in _params.Nodes order, are used.
                var pair = new NodesPair()
                {
                    FirstNode = list[0]
                };

                if (list.Count > 1)
                {
                    pair.SecondNode = list[1];
                }

                pairs.Add(pair);
            }

            return pairs;
        }
    }
}
