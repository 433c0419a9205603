/*
 * Groups the damage nodes into pairs by their row distance from the central item, from 0 to 8, and
 * plays a vertical line explosion at a given cell, mirroring the horizontal pattern with rows in
 * place of columns. Both overrides read _params and _factory held by LineFromCenterDamagePattern.
 */
using System.Collections.Generic;
using Game_Legacy.GameField;
using Zenject;

namespace Game_Legacy.Damage
{
    public class VerticalLineFromCenterDamagePattern : LineFromCenterDamagePattern
    {
        public VerticalLineFromCenterDamagePattern(LineExplosionPool factory, Signals.DamageNodeSignal damageNodeSignal) : base(factory, damageNodeSignal)
        {
        }

        protected override DestroyGroupType DestroyGroupType => DestroyGroupType.VerticalLineFromCenter;

        protected override List<NodesPair> GetPairsFromNodes()
        {
            List<NodesPair> pairs = new List<NodesPair>();

            int centralItemRowNumber = _params.CentralItem.Coords.Row;
            for (int i = 0; i < 9; i++)
            {
                List<DestroyNode> nodes = new List<DestroyNode>();
                foreach (DestroyNode node in _params.Nodes)
                {
                    Cell cell = node.GetCell();
                    // At i = 0 only the central row matches; with centre row 5 and i = 3, rows 2
                    // and 8 match.
                    if (cell.Coords.Row != centralItemRowNumber - i && cell.Coords.Row != centralItemRowNumber + i)
                        continue;
                    nodes.Add(node);
                }

                if (nodes.Count > 0)
                {
                    NodesPair pair = new NodesPair();
                    pair.FirstNode = nodes[0];
                    // Matches beyond the second at the same distance get no slot and are left out.
                    if (nodes.Count > 1)
                        pair.SecondNode = nodes[1];
                    pairs.Add(pair);
                }
            }
            return pairs;
        }
        
        protected override void CreateEffect(Cell cell)
        {
            LineExplosion lineExplosion = _factory.GetInstance();
            lineExplosion.transform.position = cell.GetAnything().transform.position;
            lineExplosion.transform.SetLocalZ(205f);
            // Same pooled placement as the horizontal pattern, but the explosion plays vertically.
            lineExplosion.Play(LineExplosionDirection.Vertical, _factory.ReleaseInstance);
        }
    }
}
