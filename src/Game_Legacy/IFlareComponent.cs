/*
 * Flare as an initializable, stoppable component, and as IFlareable exposing only Flare.
 */
namespace Game_Legacy
{
    public interface IFlareComponent
    {
        void Flare();
        void Initialize();
        void StopFlare();
    }

    public interface IFlareable : IItemProperty
    {
        void Flare();
    }
}
