/*
 * Event message carrying a crystal count, set once at construction.
 */
namespace Crystals.Events
{
    public class CrystalsChanged
    {
        public CrystalsChanged(int count)
        {
            Count = count;
        }

        public int Count { get; private set; }
    }
}
