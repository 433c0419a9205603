/*
 * Event carrying the single DestroyNode that damage should be dealt to.
 */
using JetBrains.Annotations;
using Game.Damage;

namespace Events.GameEvents
{
    public class DealDamageToNode
	{
        public DealDamageToNode(DestroyNode node)
        {
            Node = node;
        }

        public DestroyNode Node { get; private set; }
    }
}
