using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Damage.Signals;

namespace Mitaro.TreasureHunters.Game.Damage
{
    public class HorizontalLineFromCenterDamagePattern : LineFromCenterDamagePattern
    {
        #region Properties.

        protected override DestroyGroupType DestroyGroupType => DestroyGroupType.HorizontalLineFromCenter;

        #endregion

        #region Methods.

        public HorizontalLineFromCenterDamagePattern(LineExplosionPool factory, DamageNodeSignal.Trigger damageNodeSignal)
            : base(factory, damageNodeSignal)
        {
        }

        protected override List<NodesPair> GetPairsFromNodes()
        {
            List<NodesPair> pairs = new List<NodesPair>();

            int centerIndex = _params.CentralItem.Coords.I;

            for (int i = 0; i < 9; i++)
            {
                List<DestroyNode> nodes = new List<DestroyNode>();

                foreach (var node in _params.Nodes)
                {
                    BaseItem nodeItem = node.GetItem();

                    if (nodeItem.Coords.I == centerIndex - i
                        || nodeItem.Coords.I == centerIndex + i)
                    {
                        nodes.Add(node);
                    }
                }

                if (nodes.Count > 0)
                {
                    var pair = new NodesPair();

                    // A pair takes at most the first two matches in list order; with nodes at I-2
                    // and I+2 both go in, and a third node at the same distance is left out.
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
            explosion.transform.position = item.transform.position.AddZ(-20f);
            explosion.Play(LineExplosionDirection.Horizontal, _factory.ReleaseInstance);
        }

        #endregion
    }
}
