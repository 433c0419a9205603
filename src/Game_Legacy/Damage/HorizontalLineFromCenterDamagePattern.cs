using System.Collections.Generic;
using Game_Legacy.Damage;
using Game_Legacy.Damage.Signals;
using Game_Legacy.GameField;
using UnityEngine;
using Zenject;

namespace Game_Legacy.Damage
{
    public class HorizontalLineFromCenterDamagePattern : LineFromCenterDamagePattern
    {
        public HorizontalLineFromCenterDamagePattern(LineExplosionPool factory, DamageNodeSignal damageNodeSignal) : base(factory, damageNodeSignal)
        {
        }

        protected override DestroyGroupType DestroyGroupType => DestroyGroupType.HorizontalLineFromCenter;

        /// <summary>
        /// Builds at most one pair for each distance from the central item's column, from 0 to 8,
        /// so pairs come out nearest first; a distance with no matching node adds no pair, and
        /// columns farther than 8 away are never reached.
        /// </summary>
        protected override List<NodesPair> GetPairsFromNodes()
        {
            List<NodesPair> pairs = new List<NodesPair>();

            int centralItemColumnNumber = _params.CentralItem.Coords.Column;
            for (int i = 0; i < 9; i++)
            {
                List<DestroyNode> nodes = new List<DestroyNode>();
                foreach (DestroyNode node in _params.Nodes)
                {
                    Cell cell = node.GetCell();
                    // Keeps nodes exactly i columns left or right of the centre; at i = 0 both
                    // tests name the central column, and with centre column 4 and i = 2, columns 2
                    // and 6 match.
                    if (cell.Coords.Column != centralItemColumnNumber - i && cell.Coords.Column != centralItemColumnNumber + i)
                        continue;
                    nodes.Add(node);
                }

                if (nodes.Count > 0)
                {
                    NodesPair pair = new NodesPair();
                    // Only the first two matches, in _params.Nodes order, go into the pair;
                    // further matches at this distance are dropped, and a single match leaves
                    // SecondNode unset.
                    pair.FirstNode = nodes[0];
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
            // Takes a pooled explosion, puts it on the cell's object at local z 205, and hands the
            // pool's ReleaseInstance to Play.
            lineExplosion.Play(LineExplosionDirection.Horizontal, _factory.ReleaseInstance);
        }
    }
}
