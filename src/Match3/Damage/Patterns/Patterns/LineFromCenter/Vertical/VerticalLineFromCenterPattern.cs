/*
 * Pairs the damage nodes of a vertical line blast by their row distance from the central item, so
 * cells equally far above and below form one pair; the overrides give the base class its group
 * type and direction.
 */
using System.Collections.Generic;
using Match3.Damage.Patterns.Patterns;
using Match3.Damage.Patterns.Patterns.LineFromCenter;

namespace Match3.Damage.Patterns.Patterns.LineFromCenter.Vertical
{ 
    public class VerticalLineFromCenterPattern : LineFromCenterPattern
    {
        #region Construct

        public VerticalLineFromCenterPattern(LineExplosionPool pool, Damager damager) 
            : base(pool, damager) { }

        #endregion
        
        protected override DamageGroupType DamageGroupType
        {
            get { return DamageGroupType.VerticalLineFromCenter; }
        }

        protected override LineExplosionDirection LineExplosionDirection
        {
            get { return LineExplosionDirection.Vertical; }
        }

        protected override List<NodesPair> GetPairsFromNodes()
        {
            var pairs = new List<NodesPair>();
            
            int centerRow = _params.CentralItem.Coords.Row;
            
            // Distances 0 to 8 are checked, and at i = 0 both tests match the centre row itself;
            // with centre row 5, i = 3 keeps rows 2 and 8, and rows further away are never paired.
            for (int i = 0; i < 9; i++)
            {
                var list = new List<DamageNode>();

                foreach (var node in _params.Nodes)
                {
                    var cell = node.GetCell();

                    if (cell.Coords.Row != (centerRow - i) && 
                        cell.Coords.Row != (centerRow + i))
                        continue;
                    
                    list.Add(node);
                }

                // A distance with no nodes adds no pair, so a pair's index need not equal its
                // distance.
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
