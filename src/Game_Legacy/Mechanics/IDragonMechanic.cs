/*
 * Dragon lifecycle: initialize, reset the damage toggle, destroy.
 */
using Game_Legacy.Tutorials;

namespace Game_Legacy.Mechanics
{
    public interface IDragonMechanic
    {
        void InitializeDragons();
        void ResetDamageToggle();
        void DestroyDragons();
    }
}
