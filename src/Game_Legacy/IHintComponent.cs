/*
 * Hint start and stop, as a component and as the IHintable property.
 */
namespace Game_Legacy
{
    public interface IHintComponent
    {
        void StartHint();
        void StopHint();
    }
    
    public interface IHintable : IItemProperty
    {
        void StartHint();
        void StopHint();
    }
}
