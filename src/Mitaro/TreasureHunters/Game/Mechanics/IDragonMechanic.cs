/*
 * Dragon mechanic: initialise dragons, reset a damage toggle, destroy dragons.
 */
namespace Game.Mechanics
{
    public interface IDragonMechanic
    {
        void InitializeDragons();
        void ResetDamageToggle();
        void DestroyDragons();
    }
}
