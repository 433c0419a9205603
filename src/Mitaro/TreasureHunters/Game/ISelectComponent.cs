/*
 * Selection component toggled by a bool, with a separate Initialize step.
 */
namespace Mitaro.TreasureHunters.Game
{
    public interface ISelectComponent
    {
        void Select(bool value);
        void Initialize();
    }
}
