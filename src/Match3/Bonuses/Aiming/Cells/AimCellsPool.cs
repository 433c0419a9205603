/*
 * Pools aim cells built by AimCellsFactory, keeping each cell inactive while it sits in the pool
 * and activating it when it is handed out.
 */
using Utils.Pools;

namespace Match3.Bonuses.Aiming.Cells
{
    public class AimCellsPool : Pool<AimCell>
    {
        private readonly AimCellsFactory _factory;

        public AimCellsPool(AimCellsFactory factory)
        {
            _factory = factory;
        }

        protected override AimCell CreateObject()
        {
            return _factory.Create();
        }

        protected override void OnGet(AimCell @object)
        {
            @object.SetActive(true);
        }

        protected override void OnRelease(AimCell @object)
        {
            @object.SetActive(false);
        }

        /// <summary>
        /// Newly created cells are switched off here, so they match released cells until Get hands
        /// them out.
        /// </summary>
        protected override void OnCreate(AimCell @object)
        {
            @object.SetActive(false);
        }
    }
}
