/*
 * Groups the nodes by their distance in the J coordinate from the central item and returns them
 * nearest first. The base class then fires damage outward on both sides of the centre at once. The
 * effect is a vertical line explosion taken from the pool and placed at z offset -30 from the
 * central item.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Damage.Signals;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class VerticalLineFromCenterDamagePattern : LineFromCenterDamagePattern
    {
        #region Properties.

        protected override DestroyGroupType DestroyGroupType => DestroyGroupType.VerticalLineFromCenter;

        #endregion

        #region Methods.

        public VerticalLineFromCenterDamagePattern(LineExplosionPool factory, DamageNodeSignal.Trigger damageNodeSignal)
            : base(factory, damageNodeSignal)
        {
        }

        protected override List<NodesPair> GetPairsFromNodes()
        {
            List<NodesPair> pairs = new List<NodesPair>();

            int centerIndex = _params.CentralItem.Coords.J;

            // Only distances 0 to 8 are checked, so a node more than 8 steps from the centre in J
            // ends up in no pair. At i = 0 both tests match the same value.
            for (int i = 0; i < 9; i++)
            {
                List<DestroyNode> nodes = new List<DestroyNode>();

                foreach(var node in _params.Nodes)
                {
                    BaseItem nodeItem = node.GetItem();

                    if (nodeItem.Coords.J == centerIndex - i
                        || nodeItem.Coords.J == centerIndex + i)
                    {
                        nodes.Add(node);
                    }
                }

                if (nodes.Count > 0)
                {
                    var pair = new NodesPair();

                    // A pair takes at most the first two matches in list order; any further node
                    // at the same distance is left out.
                    pair.FirstNode = nodes[0];
                    if (nodes.Count > 1)
                        pair.SecondNode = nodes[1];

                    pairs.Add(pair);
                }
            }

            return pairs;
        }

        protected override void CreateEffect(BaseItem item)
        {
            LineExplosion explosion = _factory.GetInstance();
            explosion.transform.position = item.transform.position.AddZ(-30f);
            explosion.Play(LineExplosionDirection.Vertical, _factory.ReleaseInstance);
        }

        #endregion
    }
}
