/*
 * Selection toggled by bool, as an initializable component and as ISelectable.
 */
namespace Game_Legacy
{
    public interface ISelectComponent
    {
        void Select(bool value);
        void Initialize();
    }

    public interface ISelectable : IItemProperty
    {
        void Select(bool value);
    }
}
