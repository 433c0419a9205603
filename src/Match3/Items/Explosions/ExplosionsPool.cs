/*
 * Keeps explosion objects for reuse: the pool asks the explosions factory for new ones and only
 * switches each object's active state as it is created, handed out and returned.
 */
using Utils.Pools;

namespace Match3.Items.Explosions
{
    /// <summary>
    /// Explosions in use are active; released ones wait, hidden, for the next item.
    /// </summary>
    public class ExplosionsPool : Pool<Explosion>
    {
        private readonly ExplosionsFactory _factory;

        public ExplosionsPool(ExplosionsFactory factory)
        {
            _factory = factory;
        }

        protected override Explosion CreateObject()
        {
            return _factory.Create();
        }

        protected override void OnCreate(Explosion @object)
        {
            // A freshly made explosion stays hidden until a caller gets it.
            @object.SetActive(false);
        }

        protected override void OnGet(Explosion @object)
        {
            @object.SetActive(true);
        }

        protected override void OnRelease(Explosion @object)
        {
            @object.SetActive(false);
        }
    }
}
